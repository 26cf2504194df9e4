/*
 * Event data carrying the subtitle list after a change; the constructor stores the given list by
 * reference.
 */
using System;
using System.Collections.Generic;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Models.EventArgs
{
    public class SubtitlesChangedEventArgs : System.EventArgs
    {
        public SubtitlesChangedEventArgs(List<Subtitle> subtitles)
        {
            this.Subtitles = subtitles;
        }

        public List<Subtitle> Subtitles { get; private set; }
    }
}
