/*
 * Event data pairing a media item with a NeedToPlay flag, both set once in the constructor and
 * read-only to other classes.
 */
using System;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Models.EventArgs
{
    public class MediaChangedEventArgs : System.EventArgs
    {
        public MediaChangedEventArgs(MediaItem mediaItem, bool needToPlay)
        {
            this.MediaItem = mediaItem;
            this.NeedToPlay = needToPlay;
        }

        public MediaItem MediaItem { get; private set; }
        public bool NeedToPlay { get; private set; }
    }
}
