/*
 * Event data for a media item's subtitles and audio tracks plus the selected one of each. The
 * lists start empty and are filled through their getters, while the selections are set directly
 * and stay null until assigned.
 */
using System;
using System.Collections.Generic;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Models.EventArgs
{
    public class MediaDataChangedEventArgs : System.EventArgs
    {
        public MediaDataChangedEventArgs()
        {
            this.MediaSubtitles = new List<Subtitle>();
            this.MediaAudioTracks = new List<AudioTrack>();
        }

        public Subtitle SelectedSubtitle { get; set; }

        public List<Subtitle> MediaSubtitles { get; private set; }

        public AudioTrack SelectedAudioTrack { get; set; }

        public List<AudioTrack> MediaAudioTracks { get; private set; }
    }
}
