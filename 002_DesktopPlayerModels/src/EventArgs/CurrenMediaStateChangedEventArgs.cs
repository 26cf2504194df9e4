/*
 * Event data carrying one media state, set in the constructor and not settable from other classes.
 */
using System;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Models.EventArgs
{
    public class CurrenMediaStateChangedEventArgs : System.EventArgs
    {
        public CurrenMediaStateChangedEventArgs(MediaState mediaState)
        {
            this.MediaState = mediaState;
        }

        public MediaState MediaState { get; private set; }
    }
}
