/*
 * Formats a TimeSpan as a player clock: 45 seconds gives "0:45", 5 min 7 s gives "5:07", and 1 h 2
 * min 3 s gives "1:02:03".
 */
using System;

namespace DesktopPlayer.Core.Extensions
{
    public static class TimeSpanExtensions
    {
        public static string ToTimeString(this TimeSpan value)
        {
            if (value.Hours == 0 && value.Minutes == 0)
                return $"0:{value.Seconds:00}";

            // Hours is only the 0–23 component, so any whole days are not shown.
            if (value.Hours != 0)
                return $"{value.Hours:#0}:{value.Minutes:00}:{value.Seconds:00}";

            return $"{value.Minutes:#0}:{value.Seconds:00}";
        }
    }
}
