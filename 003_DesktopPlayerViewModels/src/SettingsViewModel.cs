/*
 * Builds the player's settings menus for a view to bind: interface languages, subtitles and audio
 * tracks, plus a flag that opens the equalizer. The constructor creates empty menu collections and
 * commands, listens for current-media changes, and then calls Initialize, which fills the language
 * menu and subscribes to subtitle and audio track change events. Those events rebuild their menus
 * on the WPF dispatcher and re-select the entry whose ID matches the provider's current selection.
 * Each menu item carries its choose command and its Subtitle, AudioTrack or CultureInfo as
 * Parameter, and executing the command writes that Parameter back into the matching provider.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Core.Extensions;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Interfaces;
using DesktopPlayer.Models.Menu;
using DesktopPlayer.Models.Player;
using DesktopPlayer.Resources.CommonResources;
using Prism.Commands;

namespace DesktopPlayer.ViewModels
{
    /// <summary>
    /// The base ViewModel extends Prism BindableBase, so the setters that use SetProperty raise
    /// PropertyChanged only when the stored value actually changes.
    /// </summary>
    public class SettingsViewModel : ViewModel
    {
        private bool isCurrentMediaExist;

        private bool isEqualizerOpen;

        private CustomMenuItem selectedLanguage;

        private CustomMenuItem selectedSubtitle;

        private CustomMenuItem selectedAudioTrack;

        private ObservableCollection<CustomMenuItem> languages;

        private ObservableCollection<CustomMenuItem> availableAudioTracks;

        private ObservableCollection<CustomMenuItem> availableSubtitles;

        /// <summary>
        /// This is the injected source of audio track lists and of the current track, and it is
        /// also where a chosen track is written back.
        /// </summary>
        private readonly IAudioTrackProvider audioTrackProvider;

        public SettingsViewModel(IAudioTrackProvider audioTrackProvider)
        {
            this.audioTrackProvider = audioTrackProvider;

            // The collections must exist before Initialize runs, because InitializeLanguages adds
            // to Languages and IsSubtitleExist reads the subtitle count. They are mutated in place
            // afterwards, so bindings follow CollectionChanged and not property replacement.
            this.languages = new ObservableCollection<CustomMenuItem>();
            this.availableAudioTracks = new ObservableCollection<CustomMenuItem>();
            this.availableSubtitles = new ObservableCollection<CustomMenuItem>();

            // Commands are created before any menu item is built, because each item stores a
            // command reference; building the items first would leave them holding null.
            this.ShowEqualizerCommand = new DelegateCommand(this.ShowEqualizerExecute);
            this.ChooseAudioTrackCommand = new DelegateCommand<CustomMenuItem>(this.ChooseAudioTrackExecute);
            this.ChooseLanguageCommand = new DelegateCommand<CustomMenuItem>(this.ChooseLanguageExecute);
            this.ChooseSubtitleCommand = new DelegateCommand<CustomMenuItem>(this.ChooseSubtitleExecute);
            this.AddCustomSubtitleCommand = new DelegateCommand(this.AddCustomSubtitleExecute);

            // The singleton's event keeps a reference to this instance for as long as the handler
            // stays attached.
            MediaPlaylistProvider.Instance.CurrentMediaItemChanged += this.OnCurrentMediaItemChanged;

            // Initialize comes last, after the collections and commands it depends on have been
            // created.
            this.Initialize();
        }

        /// <summary>
        /// Gets command for showing Equalizer dialog.
        /// </summary>
        public DelegateCommand ShowEqualizerCommand { get; private set; }

        /// <summary>
        /// Gets command for choosing of the language from the list.
        /// </summary>
        public DelegateCommand<CustomMenuItem> ChooseLanguageCommand { get; private set; }

        /// <summary>
        /// Gets command for choosing of the audio track from the list.
        /// </summary>
        public DelegateCommand<CustomMenuItem> ChooseAudioTrackCommand { get; private set; }

        /// <summary>
        /// Gets command for choosing of the subtitle from the list.
        /// </summary>
        public DelegateCommand<CustomMenuItem> ChooseSubtitleCommand { get; private set; }

        /// <summary>
        /// Gets command for adding custom subtitle to current media.
        /// </summary>
        public DelegateCommand AddCustomSubtitleCommand { get; private set; }

        /// <summary>
        /// Gets value indicating whether player has current media from playlist.
        /// </summary>
        public bool IsCurrentMediaExist
        {
            get
            {
                return this.isCurrentMediaExist;
            }

            // Unlike the other setters, this one raises PropertyChanged on every assignment, even
            // when the value is unchanged.
            set
            {
                this.isCurrentMediaExist = value;
                this.OnPropertyChanged("IsCurrentMediaExist");
            }
        }

        /// <summary>
        /// Gets or sets whether the Equalizer dialog is open.
        /// </summary>
        public bool IsEqualizerOpen
        {
            get
            {
                return this.isEqualizerOpen;
            }

            set
            {
                this.SetProperty(ref this.isEqualizerOpen, value);
            }
        }

        /// <summary>
        /// Gets or sets selected subtitle 
        /// </summary>
        public CustomMenuItem SelectedSubtitle
        {
            get
            {
                return this.selectedSubtitle;
            }

            set
            {
                this.SetProperty(ref this.selectedSubtitle, value);
            }
        }

        /// <summary>
        /// Gets or sets selected audio track 
        /// </summary>
        public CustomMenuItem SelectedAudioTrack
        {
            get
            {
                return this.selectedAudioTrack;
            }

            set
            {
                this.SetProperty(ref this.selectedAudioTrack, value);
            }
        }

        /// <summary>
        /// Gets or sets selected language
        /// </summary>
        public CustomMenuItem SelectedLanguage
        {
            get
            {
                return this.selectedLanguage;
            }

            set
            {
                this.SetProperty(ref this.selectedLanguage, value);
            }
        }

        /// <summary>
        /// Gets or sets language collection
        /// </summary>
        public ObservableCollection<CustomMenuItem> Languages
        {
            get
            {
                return this.languages;
            }

            // The setter is private and unused here; the constructor assigns the field directly.
            private set
            {
                this.SetProperty(ref this.languages, value);
            }
        }

        /// <summary>
        /// Gets or sets audio tracks collection
        /// </summary>
        public ObservableCollection<CustomMenuItem> AvailableAudioTracks
        {
            get
            {
                return this.availableAudioTracks;
            }

            private set
            {
                this.SetProperty(ref this.availableAudioTracks, value);
            }
        }

        /// <summary>
        /// Gets or sets subtitles collection
        /// </summary>
        public ObservableCollection<CustomMenuItem> AvailableSubtitles
        {
            get
            {
                return this.availableSubtitles;
            }

            private set
            {
                this.SetProperty(ref this.availableSubtitles, value);
            }
        }

        /// <summary>
        /// Gets value indicating whether subtitle exist for the current media
        /// </summary>
        public bool IsSubtitleExist => this.availableSubtitles.Count > 0;

        /// <summary>
        /// This class only ever sets the flag to true, and SetProperty stays silent if it is
        /// already true.
        /// </summary>
        private void ShowEqualizerExecute()
        {
            this.IsEqualizerOpen = true;
        }

        private void ChooseSubtitleExecute(CustomMenuItem subItem)
        {
            // Comparison is by reference, so choosing the already selected item leaves the
            // provider untouched.
            if (this.SelectedSubtitle != subItem)
            {
                // The provider is updated before the local selection. Parameter must be a
                // Subtitle, otherwise the cast throws InvalidCastException.
                SubtitlesProvider.Instance.SelectedSubtitle = (Subtitle)subItem.Parameter;
                this.SelectedSubtitle = subItem;
            }
        }

        /// <summary>
        /// There is no same-item check, so choosing the current language again still reassigns
        /// CultureProvider.SelectedCulture.
        /// </summary>
        private void ChooseLanguageExecute(CustomMenuItem languageItem)
        {
            this.SelectedLanguage = languageItem;
            CultureProvider.SelectedCulture = (System.Globalization.CultureInfo)languageItem.Parameter;
        }

        private void ChooseAudioTrackExecute(CustomMenuItem audioItem)
        {
            if (this.SelectedAudioTrack != audioItem)
            {
                // This follows the same pattern as subtitles: the provider is updated only for a
                // different item, and the cast requires an AudioTrack Parameter.
                this.audioTrackProvider.SelectedAudioTrack = (AudioTrack)audioItem.Parameter;
                this.SelectedAudioTrack = audioItem;
            }
        }

        /// <summary>
        /// The picked subtitle is passed on without a check. The subtitle menu changes only through
        /// OnSubtitlesChanged, not here.
        /// </summary>
        private void AddCustomSubtitleExecute()
        {
            Subtitle customSubtitle = DialogProvider.PickSubs();
            SubtitlesProvider.Instance.AddSubtitleForMedia(customSubtitle);
        }

        /// <summary>
        /// Nothing here reads the providers' existing subtitle or audio lists; those menus fill
        /// only when a change event fires after subscribing.
        /// </summary>
        private void Initialize()
        {
            this.InitializeLanguages();
            this.InitializeSubtitles();
            this.audioTrackProvider.AudioTracksChanged += this.AudioTracksOnCollectionChanged;
        }

        private void InitializeLanguages()
        {
            foreach (var culture in CultureProvider.SupportedLanguages)
            {
                // Each supported culture becomes a Language item whose header is its native name
                // passed through FirstLetterToUpper.
                var item = new CustomMenuItem
                {
                    Type = MenuItemType.Language,
                    Header = culture.NativeName.FirstLetterToUpper(),
                    Command = this.ChooseLanguageCommand,
                    Parameter = culture
                };

                this.Languages.Add(item);
            }

            // The field is set directly, so no PropertyChanged is raised. If no supported culture
            // equals the selected one, the selection stays null.
            this.selectedLanguage = this.Languages.FirstOrDefault(c => c.Parameter.Equals(CultureProvider.SelectedCulture));
        }

        /// <summary>
        /// Each call adds another subscription, and each extra subscription would make every event
        /// append its items once more.
        /// </summary>
        public void InitializeSubtitles()
        {
            SubtitlesProvider.Instance.SubtitlesChanged +=this. OnSubtitlesChanged;
        }

        private void OnSubtitlesChanged(object sender, SubtitlesChangedEventArgs e)
        {
            var subtitles = e.Subtitles;
            // A null list leaves the menu as it is and raises no IsSubtitleExist notification.
            if (subtitles != null)
            {
                // The event may arrive off the UI thread, and a WPF-bound ObservableCollection has
                // to be changed on the dispatcher thread. Background priority queues the rebuild
                // behind input and rendering work.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (subtitles.Count > 0)
                    {
                        // With exactly one entry in the list, a header item of type Separator is
                        // inserted at index 0 ahead of the new subtitle items. With zero entries
                        // or more than one, no header is added.
                        if (this.availableSubtitles.Count == 1)
                        {
                            var subTitleMenuItem = new CustomMenuItem
                            {
                                Type = MenuItemType.Separator,
                            };

                            this.availableSubtitles.Insert(0, subTitleMenuItem);
                        }

                        // Existing entries are not cleared, so new items are appended after them.
                        // For example, one existing item plus two subtitles gives a separator at
                        // 0, the old item at 1 and the new items at 2 and 3.
                        foreach (Subtitle subtitle in subtitles)
                        {
                            // Null entries in the list are skipped without producing a menu item.
                            if (subtitle != null)
                            {
                                var subTitleItem = new CustomMenuItem
                                {
                                    Type = MenuItemType.Sub,
                                    Command = ChooseSubtitleCommand,
                                    Parameter = subtitle
                                };

                                // A subtitle with ID -1 is listed under the localized Off header
                                // instead of its own name, yet it is still a selectable Sub item.
                                if (subtitle.ID != -1)
                                {
                                    subTitleItem.Header = subtitle.Name;
                                    this.availableSubtitles.Add(subTitleItem);
                                }
                                else
                                {
                                    subTitleItem.Header = CommonResources.Off;

                                    this.availableSubtitles.Add(subTitleItem);
                                }
                            }
                        }

                        // The type check runs first through &&, so separators and other non-Sub
                        // items are never cast to Subtitle. If entries from earlier events share
                        // an ID, FirstOrDefault picks the earliest one.
                        this.SelectedSubtitle = this.availableSubtitles.FirstOrDefault(c =>
                           (c.Type == MenuItemType.Sub) && 
                           ((Subtitle)c.Parameter).ID == SubtitlesProvider.Instance.SelectedSubtitle.ID);
                    }
                    else
                    {
                        // An empty subtitle set removes every entry except CommonItem items. ToList
                        // copies the matches first, so the collection is not changed while it is
                        // being enumerated.
                        this.availableSubtitles.Where(

                            cmi => cmi.Type != MenuItemType.CommonItem)
                            .ToList().ForEach(i =>
                           {
                               this.availableSubtitles.Remove(i);
                           });
                    }

                    // IsSubtitleExist is computed from Count with no backing field, so it is
                    // raised by hand after every rebuild. Its count includes separators and
                    // CommonItem entries.
                    this.OnPropertyChanged(() => this.IsSubtitleExist);
                }));
            }
        }

        /// <summary>
        /// Unlike the subtitle menu, the audio menu is fully replaced on each event.
        /// </summary>
        private void AudioTracksOnCollectionChanged(object sender, AudioTracksChangedEventArgs eventArgs)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.availableAudioTracks.Clear();
                // The selection is cleared before repopulating, so a removed item never remains
                // selected against the new list.
                this.SelectedAudioTrack = null;

                foreach (var item in eventArgs.AudioTracks)
                {
                    var newItem = new CustomMenuItem
                    {
                        Type = MenuItemType.Audio,
                        Header = item.Name,
                        Command = this.ChooseAudioTrackCommand,
                        Parameter = item
                    };

                    this.availableAudioTracks.Add(newItem);
                }

                // Every item was just added as Audio, so the type check always holds here. If no
                // Id matches the provider's current track, the selection stays null.
                this.SelectedAudioTrack = this.availableAudioTracks.FirstOrDefault(
                    c => c.Type == MenuItemType.Audio && 
                    ((AudioTrack)c.Parameter).Id == this.audioTrackProvider.SelectedAudioTrack.Id 
                );
            }));
        }

        /// <summary>
        /// This handler is not marshalled to the dispatcher; it runs on whatever thread raises the
        /// singleton's event.
        /// </summary>
        private void OnCurrentMediaItemChanged(object sender, MediaChangedEventArgs mediaChangedEventArgs)
        {
            // A null media item marks the player as having no current media, which sets
            // IsCurrentMediaExist to false.
            this.IsCurrentMediaExist = mediaChangedEventArgs.MediaItem != null;
        }
    }
}
