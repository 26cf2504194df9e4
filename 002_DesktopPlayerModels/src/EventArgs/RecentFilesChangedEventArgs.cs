/*
 * Event data carrying the list of recent files, keeping the list reference it is given.
 */
using System;
using System.Collections.Generic;

namespace DesktopPlayer.Models.EventArgs
{
    public class RecentFilesChangedEventArgs : System.EventArgs
    {
        public RecentFilesChangedEventArgs(List<RecentFile> recent)
        {
            this.Recent = recent;
        }

        public List<RecentFile> Recent { get; private set; }
    }
}
