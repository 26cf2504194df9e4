/*
 * Checks the shared recent-files list that the playlist provider fills, and the settings
 * provider's typed reads and its upgrade flag. Both depend on singletons, so the list fetched once
 * at the start is expected to show every later change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Core.Properties;
using DesktopPlayer.Models;
using Newtonsoft.Json;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class RecentFilesAndSettingsTests
    {
        [Fact]
        public async Task ACurrentItemChangeRecordsTheFileOnceAtTheEnd()
        {
            var folder = TestFiles.NewFolder();
            var first = TestFiles.Touch(folder, "first.mp3");
            var provider = new MediaPlaylistProvider();
            var recent = RecentFilesService.Instance.GetRecentFiles();

            await provider.GenerateMediaItemsFromPathes(new[] { first, TestFiles.Touch(folder, "second.mp3") });
            // Opening makes first current, next moves to second, and previous goes back to first.
            // Even so, first appears only once, at the end of the list.
            provider.NextMedia(false);
            provider.PreviousMedia();

            Assert.Equal(new RecentFile { Path = first, Type = FileType.File }, recent.Last());
            Assert.Single(recent, r => r.Path == first);

            // Six files played one after another leave only the last five in the list.
            await provider.GenerateMediaItemsFromPathes(Enumerable.Range(0, 6).Select(i => TestFiles.Touch(folder, i + ".mp3")));
            for (var i = 0; i < 5; i++)
            {
                provider.NextMedia(false);
            }

            // Opening adds to the two earlier items, so the list holds first, second and six new
            // files. 0.mp3 becomes current, and five nexts play 1 to 5. Skip(3) leaves those last
            // five in play order, which the recent list matches.
            Assert.Equal(provider.MediaItems.Skip(3).Select(m => m.FileInfo.FullName), recent.Select(r => r.Path));

            // A disk is recorded with its source string as Path and with the Disk type.
            provider.GenerateMediaItemsFromDisk("dvd:///F:/");
            Assert.Equal(new RecentFile { Path = "dvd:///F:/", Type = FileType.Disk }, recent.Last());
        }

        [Fact]
        public void SettingsComeBackAsTheirTypeAndUpgradeRunsOnce()
        {
            var stored = new List<RecentFile> { new RecentFile { Path = "/music", Type = FileType.Folder } };
            // The setting holds JSON text. The finally block writes an empty string back so that
            // the shared settings do not carry this list into other tests.
            Settings.Default["recent"] = JsonConvert.SerializeObject(stored);
            try
            {
                Assert.Equal(stored, SettingsProvider.Instance.GetSettingByKey<List<RecentFile>>("recent"));
                // An unknown key yields the default of the type, which is zero for int.
                Assert.Equal(0, SettingsProvider.Instance.GetSettingByKey<int>("no such key"));
            }
            finally
            {
                Settings.Default["recent"] = string.Empty;
            }

            // Once the flag is set, the first TryUpgrade reports an upgrade and the second does
            // not, so the call clears the flag.
            Settings.Default.isUpgradeRequired = true;
            Assert.True(SettingsProvider.Instance.TryUpgrade());
            Assert.False(SettingsProvider.Instance.TryUpgrade());
        }
    }
}
