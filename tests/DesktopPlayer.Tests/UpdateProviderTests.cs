/*
 * Runs UpdateProvider's download, hash check and install against a local HTTP server. The server
 * serves a small shell script as Update.exe and answers 404 to anything else. The script writes
 * its arguments to a file, so the test can see how the installer was started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DesktopPlayer.Core.DataAccess.Providers;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class UpdateProviderTests
    {
        [Fact]
        public async Task ADownloadedUpdateIsCheckedByItsHashAndStartedWithItsArguments()
        {
            // The update folder lies under the application data folder, which Mono takes from
            // XDG_CONFIG_HOME.
            var home = TestFiles.NewFolder();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            var record = Path.Combine(home, "arguments.txt");
            var installer = Encoding.ASCII.GetBytes("#!/bin/sh\necho \"$@\" > '" + record + "'\n");

            // Binding to port 0 lets the system choose a free port, which is released again and
            // handed to HttpListener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var serving = Task.Run(() =>
            {
                // The server answers exactly two requests, one for each DownloadUpdate call, and
                // awaiting serving ensures that both were handled.
                for (var i = 0; i < 2; i++)
                {
                    var context = server.GetContext();
                    var found = context.Request.Url.AbsolutePath == "/Update.exe";
                    context.Response.StatusCode = found ? 200 : 404;
                    if (found)
                    {
                        context.Response.OutputStream.Write(installer, 0, installer.Length);
                    }

                    context.Response.Close();
                }
            });

            try
            {
                // The 404 makes DownloadUpdate return false, and the served file makes it return
                // true.
                Assert.False(await UpdateProvider.DownloadUpdate($"http://127.0.0.1:{port}/missing"));
                Assert.True(await UpdateProvider.DownloadUpdate($"http://127.0.0.1:{port}/Update.exe"));
                await serving;
            }
            finally
            {
                server.Close();
            }

            var saved = Path.Combine(home, "MP3 DVD XLS", "Player", "Updates", "Update.exe");
            Assert.Equal(installer, File.ReadAllBytes(saved));
            // The expected hash is the MD5 of the script bytes as 32 upper-case hex digits with
            // the dashes removed. Any other value must not match.
            var md5 = BitConverter.ToString(MD5.Create().ComputeHash(installer)).Replace("-", string.Empty);
            Assert.True(UpdateProvider.IsLastUpdateDownloaded(md5));
            Assert.False(UpdateProvider.IsLastUpdateDownloaded(new string('0', 32)));

            // The saved file has to be made executable before InstallUpdates can start it as a
            // script.
            Process.Start("chmod", $"+x \"{saved}\"").WaitForExit();
            UpdateProvider.InstallUpdates(true);
            // The installer runs on its own, so the test polls for the record file up to 100 times
            // at 100 ms intervals, about ten seconds in all.
            for (var wait = 0; wait < 100 && !File.Exists(record); wait++)
            {
                Thread.Sleep(100);
            }

            // Called with true, the installer receives -passive and launch=yes as its arguments.
            Assert.Equal("-passive launch=yes", File.ReadAllText(record).Trim());
        }
    }
}
