/*
 * Event data with no members; the event itself is the whole message.
 */
using System;

namespace DesktopPlayer.Models.EventArgs
{
    public class MediaEndedEventArgs : System.EventArgs
    {
    }
}
