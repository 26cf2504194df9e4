/*
 * Searches a folder tree for files whose extension appears in a semicolon-separated filter string,
 * and hands each folder's matches to a callback as soon as that folder has been read. The root
 * folder is read on the caller's thread. Its direct subfolders are then split into chunks, and
 * each chunk is walked recursively on its own thread-pool task while the method awaits them all.
 * Errors from unreadable folders are swallowed, so such folders just produce no callback. The
 * callback can run on several threads at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DesktopPlayer.Core.Extensions
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Does nothing when extensions is null or empty. Matching is a case-insensitive substring
        /// test of each file's extension against each filter entry, and the extension includes its
        /// dot. So ".mp3;.mkv" matches "song.MP3", while an entry written as "mp3" does not match
        /// ".mp3".
        /// </summary>
        public static async Task GetFilesByExtensions(this DirectoryInfo dir,  string extensions, Action<List<FileInfo>, string> onFoldersChecked, CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(extensions))
            {
                string[] filters = extensions.Split(';');
                if (filters.Length > 0)
                {
                    await GetFilesFromFolderPartial(dir, filters, onFoldersChecked, cancellationToken);
                }
            }
        }

        private static async Task GetFilesFromFolderPartial(this DirectoryInfo rootFolder, IEnumerable<string> fileTypeFilter, Action<List<FileInfo>, string> onFoldersChecked, CancellationToken cancellationToken)
        {
            // Get all files from current folder and raises event that we can show files in real time
            IReadOnlyList<DirectoryInfo> storageFolders;
            try
            {
                var files = rootFolder.EnumerateFiles().Where(file => !string.IsNullOrEmpty(file.Extension) && fileTypeFilter.Any(fileType => fileType.Contains(file.Extension, StringComparison.InvariantCultureIgnoreCase))).ToList();
                onFoldersChecked.Invoke(files, rootFolder.FullName);
            }
            catch (Exception)
            {
                // ignored
            }

            // Get all sub-folders
            storageFolders = rootFolder.GetStorageFoldersNullable();
            if (storageFolders != null && storageFolders.Count > 0)
            {
                try
                {
                    var tasks = new List<Task>();
                    // The value passed is Count / 4 in integer division, so 10 subfolders pass 2.
                    foreach (var chunk in storageFolders.ToChunks(storageFolders.Count / 4))
                    {
                        // The cancellation token only stops tasks that have not started yet,
                        // because a running walk never checks it. A cancelled task makes WhenAll
                        // throw, and the catch below discards that exception.
                        var task = Task.Run(() =>
                        {
                            foreach (var folder in chunk)
                            {
                                GetPartialFilesFromChunks(folder, fileTypeFilter, onFoldersChecked);
                            }

                        }, cancellationToken);
                        tasks.Add(task);
                    }

                    await Task.WhenAll(tasks);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Walks depth-first and synchronously. A folder's matches are reported before the method
        /// recurses into each subfolder, so recursion depth follows folder nesting.
        /// </summary>
        private static void GetPartialFilesFromChunks(DirectoryInfo rootFolder, IEnumerable<string> fileTypeFilter, Action<List<FileInfo>, string> onFilesAdded)
        {
            // Get all files from current folder and raises event that we can show files in real time
            IReadOnlyList<DirectoryInfo> storageFolders;
            try
            {
                var files = rootFolder.EnumerateFiles().Where(file => !string.IsNullOrEmpty(file.Extension) && fileTypeFilter.Any(fileType => fileType.Contains(file.Extension, StringComparison.InvariantCultureIgnoreCase))).ToList();
                onFilesAdded.Invoke(files, rootFolder.FullName);
            }
            catch (Exception)
            {
                // ignored
            }

            // Get all sub-folders
            storageFolders = rootFolder.GetStorageFoldersNullable();
            if (storageFolders != null)
            {
                try
                {
                    foreach (var folder in storageFolders)
                    {
                        GetPartialFilesFromChunks(folder, fileTypeFilter, onFilesAdded);
                    }

                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the folder cannot be listed, so callers must test
        /// for null.
        /// </summary>
        public static IReadOnlyList<DirectoryInfo> GetStorageFoldersNullable(this DirectoryInfo folder)
        {
            IReadOnlyList<DirectoryInfo> folders = null;
            try
            {
                folders = folder.GetDirectories();
            }
            catch (Exception)
            {
                // ignored
            }

            return folders;
        }
    }
}
