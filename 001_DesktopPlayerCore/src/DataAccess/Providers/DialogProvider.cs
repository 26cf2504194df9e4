/*
 * Thin static wrappers over Windows Forms dialogs. Each one shows a modal dialog and turns the
 * user's choice into a value the player can use. When the user cancels, each returns an empty
 * result: an empty list, null or an empty string. Callers must check for that result rather than
 * for an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DesktopPlayer.Models;
using DesktopPlayer.Models.Player;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public static class DialogProvider
    {
        public static List<string> PickFiles()
        {
            List<string> output = new List<string>();

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = SupportedMediaTypes.GetFilter()
            };

            // Any result other than OK, such as Cancel or closing the dialog, leaves the list
            // empty.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {               
                output.AddRange(openFileDialog.FileNames);
            }

            return output;
        }

        public static Subtitle PickSubs()
        {
            Subtitle output = null;

            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = SupportedMediaTypes.SubtitleFormats
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string subtitleName = null;
                // If the selected path makes GetFileName throw ArgumentException, the name stays
                // null and the method returns null instead of throwing.
                try
                {
                    subtitleName = Path.GetFileName(dialog.FileName);
                }
                catch (ArgumentException)
                {
                }

                if (subtitleName != null)
                {
                    // The Subtitle gets both the bare file name and the full path from the dialog.
                    output = new Subtitle(subtitleName, dialog.FileName);
                }
            }

            return output;
        }

        public static string PickFolder()
        {
            string output = string.Empty;

            FolderBrowserDialog dialog = new FolderBrowserDialog
            {
                ShowNewFolderButton = true
            };
                 
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                output = dialog.SelectedPath;
            }

            return output;
        }

        public static string PickDisk()
        {
            string output = string.Empty;

            // Starting the tree at the computer root shows drives at the top level, so a disc
            // drive can be chosen.
            FolderBrowserDialog dialog = new FolderBrowserDialog
            {
                RootFolder = Environment.SpecialFolder.MyComputer
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                output = "dvd:///" + dialog.SelectedPath;
            }

            return output;
        }
    }
}
