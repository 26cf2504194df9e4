/*
 * Holds the subtitle list for the current media and the selected subtitle. Changes to the list
 * raise SubtitlesChanged with a list, and changes to the selection raise CurrentSubtitleChanged
 * with empty arguments, so listeners read SelectedSubtitle themselves.
 */
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public class SubtitlesProvider
    {
        private static Lazy<SubtitlesProvider> instance = new Lazy<SubtitlesProvider>(() => new SubtitlesProvider());
        private Subtitle subtitle;
        private readonly List<Subtitle> subtitles;

        public static SubtitlesProvider Instance => instance.Value;

        public SubtitlesProvider()
        {
            subtitles = new List<Subtitle>();
        }

        public event EventHandler CurrentSubtitleChanged;
        public event EventHandler<SubtitlesChangedEventArgs> SubtitlesChanged;

        public Subtitle SelectedSubtitle
        {
            get => subtitle;
            // The event is raised on every assignment, including the same value or null.
            set
            {
                subtitle = value;
                OnCurrentSubtitleChanged(value);
            }
        }

        /// <summary>
        /// Only changes the selection; the subtitle list is left unchanged.
        /// </summary>
        public void AddSubtitleForMedia(Subtitle subtitle)
        {
            SelectedSubtitle = subtitle;
        }

        /// <summary>
        /// Duplicates are kept. Listeners receive the live list, while ClearMediaSubtitles passes a
        /// copy.
        /// </summary>
        public void AddSubtitles(List<Subtitle> addedSubtitles)
        {
            foreach (var subtitleData in addedSubtitles)
            {
                subtitles.Add(subtitleData);
            }

            OnSubtitlesChanged(subtitles);
        }

        public void ClearMediaSubtitles()
        {
            subtitles.Clear();
            OnSubtitlesChanged(subtitles.ToList());
        }

        protected virtual void OnCurrentSubtitleChanged(Subtitle subtitle)
        {
            CurrentSubtitleChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSubtitlesChanged(List<Subtitle> subtitles)
        {
            SubtitlesChanged?.Invoke(this, new SubtitlesChangedEventArgs(subtitles));
        }
    }
}
