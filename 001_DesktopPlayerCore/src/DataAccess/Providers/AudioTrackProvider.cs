/*
 * Keeps a growing list of audio tracks and a separately chosen selected track, and raises an event
 * after each change to either. The list and the selection are independent: clearing the list
 * leaves the selected track as it was, and the selected track need not be in the list.
 */
namespace DesktopPlayer.Core.DataAccess.Providers
{
    using System;
    using System.Collections.Generic;

    using DesktopPlayer.Models.EventArgs;
    using DesktopPlayer.Models.Interfaces;
    using DesktopPlayer.Models.Player;

    public class AudioTrackProvider : IAudioTrackProvider
    {
        private AudioTrack audioTrack;

        private readonly List<AudioTrack> audioTracks;

        public AudioTrackProvider()
        {
            audioTracks = new List<AudioTrack>();
        }

        public event EventHandler SelectedAudioTrackChanged;

        public event EventHandler<AudioTracksChangedEventArgs> AudioTracksChanged;

        public AudioTrack SelectedAudioTrack
        {
            get
            {
                return audioTrack;
            }

            set
            {
                audioTrack = value;
                // Raised on every assignment, including when the same track or null is assigned
                // again, because there is no equality check.
                OnSelectedAudioTrackChanged();
            }
        }

        public void AddAudioTracks(List<AudioTrack> addedAudioTracks)
        {
            foreach (AudioTrack track in addedAudioTracks)
            {
                audioTracks.Add(track);
            }

            // One event per call, raised after the whole batch is added. It carries the full
            // accumulated list, not just the added tracks, and it still fires when the input list
            // is empty.
            OnAudioTrackChanged(audioTracks);
        }

        public void ClearAudioTracks()
        {
            audioTracks.Clear();
            // Listeners get the same list instance, which is now empty, so they can tell an
            // emptied list from a filled one by its count.
            OnAudioTrackChanged(audioTracks);
        }

        protected virtual void OnSelectedAudioTrackChanged()
        {
            SelectedAudioTrackChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAudioTrackChanged(List<AudioTrack> e)
        {
            AudioTracksChanged?.Invoke(this, new AudioTracksChangedEventArgs(e));
        }
    }
}
