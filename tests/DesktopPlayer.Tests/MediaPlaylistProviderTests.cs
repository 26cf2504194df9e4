/*
 * Checks that opening paths on a fresh MediaPlaylistProvider keeps only media files, numbers them
 * from one in the given order, makes the first one current and raises the change event with
 * playback requested. A second open that names only a file that does not exist leaves the two
 * items as they were.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Models.EventArgs;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class MediaPlaylistProviderTests
    {
        [Fact]
        public async Task OpenFilesAddsTheMediaFilesNumberedAndPlaysTheFirst()
        {
            var folder = TestFiles.NewFolder();
            var provider = new MediaPlaylistProvider();
            MediaChangedEventArgs changed = null;
            provider.CurrentMediaItemChanged += (sender, e) => changed = e;

            await provider.GenerateMediaItemsFromPathes(new[]
            {
                TestFiles.Touch(folder, "song.mp3"), TestFiles.Touch(folder, "notes.txt"), TestFiles.Touch(folder, "film.mkv")
            });

            // notes.txt is dropped, so the numbers run 1, 2 over the mp3 and the mkv with no gap.
            Assert.Equal(new[] { "song.mp3", "film.mkv" }, provider.MediaItems.Select(m => m.Title));
            Assert.Equal(new[] { 1, 2 }, provider.MediaItems.Select(m => m.Number));
            Assert.Same(provider.MediaItems[0], provider.CurrentMediaItem);
            Assert.Same(provider.CurrentMediaItem, changed.MediaItem);
            Assert.True(changed.NeedToPlay);

            await provider.GenerateMediaItemsFromPathes(new[] { Path.Combine(folder, "missing.mp3") });
            Assert.Equal(2, provider.MediaItems.Count);
        }
    }
}
