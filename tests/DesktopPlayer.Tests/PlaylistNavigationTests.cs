/*
 * Drives MediaPlaylistProvider navigation over playlists built from empty temp files: replacing
 * the list with a disk, what happens at the end of the list in each repeat mode, wrap-around on
 * next and previous, and shuffle order. PlaylistOf opens the given names in order, so the first
 * name is the current item when each test starts.
 */
using System.Linq;
using System.Threading.Tasks;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Models.Player;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class PlaylistNavigationTests
    {
        private static async Task<MediaPlaylistProvider> PlaylistOf(params string[] names)
        {
            var folder = TestFiles.NewFolder();
            var provider = new MediaPlaylistProvider();
            await provider.GenerateMediaItemsFromPathes(names.Select(n => TestFiles.Touch(folder, n)));
            return provider;
        }

        [Fact]
        public async Task OpenDiskReplacesThePlaylistWithOneCurrentDvdItem()
        {
            var provider = await PlaylistOf("a.mp3");
            var playing = provider.CurrentMediaItem;
            // An empty disk source is ignored, and both the list and the current item stay as they
            // were.
            provider.GenerateMediaItemsFromDisk(string.Empty);
            Assert.Same(playing, Assert.Single(provider.MediaItems));
            Assert.Same(playing, provider.CurrentMediaItem);

            // A disk source replaces every item with one DVD item whose Source is the given
            // string, and that item becomes current.
            provider.GenerateMediaItemsFromDisk("dvd:///E:/");

            var item = Assert.Single(provider.MediaItems);
            Assert.Equal(MediaItemType.DVD, item.MediaItemType);
            Assert.Equal("dvd:///E:/", item.Source);
            Assert.Same(item, provider.CurrentMediaItem);
        }

        [Fact]
        public async Task AtTheEndRepeatModeDecidesWhatPlays()
        {
            var provider = await PlaylistOf("a.mp3", "b.mp3");
            var items = provider.MediaItems.ToList();

            // With a current in the list a, b: Single keeps a, All steps to b and then back to a,
            // and None steps to b and then past the end, which leaves no current item.
            provider.SetRepeatMode(PlayerRepeatMode.Single);
            provider.NextMedia(true);
            Assert.Same(items[0], provider.CurrentMediaItem);

            provider.SetRepeatMode(PlayerRepeatMode.All);
            provider.NextMedia(true);
            provider.NextMedia(true);
            Assert.Same(items[0], provider.CurrentMediaItem);

            provider.SetRepeatMode(PlayerRepeatMode.None);
            provider.NextMedia(true);
            provider.NextMedia(true);
            Assert.Null(provider.CurrentMediaItem);
        }

        [Fact]
        public async Task NextWrapsAndPreviousOnTheFirstGoesToTheLast()
        {
            var provider = await PlaylistOf("a.mp3", "b.mp3", "c.mp3");
            var items = provider.MediaItems.ToList();

            // Previous on the first item wraps to the last one, and next with false wraps from the
            // last back to the first even though no repeat mode was set.
            provider.PreviousMedia();
            Assert.Same(items[2], provider.CurrentMediaItem);

            provider.NextMedia(false);
            Assert.Same(items[0], provider.CurrentMediaItem);
            provider.NextMedia(false);
            Assert.Same(items[1], provider.CurrentMediaItem);
        }

        [Fact]
        public async Task ShuffleWithRepeatAllPlaysEveryItemOnceBeforeAnyRepeats()
        {
            var provider = await PlaylistOf("a.mp3", "b.mp3", "c.mp3", "d.mp3", "e.mp3");
            provider.IsShuffle = true;
            provider.SetRepeatMode(PlayerRepeatMode.All);

            // Each round calls next once per item. Comparing the played items with the whole list,
            // both sorted by Number, proves that every item came exactly once in each of the three
            // rounds.
            for (var round = 0; round < 3; round++)
            {
                var played = Enumerable.Range(0, provider.MediaItems.Count).Select(_ =>
                {
                    provider.NextMedia(true);
                    return provider.CurrentMediaItem;
                }).ToList();

                Assert.Equal(provider.MediaItems.OrderBy(m => m.Number), played.OrderBy(m => m.Number));
            }
        }
    }
}
