/*
 * Builds the main window's state around one VlcControlWrapper. Commands turn user actions into
 * calls on the player, the playlist and the recent-files service, and property setters push
 * volume, position and mute to the player. Results come back through events: a new current media
 * item is stopped, played or only loaded on the player; the player's media data refills the
 * subtitle and audio track providers; and its position and time reports update Position, Time and
 * Duration. The playlist, subtitle and recent-files providers are shared instances reached through
 * Instance, while the audio track provider belongs to this view model and is handed to
 * SettingsViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Core.Extensions;
using DesktopPlayer.Core.Wrappers;
using DesktopPlayer.Models;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;
using Prism.Commands;

namespace DesktopPlayer.ViewModels
{
    /// <summary>
    /// MainWindow view model class. It owns the player and joins it to the playlist, the recent
    /// files and the subtitle and audio track providers.
    /// </summary>
    public class MainViewModel : ViewModel
    {
        /// <summary>
        /// Owned here and passed to SettingsViewModel, so both work on the same track list and
        /// selection; its SelectedAudioTrackChanged event is what moves a choice to the player.
        /// </summary>
        private readonly AudioTrackProvider audioTrackProvider = new AudioTrackProvider();
        private List<RecentFile> recentFiles;
        /// <summary>
        /// This starting value reaches the player only when the Volume setter changes it, since the
        /// constructor never calls SetVolume.
        /// </summary>
        private int volume = Constants.DefaultVolumeValue;
        private double position;
        private string time;
        private string duration;
        private bool isMute;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel"/> class.
        /// </summary>
        public MainViewModel()
        {
            Player = new VlcControlWrapper();
            SettingsViewModel = new SettingsViewModel(audioTrackProvider);
            CurrentPlaylistViewModel = new CurrentPlaylistViewModel();
            DetailsViewModel = new DetailsViewModel();
            // One view model per band the player exposes; each reads and writes its gain straight
            // through the player, so no gain is cached here.
            EqualizerBands = Player.EqualizerBands.Select(band => new EqualizerBandViewModel(Player, band)).ToList();

            OpenFilesCommand = new DelegateCommand(OpenFilesExecute);
            OpenFolderCommand = new DelegateCommand(OpenFolderExecute);
            OpenDiskCommand = new DelegateCommand(OpenDiskExecute);
            OpenRecentFileCommand = new DelegateCommand<RecentFile>(OpenRecentFileExecute);
            ClearRecentCommand = new DelegateCommand(RecentFilesService.Instance.ClearFiles);
            PlayPauseCommand = new DelegateCommand(Player.PlayPause);
            StopCommand = new DelegateCommand(Player.Stop);
            // The command passes false, while the media-ended handler further down passes true.
            NextCommand = new DelegateCommand(() => MediaPlaylistProvider.Instance.NextMedia(false));
            PreviousCommand = new DelegateCommand(MediaPlaylistProvider.Instance.PreviousMedia);
            // Toggling through the property, not the field, lets the IsMute setter reach the
            // player and raise the change.
            MuteCommand = new DelegateCommand(() => IsMute = !IsMute);
            ShuffleCommand = new DelegateCommand(() => IsShuffle = !IsShuffle);
            RepeatModeCommand = new DelegateCommand<PlayerRepeatMode>(MediaPlaylistProvider.Instance.SetRepeatMode);

            // Read once here; from then on each RecentFilesChanged replaces the whole list through
            // the private setter, which raises the RecentFiles change.
            recentFiles = RecentFilesService.Instance.GetRecentFiles().ToList();
            RecentFilesService.Instance.RecentFilesChanged += (sender, e) => RecentFiles = e.Recent.ToList();

            MediaPlaylistProvider.Instance.CurrentMediaItemChanged += OnCurrentMediaItemChanged;
            // Whenever either provider raises its change event, the selection it currently holds
            // is passed to the player.
            SubtitlesProvider.Instance.CurrentSubtitleChanged += (sender, e) => Player.ChangeSubtitles(SubtitlesProvider.Instance.SelectedSubtitle);
            audioTrackProvider.SelectedAudioTrackChanged += (sender, e) => Player.ChangeAudioTrack(audioTrackProvider.SelectedAudioTrack);

            // VLC raises its events on its own thread, so the playlist and the providers are
            // touched on the dispatcher.
            Player.OnMediaEnded += (sender, e) => OnDispatcher(() => MediaPlaylistProvider.Instance.NextMedia(true));
            Player.MediaDataChanged += (sender, e) => OnDispatcher(() => OnMediaDataChanged(e));
            // Unlike the two handlers above, these run on whatever thread the player raises them
            // on; they only set fields and raise PropertyChanged.
            Player.OnPositionChanged += OnPlayerPositionChanged;
            Player.OnTimeChanged += OnPlayerTimeChanged;
        }

        public VlcControlWrapper Player { get; private set; }

        public SettingsViewModel SettingsViewModel { get; private set; }

        public CurrentPlaylistViewModel CurrentPlaylistViewModel { get; private set; }

        public DetailsViewModel DetailsViewModel { get; private set; }

        public List<EqualizerBandViewModel> EqualizerBands { get; private set; }

        public DelegateCommand OpenFilesCommand { get; private set; }

        public DelegateCommand OpenFolderCommand { get; private set; }

        public DelegateCommand OpenDiskCommand { get; private set; }

        public DelegateCommand<RecentFile> OpenRecentFileCommand { get; private set; }

        public DelegateCommand ClearRecentCommand { get; private set; }

        public DelegateCommand PlayPauseCommand { get; private set; }

        public DelegateCommand StopCommand { get; private set; }

        public DelegateCommand NextCommand { get; private set; }

        public DelegateCommand PreviousCommand { get; private set; }

        public DelegateCommand MuteCommand { get; private set; }

        public DelegateCommand ShuffleCommand { get; private set; }

        public DelegateCommand<PlayerRepeatMode> RepeatModeCommand { get; private set; }

        /// <summary>
        /// Gives null when there is no entry assembly, because ?. cuts off the rest of the chain.
        /// </summary>
        public string Version => Assembly.GetEntryAssembly()?.GetName().Version.ToString();

        public List<RecentFile> RecentFiles
        {
            get { return recentFiles; }
            private set { SetProperty(ref recentFiles, value); }
        }

        /// <summary>
        /// Gets or sets the volume, kept within the player's limits.
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set
            {
                // The value is clamped before it is compared. For example, a value above
                // MaxVolumeValue is stored as MaxVolumeValue. When the clamped value equals the
                // stored one, SetProperty returns false and the player is not called again.
                if (SetProperty(ref volume, Math.Max(Constants.MinVolumeValue, Math.Min(Constants.MaxVolumeValue, value))))
                {
                    Player.SetVolume(volume);
                }
            }
        }

        /// <summary>
        /// Gets or sets the position as a fraction of the media length; setting it seeks.
        /// </summary>
        public double Position
        {
            get { return position; }
            set
            {
                // The player seeks only when the value differs from the stored one.
                if (SetProperty(ref position, value))
                {
                    Player.SetPosition(value);
                }
            }
        }

        public string Time
        {
            get { return time; }
            private set { SetProperty(ref time, value); }
        }

        public string Duration
        {
            get { return duration; }
            private set { SetProperty(ref duration, value); }
        }

        public bool IsMute
        {
            get { return isMute; }
            set
            {
                if (SetProperty(ref isMute, value))
                {
                    Player.SetMute(value);
                }
            }
        }

        public bool IsShuffle
        {
            // No backing field: the playlist holds the flag, and the change is raised even when
            // the value is the same.
            get { return MediaPlaylistProvider.Instance.IsShuffle; }
            set
            {
                MediaPlaylistProvider.Instance.IsShuffle = value;
                OnPropertyChanged(nameof(IsShuffle));
            }
        }

        private async void OpenFilesExecute()
        {
            // Nothing happens when the dialog returns no files. Recent files are recorded only
            // after the playlist has been built from them.
            var files = DialogProvider.PickFiles();
            if (files.Count > 0)
            {
                await MediaPlaylistProvider.Instance.GenerateMediaItemsFromPathes(files);
                RecentFilesService.Instance.AddToRecentFiles(files);
            }
        }

        private async void OpenFolderExecute()
        {
            var folder = DialogProvider.PickFolder();
            if (!string.IsNullOrEmpty(folder))
            {
                await MediaPlaylistProvider.Instance.GenerateMediaItemsFromPath(folder);
                RecentFilesService.Instance.AddToRecentFiles(new RecentFile { Path = folder, Type = FileType.Folder });
            }
        }

        private void OpenDiskExecute()
        {
            var disk = DialogProvider.PickDisk();
            if (!string.IsNullOrEmpty(disk))
            {
                MediaPlaylistProvider.Instance.GenerateMediaItemsFromDisk(disk);
                RecentFilesService.Instance.AddToRecentFiles(new RecentFile { Path = disk, Type = FileType.Disk });
            }
        }

        /// <summary>
        /// Opening a recent entry does not add it to the recent files again.
        /// </summary>
        private async void OpenRecentFileExecute(RecentFile recentFile)
        {
            // The playlist tells a file from a folder by the path itself.
            if (recentFile.Type == FileType.Disk)
            {
                MediaPlaylistProvider.Instance.GenerateMediaItemsFromDisk(recentFile.Path);
            }
            else
            {
                await MediaPlaylistProvider.Instance.GenerateMediaItemsFromPath(recentFile.Path);
            }
        }

        /// <summary>
        /// The previous media's subtitles and audio tracks are cleared first. Then a null item
        /// stops the player, NeedToPlay starts playback, and otherwise the media is only loaded.
        /// </summary>
        private void OnCurrentMediaItemChanged(object sender, MediaChangedEventArgs e)
        {
            SubtitlesProvider.Instance.ClearMediaSubtitles();
            audioTrackProvider.ClearAudioTracks();

            if (e.MediaItem == null)
            {
                Player.Stop();
            }
            else if (e.NeedToPlay)
            {
                Player.PlayMedia(e.MediaItem);
            }
            else
            {
                Player.SetMedia(e.MediaItem);
            }
        }

        /// <summary>
        /// The providers' contents are replaced rather than merged: each one is cleared, given its
        /// selection, and then filled with the new media's lists.
        /// </summary>
        private void OnMediaDataChanged(MediaDataChangedEventArgs e)
        {
            // The selected entries are set before their lists, since SettingsViewModel reads them
            // when the lists arrive.
            SubtitlesProvider.Instance.ClearMediaSubtitles();
            SubtitlesProvider.Instance.SelectedSubtitle = e.SelectedSubtitle;
            SubtitlesProvider.Instance.AddSubtitles(e.MediaSubtitles);

            audioTrackProvider.ClearAudioTracks();
            audioTrackProvider.SelectedAudioTrack = e.SelectedAudioTrack;
            audioTrackProvider.AddAudioTracks(e.MediaAudioTracks);
        }

        private void OnPlayerPositionChanged(object sender, PositionChangedEventArgs e)
        {
            // The field is written directly, so a position reported by the player does not seek.
            position = e.NewPosition;
            // Raised by hand because the setter, which would seek, is bypassed.
            OnPropertyChanged(nameof(Position));
        }

        private void OnPlayerTimeChanged(object sender, TimeChangedEventArgs e)
        {
            // The player's time is in milliseconds; for example, 83000 becomes a TimeSpan of 1
            // minute 23 seconds before ToTimeString formats it.
            Time = TimeSpan.FromMilliseconds(e.NewTime).ToTimeString();
            // The duration is read again from the player on every time report, not once per media.
            Duration = TimeSpan.FromMilliseconds(Player.GetDuration()).ToTimeString();
        }

        private static void OnDispatcher(Action action)
        {
            // BeginInvoke queues the action and returns at once, so the player's thread never
            // waits on the UI. Background priority runs the action after input and rendering work
            // that is already queued.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }
    }
}
