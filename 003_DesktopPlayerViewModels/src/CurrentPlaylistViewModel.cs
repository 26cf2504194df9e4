using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;
using DesktopPlayer.Resources.CommonResources;
using Prism.Commands;
using System.Collections.ObjectModel;

namespace DesktopPlayer.ViewModels
{
    /// <summary>
    /// CurrentPlaylistView view model class.
    /// </summary>
    public class CurrentPlaylistViewModel : ViewModel
    {
        private MediaItem currentMediaItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentPlaylistViewModel"/> class.
        /// </summary>
        public CurrentPlaylistViewModel()
        {
            MediaItems = MediaPlaylistProvider.Instance.MediaItems;
            currentMediaItem = MediaPlaylistProvider.Instance.CurrentMediaItem;

            SetCurrentMediaItemCommand = new DelegateCommand<MediaItem>(SetCurrentMediaItemExecute);
            RemoveMediaItemCommand = new DelegateCommand<MediaItem>(RemoveMediaItemExecute);
            ClearPlaylistCommand = new DelegateCommand(ClearPlaylistExecute);

            // Changes made on the provider side come back through the CurrentMediaItem setter, so
            // the list selection follows a track switched elsewhere.
            MediaPlaylistProvider.Instance.CurrentMediaItemChanged += OnCurrentMediaItemChanged;
        }

        /// <summary>
        /// Gets the set current media item command.
        /// </summary>
        /// <value>
        /// The set current media item command.
        /// </value>
        public DelegateCommand<MediaItem> SetCurrentMediaItemCommand { get; private set; }

        /// <summary>
        /// Gets the remove media item command.
        /// </summary>
        /// <value>
        /// The remove media item command.
        /// </value>
        public DelegateCommand<MediaItem> RemoveMediaItemCommand { get; private set; }

        /// <summary>
        /// Gets the clear playlist command.
        /// </summary>
        /// <value>
        /// The clear playlist command.
        /// </value>
        public DelegateCommand ClearPlaylistCommand { get; private set; }

        /// <summary>
        /// Gets the media items.
        /// </summary>
        /// <value>
        /// The media items.
        /// </value>
        public ObservableCollection<MediaItem> MediaItems { get; private set; }

        /// <summary>
        /// Gets or sets the current media item.
        /// </summary>
        /// <value>
        /// The current media item.
        /// </value>
        public MediaItem CurrentMediaItem
        {
            get { return currentMediaItem; }
            set
            {
                // This equality guard ends the round trip: when the provider reports an item
                // already held here, the setter returns before raising anything.
                if (currentMediaItem != value)
                {
                    currentMediaItem = value;

                    // When the change came from the provider event, the provider already holds
                    // this item, so it is not asked to switch again.
                    if (MediaPlaylistProvider.Instance.CurrentMediaItem != value)
                    {
                        MediaPlaylistProvider.Instance.SetCurrentMediaItem(value, true);
                    }

                    OnPropertyChanged(nameof(CurrentMediaItem));
                }
            }
        }

        private void OnCurrentMediaItemChanged(object sender, MediaChangedEventArgs mediaChangedEventArgs)
        {
            CurrentMediaItem = mediaChangedEventArgs.MediaItem;
        }

        private void SetCurrentMediaItemExecute(MediaItem item)
        {
            CurrentMediaItem = item;
        }

        private void RemoveMediaItemExecute(MediaItem item)
        {
            // The item is removed only when ShowWarning returns true. A null item throws on Title
            // before any prompt is shown.
            if (ShowWarning(string.Format(CommonResources.RemoveItemMessage, item.Title)))
            {
                MediaPlaylistProvider.Instance.RemoveMediaItem(item);
            }
        }

        private void ClearPlaylistExecute()
        {
            if (ShowWarning(CommonResources.RemoveAllItemsMessage))
            {
                // This clears the collection obtained from the provider at construction, and
                // ObservableCollection raises a single Reset notification. CurrentMediaItem is not
                // changed here.
                MediaItems.Clear();
            }
        }
    }
}
