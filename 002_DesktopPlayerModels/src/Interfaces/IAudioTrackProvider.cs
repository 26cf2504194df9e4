/*
 * Contract for a source of audio tracks: it holds a selected track, accepts added tracks or clears
 * them, and exposes events for changes to the selection and to the track list.
 */
using System;
using System.Collections.Generic;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Models.Interfaces
{
    public interface IAudioTrackProvider
    {
        event EventHandler SelectedAudioTrackChanged;
        event EventHandler<AudioTracksChangedEventArgs> AudioTracksChanged;

        AudioTrack SelectedAudioTrack { get; set; }

        void AddAudioTracks(List<AudioTrack> addedAudioTracks);

        void ClearAudioTracks();
    }
}
