/*
 * Pins down model and resource behaviour with no player involved: which properties a MediaItem
 * writes to JSON and that Json.NET restores them, how RecentFile equality works, the layout of the
 * open-file filter string, and the format of time text.
 */
using System;
using System.IO;
using System.Linq;
using DesktopPlayer.Core.Extensions;
using DesktopPlayer.Models;
using DesktopPlayer.Models.Player;
using DesktopPlayer.Resources.CommonResources;
using DesktopPlayer.Resources.MediaTypesResources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class ModelAndResourceTests
    {
        [Fact]
        public void AMediaItemKeepsItsJsonPropertiesThroughJson()
        {
            var file = TestFiles.Touch(TestFiles.NewFolder(), "song.mp3");
            var item = new MediaItem(new FileInfo(file)) { Number = 3, Duration = 1500 };

            var json = JsonConvert.SerializeObject(item);
            var copy = JsonConvert.DeserializeObject<MediaItem>(json);

            // The names are sorted before the comparison, so this fixes the set of serialized
            // properties and not their order; adding a JSON property to MediaItem means adding its
            // name here.
            Assert.Equal(
                new[] { "Duration", "FileInfo", "Id", "MediaItemType", "Number", "Source", "Title" },
                JObject.Parse(json).Properties().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(item.Id, copy.Id);
            Assert.Equal(MediaItemType.File, copy.MediaItemType);
            // The restored FileInfo must point at the same full path, and Title must still be the
            // file name.
            Assert.Equal(file, copy.FileInfo.FullName);
            Assert.Equal("song.mp3", copy.Title);
            Assert.Equal(3, copy.Number);
            Assert.Equal(1500, copy.Duration);
        }

        [Fact]
        public void RecentFilesAreEqualOnlyWithTheSamePathAndType()
        {
            var file = new RecentFile { Path = "/music/a.mp3", Type = FileType.File };

            Assert.Equal(file, new RecentFile { Path = "/music/a.mp3", Type = FileType.File });
            Assert.Equal(file.GetHashCode(), new RecentFile { Path = "/music/a.mp3", Type = FileType.File }.GetHashCode());
            Assert.NotEqual(file, new RecentFile { Path = "/music/a.mp3", Type = FileType.Folder });
            // Only the case of one letter differs here, so the Path comparison is case-sensitive.
            Assert.NotEqual(file, new RecentFile { Path = "/music/A.mp3", Type = FileType.File });
        }

        [Fact]
        public void TheFileFilterPairsEachDescriptionWithItsPatterns()
        {
            // The filter alternates description and pattern list, so even indexes hold
            // descriptions and odd indexes hold their patterns: all files, then video, then audio.
            var parts = SupportedMediaTypes.GetFilter().Split('|');

            Assert.Equal(new[] { CommonResources.AllFiles, CommonResources.VideoFiles, CommonResources.AudioFiles }, new[] { parts[0], parts[2], parts[4] });
            // The all-files patterns are the audio patterns, a semicolon, then the video patterns,
            // in that order.
            Assert.Equal(new[] { MediaTypesResources.AudioFormats + ";" + MediaTypesResources.VideoFormats, MediaTypesResources.VideoFormats, MediaTypesResources.AudioFormats }, new[] { parts[1], parts[3], parts[5] });
            Assert.Equal(2, SupportedMediaTypes.SubtitleFormats.Split('|').Length);
            Assert.Contains("*.mp3", MediaTypesResources.AudioFormats);
            Assert.Contains("*.mkv", MediaTypesResources.VideoFormats);
        }

        /// <summary>
        /// 3723 seconds is 1 h 2 min 3 s and gives 1:02:03. Under an hour only minutes and seconds
        /// appear, with the minutes unpadded, so 245 s gives 4:05 and 7 s gives 0:07.
        /// </summary>
        [Theory]
        [InlineData(7, "0:07")]
        [InlineData(245, "4:05")]
        [InlineData(3723, "1:02:03")]
        public void TimeTextShowsTheHighestUnitWithoutALeadingZero(int seconds, string expected)
        {
            Assert.Equal(expected, TimeSpan.FromSeconds(seconds).ToTimeString());
        }
    }
}
