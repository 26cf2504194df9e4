/*
 * Checks that the subtitle and audio track providers raise a list event on each add and each
 * clear, with the items in order, and raise the selection event once. Adding and clearing lists
 * raise no selection event here; only the single direct selection in each test counts.
 */
using System.Collections.Generic;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Models.Player;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class TrackProviderTests
    {
        [Fact]
        public void SubtitleEventsCarryTheListAndTheSelection()
        {
            var provider = new SubtitlesProvider();
            var lists = new List<List<string>>();
            var selections = 0;
            provider.SubtitlesChanged += (sender, e) => lists.Add(e.Subtitles.ConvertAll(s => s.Name));
            provider.CurrentSubtitleChanged += (sender, e) => selections++;

            provider.AddSubtitles(new List<Subtitle> { new Subtitle("English", 1), new Subtitle("French", 2) });
            provider.ClearMediaSubtitles();
            var custom = new Subtitle("movie.srt", "/subs/movie.srt");
            // Adding a subtitle for the media selects it and raises one selection event but no
            // list event, as the two recorded lists show.
            provider.AddSubtitleForMedia(custom);

            Assert.Equal(new[] { new List<string> { "English", "French" }, new List<string>() }, lists);
            Assert.Equal(1, selections);
            Assert.Same(custom, provider.SelectedSubtitle);
        }

        [Fact]
        public void AudioTrackEventsCarryTheListAndTheSelection()
        {
            var provider = new AudioTrackProvider();
            var lists = new List<List<int>>();
            var selections = 0;
            provider.AudioTracksChanged += (sender, e) => lists.Add(e.AudioTracks.ConvertAll(t => t.Id));
            provider.SelectedAudioTrackChanged += (sender, e) => selections++;

            provider.AddAudioTracks(new List<AudioTrack> { new AudioTrack("Stereo", 3), new AudioTrack("Surround", 4) });
            provider.ClearAudioTracks();
            // The selected track is a new object with the same name and Id as an earlier one, and
            // only its Id is checked afterwards.
            provider.SelectedAudioTrack = new AudioTrack("Stereo", 3);

            Assert.Equal(new[] { new List<int> { 3, 4 }, new List<int>() }, lists);
            Assert.Equal(1, selections);
            Assert.Equal(3, provider.SelectedAudioTrack.Id);
        }
    }
}
