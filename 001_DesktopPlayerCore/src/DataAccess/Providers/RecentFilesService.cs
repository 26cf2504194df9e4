/*
 * Keeps up to five recently opened files and discs, oldest first and newest last. The list is
 * loaded from settings at creation and announced through RecentFilesChanged after each change.
 * Adding an entry that List.Contains already finds moves it to the end instead of duplicating it.
 * Both AddToRecentFiles overloads save the list to settings, while UpdateRecentFiles, called on
 * each playlist item change, only updates memory and raises the event.
 */
using DesktopPlayer.Models;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public class RecentFilesService
    {
        /// <summary>
        /// Lazily created shared instance; the first access reads the saved list from settings.
        /// </summary>
        private static readonly Lazy<RecentFilesService> instance = new Lazy<RecentFilesService>(() => new RecentFilesService());
        private const short RecentFilesMaxValue = 5;
        private readonly List<RecentFile> recentFileList = new List<RecentFile>();

        public event EventHandler<RecentFilesChangedEventArgs> RecentFilesChanged;

        public static RecentFilesService Instance => instance.Value;

        public RecentFilesService()
        {
            var recent = SettingsProvider.Instance.GetSettingByKey<List<RecentFile>>(Constants.RecentFilesSettingsKey);
            if (recent != null)
            {
                recentFileList.AddRange(recent);
            }

            OnRecentFilesChanged(recentFileList);
        }

        /// <summary>
        /// Reverses the caller's list in place. With five or more files, the stored list is rebuilt
        /// from the tail of the reversed list: files a to f give e, d, c, b, a. With fewer, the
        /// oldest entries are trimmed to make room; for example, 4 stored and 2 added gives a limit
        /// of 1, so 1 entry is removed. Returns whether saving succeeded.
        /// </summary>
        public bool AddToRecentFiles(List<string> fileList)
        {
            var addedFilesCount = fileList.Count;
            fileList.Reverse();
            if (addedFilesCount >= RecentFilesMaxValue)
            {
                recentFileList.Clear();
                foreach (var file in fileList.Skip(addedFilesCount - RecentFilesMaxValue))
                {
                    recentFileList.Add(new RecentFile { Path = file, Type = FileType.File });
                }
            }
            else
            {
                var filesLimit = RecentFilesMaxValue - recentFileList.Count;
                if (filesLimit < addedFilesCount)
                {
                    recentFileList.RemoveRange(0, addedFilesCount - filesLimit);
                }

                foreach (var file in fileList)
                {
                    AddRecentFileToList(new RecentFile { Path = file, Type = FileType.File });
                }
            }

            OnRecentFilesChanged(recentFileList);
            return SettingsProvider.Instance.SaveSettingByKey(Constants.RecentFilesSettingsKey, recentFileList);
        }

        /// <summary>
        /// When the list is full, the oldest entry is dropped before the new one is added or moved
        /// to the end.
        /// </summary>
        public bool AddToRecentFiles(RecentFile file)
        {
            if (1 > RecentFilesMaxValue - recentFileList.Count)
            {
                recentFileList.RemoveRange(0, 1);
            }

            AddRecentFileToList(file);
            OnRecentFilesChanged(recentFileList);
            return SettingsProvider.Instance.SaveSettingByKey(Constants.RecentFilesSettingsKey, recentFileList);
        }

        public List<RecentFile> GetRecentFiles()
        {
            // Returns the live list, so changes made by the caller affect this service.
            return recentFileList;
        }

        public void ClearFiles()
        {
            recentFileList.Clear();
            OnRecentFilesChanged(recentFileList.ToList());
            // An empty string is stored, and GetSettingByKey turns blank strings into null, which
            // the constructor treats as no saved files. Listeners receive a copy of the now-empty
            // list.
            SettingsProvider.Instance.SaveSettingByKey(Constants.RecentFilesSettingsKey, string.Empty);
        }

        /// <summary>
        /// File items are recorded by their full path and disc items by their source. Other item
        /// types keep RecentFile's default Path and Type.
        /// </summary>
        public void UpdateRecentFiles(MediaItem currentMediaItem)
        {
            var recentFile = new RecentFile();
            switch (currentMediaItem.MediaItemType)
            {
                case MediaItemType.File:
                    recentFile.Type = FileType.File;
                    recentFile.Path = currentMediaItem.FileInfo.FullName;
                    break;
                case MediaItemType.DVD:
                    recentFile.Type = FileType.Disk;
                    recentFile.Path = currentMediaItem.Source;
                    break;
            }

            AddRecentFileToList(recentFile);
            // One added entry can exceed the limit by at most one, so removing index 0 once
            // restores five.
            if (recentFileList.Count > RecentFilesMaxValue)
            {
                recentFileList.RemoveAt(0);
            }

            OnRecentFilesChanged(recentFileList);
        }

        private void OnRecentFilesChanged(List<RecentFile> recent)
        {
            RecentFilesChanged?.Invoke(this, new RecentFilesChangedEventArgs(recent));
        }

        /// <summary>
        /// Removing and re-adding moves a repeated entry to the newest position.
        /// </summary>
        private void AddRecentFileToList(RecentFile recentFile)
        {
            if (recentFileList.Contains(recentFile))
            {
                recentFileList.Remove(recentFile);
            }

            recentFileList.Add(recentFile);
        }
    }
}
