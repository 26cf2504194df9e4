/*
 * Maintains the player's playlist as an observable collection of media items, tracks the current
 * item, and moves between items in order, shuffle and repeat modes. Incoming paths are split into
 * files and folders. Files are added at once, while folders are scanned asynchronously and their
 * results are appended on the WPF dispatcher. Every change of the current item goes through
 * SetCurrentMediaItem, which records the item with RecentFilesService and raises
 * CurrentMediaItemChanged. Shuffle keeps two Id lists: playlistHistory with the cursor
 * indexHistory for stepping back and forward, and mediaPlayed to avoid repeats until every item
 * has played.
 */
using DesktopPlayer.Core.Extensions;
using DesktopPlayer.Models;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;
using DesktopPlayer.Resources.MediaTypesResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public class MediaPlaylistProvider
    {
        /// <summary>
        /// Lazily created shared instance exposed through Instance. The constructor is public, so
        /// separate instances can still be created.
        /// </summary>
        private static readonly Lazy<MediaPlaylistProvider> instance = new Lazy<MediaPlaylistProvider>(() => new MediaPlaylistProvider());
        private MediaItem currentMediaItem;
        private PlayerRepeatMode playerRepeatMode;
        /// <summary>
        /// Belongs to the latest load only: each new load cancels and replaces it, so folder scans
        /// from an earlier load stop.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Position in playlistHistory of the item shuffle is currently on.
        /// </summary>
        private int indexHistory;
        /// <summary>
        /// MediaItems.Count when the latest load began. OnFoldersChecked compares against it to
        /// start playback only on the first batch that load appends.
        /// </summary>
        private int loadStartCount;
        /// <summary>
        /// Item Ids in the order shuffle visited them, walked by indexHistory for previous and
        /// next.
        /// </summary>
        private readonly List<string> playlistHistory;
        /// <summary>
        /// Ids shuffle has already picked in this pass. It is cleared by SetRepeatMode, by both
        /// StartPlaying overloads, and once every item has played under repeat-all.
        /// </summary>
        private readonly List<string> mediaPlayed;
        private bool isShuffle;

        public event EventHandler<MediaChangedEventArgs> CurrentMediaItemChanged;

        public MediaPlaylistProvider()
        {
            MediaItems = new ObservableCollection<MediaItem>();
            playlistHistory = new List<string>();
            mediaPlayed = new List<string>();
        }

        public static MediaPlaylistProvider Instance => instance.Value;

        public ObservableCollection<MediaItem> MediaItems { get; private set; }

        /// <summary>
        /// Set only when non-empty startup paths arrive; nothing in this class resets it.
        /// </summary>
        public bool IsSetUpStartupParameters { get; private set; }

        public bool IsShuffle
        {
            get => isShuffle;
            // Turning shuffle on, even when it is already on, clears the shuffle history, but
            // mediaPlayed and indexHistory keep their values.
            set
            {
                isShuffle = value;
                if (isShuffle)
                {
                    playlistHistory.Clear();
                }
            }
        }

        public MediaItem CurrentMediaItem => currentMediaItem;

        /// <summary>
        /// Every current-item change passes through here, and needToPlay travels in the event
        /// arguments. Passing the same item again raises the event again, which is how
        /// repeat-single replays a track.
        /// </summary>
        public void SetCurrentMediaItem(MediaItem mediaItem, bool needToPlay = true)
        {
            currentMediaItem = mediaItem;
            OnCurrentMediaItemChanged(needToPlay);
        }

        /// <summary>
        /// Startup paths replace the whole playlist. The method returns to its caller before
        /// loading finishes, and a null or empty list changes nothing.
        /// </summary>
        public async void SetStartupParameters(IList<string> pathes)
        {
            if (pathes != null && pathes.Count > 0)
            {
                IsSetUpStartupParameters = true;
                MediaItems.Clear();
                await GenerateMediaItemsFromPathes(pathes);
            }
        }

        public async Task GenerateMediaItemsFromPath(string path)
        {
            await GenerateMediaItemsFromPathes(new[] { path });
        }

        public async Task GenerateMediaItemsFromPathes(IEnumerable<string> pathes)
        {
            // Cancelling before replacing the source stops the previous load's folder loop, so two
            // loads don't keep appending into the same collection.
            cancellationTokenSource?.Cancel();
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            // Recorded before anything is added, so OnFoldersChecked can recognise the first
            // folder batch of this load.
            loadStartCount = MediaItems.Count;

            var filePathes = new List<string>();
            var directoryPathes = new List<string>();
            foreach (var path in pathes)
            {
                // Paths that are neither an existing file nor an existing directory are dropped
                // without notice.
                if(File.Exists(path)) filePathes.Add(path);
                else if (Directory.Exists(path)) directoryPathes.Add(path);
            }

            if (filePathes.Count > 0 || directoryPathes.Count > 0)
            {
                // Files are appended after the existing items, and playback jumps to the first one
                // that was accepted. StartPlaying() then acts only if nothing is current yet, for
                // example when no file passed the extension filter.
                GenerateMediaItemsFromFileNames(filePathes, false);
                StartPlaying();
                // TakeWhile checks the token before each folder, so a newer load ends this loop
                // between folders; the scan itself also receives the token.
                foreach (var path in directoryPathes.TakeWhile(path => !cancellationToken.IsCancellationRequested))
                {
                    await GenerateMediaItemsFromFolder(path, cancellationToken, false);
                }
            }
        }

        public void SetRepeatMode(PlayerRepeatMode repeatMode)
        {
            // Any repeat-mode change starts a fresh shuffle pass.
            playerRepeatMode = repeatMode;
            mediaPlayed.Clear();
        }

        public void RemoveMediaItem(MediaItem item)
        {
            MediaItems.Remove(item);
        }

        /// <summary>
        /// A disc path replaces the playlist with a single item numbered 1 and starts it at once. A
        /// null or empty path leaves everything unchanged.
        /// </summary>
        public void GenerateMediaItemsFromDisk(string dvdPath)
        {
            if (!string.IsNullOrEmpty(dvdPath))
            {
                MediaItems.Clear();
                var mediaItem = new MediaItem(dvdPath)
                {
                    Number = MediaItems.Count + 1
                };

                MediaItems.Add(mediaItem);
                StartPlaying(0);
            }
        }

        /// <summary>
        /// Acts only when the playlist has items and nothing is current: it picks the first item
        /// and resets both shuffle lists.
        /// </summary>
        public void StartPlaying()
        {
            if (MediaItems.Count > 0 && CurrentMediaItem == null)
            {
                SetCurrentMediaItem(MediaItems.First(), true);
                playlistHistory.Clear();
                mediaPlayed.Clear();
            }
        }

        /// <summary>
        /// Takes a zero-based index and replaces the current item even if one is already playing;
        /// an index at or past Count is ignored. For example, with 3 items, index 3 does nothing.
        /// </summary>
        public void StartPlaying(int mediaItemNumber)
        {
            if (MediaItems.Count > mediaItemNumber)
            {
                SetCurrentMediaItem(MediaItems[mediaItemNumber], true);
                playlistHistory.Clear();
                mediaPlayed.Clear();
            }
        }

        public void ClearCurrentMedia()
        {
            // Raises the change event with a null item, which also skips the recent-files update.
            SetCurrentMediaItem(null, true);
        }

        /// <summary>
        /// In order mode the first item wraps to the last. If the current item is no longer in the
        /// collection, IndexOf gives -1, the previous index is -2, and the last item is chosen.
        /// </summary>
        public void PreviousMedia()
        {
            if (currentMediaItem != null)
            {
                if (IsShuffle)
                {
                    PlayPreviousRandomMedia();
                }
                else
                {
                    var currentItemIndex = MediaItems.IndexOf(currentMediaItem);
                    if (MediaItems.Count > 0)
                    {
                        var previousItemIndex = currentItemIndex - 1;
                        if (previousItemIndex >= 0)
                            SetCurrentMediaItem(MediaItems[previousItemIndex]);
                        else
                            SetCurrentMediaItem(MediaItems.Last());
                    }
                }
            }
        }

        /// <summary>
        /// Steps back through playlistHistory while the cursor has room; otherwise it picks any
        /// item at random, puts its Id at the front of the history, and sets the cursor to 0. For
        /// example, with history [A, B, C] and cursor 2, B plays and the cursor becomes 1. If the
        /// stored Id matches no item, the cursor still moves but the current item stays.
        /// </summary>
        private void PlayPreviousRandomMedia()
        {
            var previousIndex = indexHistory - 1;
            if (previousIndex >= 0 && previousIndex < playlistHistory.Count)
            {
                indexHistory = previousIndex;
                var previousId = playlistHistory[indexHistory];
                if (previousId != null)
                {
                    var previousItem = MediaItems.FirstOrDefault(item => item.Id == previousId);
                    if (previousItem != null)
                    {
                        SetCurrentMediaItem(previousItem);
                    }
                }
            }
            else
            {
                var random = new Random();
                var currentItemIndex = random.Next(MediaItems.Count);
                SetCurrentMediaItem(MediaItems[currentItemIndex]);
                playlistHistory.Insert(0, CurrentMediaItem.Id);
                indexHistory = 0;
            }
        }

        /// <summary>
        /// True applies the repeat mode; false is plain next, which always wraps around.
        /// </summary>
        public void NextMedia(bool withRepeatMode)
        {
            if (withRepeatMode)
                NextMediaWithRepeatMode();
            else NextMedia();
        }

        /// <summary>
        /// Manual next never stops: shuffle behaves as if repeat-all were on, and order mode wraps
        /// from the last item to the first. With nothing current, it starts from the first item.
        /// </summary>
        private void NextMedia()
        {
            if (currentMediaItem != null)
            {
                if (IsShuffle)
                {
                    PlayNextRandomMedia(true);
                }
                else
                {
                    var currentItemIndex = MediaItems.IndexOf(currentMediaItem);
                    if (MediaItems.Count > 0)
                    {
                        var nextItemIndex = currentItemIndex + 1;
                        var nextMediaItem = nextItemIndex < MediaItems.Count ? MediaItems[nextItemIndex] : MediaItems.First();
                        SetCurrentMediaItem(nextMediaItem);
                    }
                }
            }
            else
            {
                StartPlaying();
            }
        }

        /// <summary>
        /// Advances according to the repeat mode. Single replays the current item, All wraps to the
        /// first item after the last, and None clears the current item after the last. In shuffle,
        /// only All lets the played set start over.
        /// </summary>
        private void NextMediaWithRepeatMode()
        {
            if (currentMediaItem != null)
            {
                if (playerRepeatMode == PlayerRepeatMode.Single)
                {
                    SetCurrentMediaItem(currentMediaItem);
                }
                else
                {
                    if (IsShuffle)
                    {
                        PlayNextRandomMedia(playerRepeatMode == PlayerRepeatMode.All);
                    }
                    else
                    {
                        var currentItemIndex = MediaItems.IndexOf(currentMediaItem);
                        if (MediaItems.Count > 0)
                        {
                            var nextItemIndex = currentItemIndex + 1;
                            if (nextItemIndex < MediaItems.Count)
                            {
                                SetCurrentMediaItem(MediaItems[nextItemIndex]);
                            }
                            else if (playerRepeatMode == PlayerRepeatMode.All)
                            {
                                SetCurrentMediaItem(MediaItems.First());
                            }
                            else if (playerRepeatMode == PlayerRepeatMode.None)
                            {
                                SetCurrentMediaItem(null);
                            }
                        }
                    }
                }
            }
            else
            {
                StartPlaying();
            }
        }

        /// <summary>
        /// Existing items are kept unless needClearing is set. Numbers are 1-based positions (Count
        /// + 1). Names that FileInfo rejects, or whose extension is in neither list (compared
        /// ignoring case), are skipped.
        /// </summary>
        private void GenerateMediaItemsFromFileNames(IEnumerable<string> fileNames, bool needClearing = true)
        {
            if (fileNames != null && fileNames.Any())
            {
                if (needClearing)
                {
                    MediaItems.Clear();
                }

                int preLength = MediaItems.Count;
                foreach (var fileName in fileNames)
                {
                    FileInfo myFile = null;
                    try
                    {
                        myFile = new FileInfo(fileName);
                    }
                    catch (Exception) { }

                    if (myFile != null && (MediaTypesResources.AudioFormats.Contains(myFile.Extension, StringComparison.InvariantCultureIgnoreCase)
                                           || MediaTypesResources.VideoFormats.Contains(myFile.Extension, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        var mediaItem = new MediaItem(myFile)
                        {
                            Number = MediaItems.Count + 1
                        };
                        MediaItems.Add(mediaItem);
                    }
                }
                // Starts the first appended file. For example, with 2 items already present and 3
                // files accepted, preLength is 2, so index 2 plays. If none were accepted, Count
                // is still 2 and nothing changes.
                StartPlaying(preLength);
            }
        }

        private async Task GenerateMediaItemsFromFolder(string folderName, CancellationToken cancellationToken, bool needClearing = true)
        {
            if (!string.IsNullOrEmpty(folderName))
            {
                DirectoryInfo myFolder = null;
                try
                {
                    myFolder = new DirectoryInfo(folderName);
                }
                catch (Exception) { }

                if (myFolder != null)
                {
                    if (needClearing)
                    {
                        MediaItems.Clear();
                    }

                    // Matching files are reported in batches through OnFoldersChecked, which does
                    // the appending.
                    await myFolder.GetFilesByExtensions(SupportedMediaTypes.AudioFormats + SupportedMediaTypes.VideoFormats, OnFoldersChecked, cancellationToken);
                    StartPlaying();
                }
            }
        }

        /// <summary>
        /// Called with each batch of found files. The items are added through the application
        /// dispatcher at Background priority, so the collection is changed on the UI thread.
        /// </summary>
        private void OnFoldersChecked(List<FileInfo> fileInfos, string folderPath)
        {
            if (fileInfos?.Count > 0)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    var preLength = MediaItems.Count;
                    foreach (var fileInfo in fileInfos)
                    {
                        var mediaItem = new MediaItem(fileInfo)
                        {
                            Number = MediaItems.Count + 1
                        };
                        MediaItems.Add(mediaItem);
                    }
                    // Only the batch that begins exactly where this load started triggers
                    // playback. For example, with 4 items before the load, the first batch of 10
                    // has preLength 4, equal to loadStartCount, and index 4 plays; the next batch
                    // has preLength 14 and is only appended.
                    if (preLength == loadStartCount)
                    {
                        StartPlaying(preLength);
                    }

                }));
            }
        }

        /// <summary>
        /// itemsToPlay is a lazy query, so it is evaluated again after mediaPlayed is cleared and
        /// on each later use. If the history has a later entry, shuffle steps forward to it;
        /// otherwise it picks a random unplayed item, adds it to both lists, and moves the cursor
        /// to the end. For example, with items A, B, C where A and B have played, queueCount is 1
        /// and C is picked. With nothing left and repeat-all off, the current item is cleared.
        /// </summary>
        private void PlayNextRandomMedia(bool isRepeatModeAll)
        {
            var itemsToPlay = MediaItems.Where(m => !mediaPlayed.Contains(m.Id));
            if (!itemsToPlay.Any() & isRepeatModeAll)
            {
                mediaPlayed.Clear();
                itemsToPlay = MediaItems.Where(m => !mediaPlayed.Contains(m.Id));
            }

            var queueCount = itemsToPlay.Count();
            if (queueCount > 0)
            {
                var nextIndex = indexHistory + 1;
                if (nextIndex > 0 && nextIndex < playlistHistory.Count)
                {
                    indexHistory = nextIndex;
                    var nextId = playlistHistory[indexHistory];
                    if (nextId != null)
                    {
                        var nextItem = MediaItems.FirstOrDefault(item => item.Id == nextId);
                        if (nextItem != null)
                        {
                            SetCurrentMediaItem(nextItem);
                        }
                    }
                }
                else
                {
                    var random = new Random();
                    var currentItemIndex = random.Next(queueCount);
                    var mediaItem = itemsToPlay.ElementAt(currentItemIndex);
                    SetCurrentMediaItem(mediaItem);
                    playlistHistory.Add(CurrentMediaItem.Id);
                    mediaPlayed.Add(CurrentMediaItem.Id);
                    indexHistory = playlistHistory.Count - 1;
                }
            }
            else
            {
                SetCurrentMediaItem(null);
            }
        }

        /// <summary>
        /// Only non-null items reach the recent-files list, but the event is raised even when the
        /// item is null.
        /// </summary>
        private void OnCurrentMediaItemChanged(bool needToPlay)
        {
            if (CurrentMediaItem != null)
            {
                RecentFilesService.Instance.UpdateRecentFiles(CurrentMediaItem);
            }

            CurrentMediaItemChanged?.Invoke(this, new MediaChangedEventArgs(currentMediaItem, needToPlay));
        }
    }
}
