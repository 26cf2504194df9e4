/*
 * Checks for, downloads, verifies and launches application updates. GetUpdateInfo fetches JSON
 * update information matching the process bitness. DownloadUpdate saves the installer under a
 * fixed folder inside the roaming ApplicationData folder, IsLastUpdateDownloaded compares that
 * file's MD5 hash with a given hash, and InstallUpdates starts it. The three file operations build
 * the same path from ApplicationData, UpdatePath and UpdateFileName, and failures become null,
 * false or no action.
 */
using DesktopPlayer.Models;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public static class UpdateProvider
    {
        /// <summary>
        /// Joined straight onto the ApplicationData path with no separator added, so it carries its
        /// own leading one.
        /// </summary>
        private const string UpdatePath = "/MP3 DVD XLS/Player/Updates/";
        private const string UpdateFileName = "Update.exe";
        private const string ServerLink = "https://player.valvirio.example/";
        private const string UpdateInfo64Link = ServerLink + @"/PlayerUpdates/UpdateInfo64.json";
        private const string UpdateInfo86Link = ServerLink + @"/PlayerUpdates/UpdateInfo86.json";

        /// <summary>
        /// Chooses the 64-bit or 32-bit information by the process, not by the operating system. A
        /// non-success status, HTTP error, timeout or JSON error gives null; other exceptions reach
        /// the caller.
        /// </summary>
        public static async Task<UpdateInfo> GetUpdateInfo(Version currentAppVersion)
        {
            UpdateInfo updateInfo = null;
            try
            {
                using (var client = new HttpClient())
                {
                    var uri = Environment.Is64BitProcess ? UpdateInfo64Link : UpdateInfo86Link;
                    using (var response = await client.GetAsync(uri))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            var responseBody = await response.Content.ReadAsStringAsync();
                            updateInfo = JsonConvert.DeserializeObject<UpdateInfo>(responseBody);
                        }
                    }
                }
            }
            catch (HttpRequestException) { }
            catch (TaskCanceledException) { }
            catch (JsonException) { }

            return updateInfo;
        }

        /// <summary>
        /// Returns false when the file is missing, cannot be read, or its hash differs.
        /// </summary>
        public static bool IsLastUpdateDownloaded(string md5Hash)
        {
            var result = false;

            var appDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var downloadedFilePath = string.Format("{0}{1}/{2}", appDataFolderPath, UpdatePath, UpdateFileName);
            try
            {
                if (File.Exists(downloadedFilePath))
                {
                    using (var md5 = MD5.Create())
                    {
                        using (var stream = File.OpenRead(downloadedFilePath))
                        {
                            // BitConverter writes uppercase pairs joined by dashes, so bytes 0xAB
                            // 0x01 become "AB-01" and then "AB01". The comparison is exact, so the
                            // given hash must also be uppercase.
                            var downloadedFileHash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
                            if (downloadedFileHash == md5Hash)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// Returns true only after the whole response body has been copied into the file.
        /// File.Create overwrites an installer left by an earlier download. Errors while creating
        /// the folder or writing the file are swallowed and give false.
        /// </summary>
        public static async Task<bool> DownloadUpdate(string url)
        {
            var isSuccess = false;

            try
            {
                using (var client = new HttpClient())
                {
                    using (var response = await client.GetAsync(url))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            var appDataFolderPath =
                                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            var updatesFolderPath = string.Format("{0}{1}", appDataFolderPath, UpdatePath);
                            try
                            {
                                var updatesDir = Directory.CreateDirectory(updatesFolderPath);
                                if (updatesDir.Exists)
                                {
                                    var gettingFilePath = string.Format("{0}/{1}", updatesDir.FullName, UpdateFileName);
                                    using (var file = File.Create(gettingFilePath))
                                    {
                                        using (var responseBody = await response.Content.ReadAsStreamAsync())
                                        {
                                            await responseBody.CopyToAsync(file);
                                            isSuccess = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (HttpRequestException) { }
            catch (TaskCanceledException) { }
            catch (JsonException) { }
            return isSuccess;
        }

        /// <summary>
        /// Starts the installer with "-passive", adding "launch=yes" when requested, and does not
        /// wait for it to finish. A missing file or a failed start does nothing.
        /// </summary>
        public static void InstallUpdates(bool launchApplication = false)
        {
            var appDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var updateFilePath = string.Format("{0}{1}/{2}", appDataFolderPath, UpdatePath, UpdateFileName);
            if (File.Exists(updateFilePath))
            {
                var info = new ProcessStartInfo(updateFilePath);
                try
                {
                    info.Arguments = launchApplication ? "-passive launch=yes" : "-passive";
                    // With shell execution off, the path is started directly as an executable.
                    info.UseShellExecute = false;
                    Process.Start(info);
                }
                catch (Exception) { }
            }
        }
    }
}
