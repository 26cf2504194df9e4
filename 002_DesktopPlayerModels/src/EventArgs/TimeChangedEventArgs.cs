/*
 * Event data carrying a new time as a long, settable after construction.
 */
using System;

namespace DesktopPlayer.Models.EventArgs
{
    public class TimeChangedEventArgs : System.EventArgs
    {
        public TimeChangedEventArgs(long newTime)
        {
            this.NewTime = newTime;
        }

        public long NewTime { get; set; }
    }
}
