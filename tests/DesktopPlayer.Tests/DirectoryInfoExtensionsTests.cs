/*
 * Builds a folder tree that mixes media and other files, then checks that GetFilesByExtensions
 * reports every media file exactly once, with each batch tagged with the folder its files sit in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DesktopPlayer.Core.Extensions;
using DesktopPlayer.Models;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class DirectoryInfoExtensionsTests
    {
        /// <summary>
        /// With 2 subfolders, five media files are expected (top.mp3 plus clip and song in each
        /// subfolder) across five folders; with 6, thirteen files across thirteen folders.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(6)]
        public async Task FolderScanReportsEveryMediaFileOnceWithItsFolder(int subfolderCount)
        {
            var root = TestFiles.NewFolder();
            var expected = new List<string> { TestFiles.Touch(root, "top.mp3") };
            TestFiles.Touch(root, "readme.txt");
            for (var i = 0; i < subfolderCount; i++)
            {
                var sub = Directory.CreateDirectory(Path.Combine(root, "sub" + i, "nested")).FullName;
                // The clip sits in subN, one level above nested, so both depths must be scanned.
                expected.Add(TestFiles.Touch(Path.GetDirectoryName(sub), "clip" + i + ".mkv"));
                expected.Add(TestFiles.Touch(sub, "song" + i + ".wav"));
                TestFiles.Touch(sub, "cover" + i + ".jpg");
            }

            var reported = new List<string>();
            await new DirectoryInfo(root).GetFilesByExtensions(
                SupportedMediaTypes.AudioFormats + SupportedMediaTypes.VideoFormats,
                (files, folder) =>
                {
                    // The lock guards the shared list in case batches are reported from more than
                    // one thread.
                    lock (reported)
                    {
                        Assert.All(files, f => Assert.Equal(folder, f.DirectoryName));
                        reported.AddRange(files.Select(f => f.FullName));
                    }
                },
                CancellationToken.None);

            // Comparing the sorted full lists also catches duplicates, because a file reported
            // twice makes the counts differ.
            Assert.Equal(expected.OrderBy(p => p), reported.OrderBy(p => p));
        }
    }
}
