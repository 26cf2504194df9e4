/*
 * Event data carrying the audio track list after a change; the constructor keeps the given list
 * reference.
 */
using System;
using System.Collections.Generic;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Models.EventArgs
{
    public class AudioTracksChangedEventArgs : System.EventArgs
    {
        public AudioTracksChangedEventArgs(List<AudioTrack> audioTracks)
        {
            this.AudioTracks = audioTracks;
        }

        public List<AudioTrack> AudioTracks { get; private set; }
    }
}
