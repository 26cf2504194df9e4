/*
 * Event data carrying a new position as a double, which handlers may overwrite.
 */
using System;

namespace DesktopPlayer.Models.EventArgs
{
    public class PositionChangedEventArgs : System.EventArgs
    {
        public PositionChangedEventArgs(double newPosition)
        {
            this.NewPosition = newPosition;
        }

        public double NewPosition { get; set; }
    }
}
