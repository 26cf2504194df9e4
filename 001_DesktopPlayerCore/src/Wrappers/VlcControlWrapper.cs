/*
 * Adapts a Vlc.DotNet WPF video control to the player's own models. It exposes playback, seeking,
 * volume, subtitle, audio-track and equalizer commands, and it turns the underlying player's
 * events into its own events. Nothing works until OnElementAdded has received a control, because
 * every command goes through Player, which reads that control. When VLC switches media, the new
 * media becomes lastMediaItem. Its state and parse events then feed CurrentMediaStateChanged, with
 * repeated states dropped, and MediaDataChanged. File, DVD and Stop requests are started on
 * thread-pool tasks and return before VLC acts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using DesktopPlayer.Core.ElementWrappers;
using DesktopPlayer.Models.EventArgs;
using DesktopPlayer.Models.Player;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Reflection;

using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops.Signatures;
using Vlc.DotNet.Forms;
using Vlc.DotNet.Wpf;
using SubTitle = DesktopPlayer.Models.Player.Subtitle;
using MediaState = DesktopPlayer.Models.Player.MediaState;

namespace DesktopPlayer.Core.Wrappers
{
    public class VlcControlWrapper : ElementWrapper<Vlc.DotNet.Wpf.VlcControl>
    {
        /// <summary>
        /// The WinForms player hosted inside the WPF control. Reading it before an element is added
        /// throws NullReferenceException, because vlcControl is still null.
        /// </summary>
        public Vlc.DotNet.Forms.VlcControl Player
        {
            get { return vlcControl.MediaPlayer; }
        }

        private Vlc.DotNet.Wpf.VlcControl vlcControl;

        /// <summary>
        /// One equalizer is kept for the wrapper's lifetime, so gains set on different bands
        /// accumulate and are resent together.
        /// </summary>
        private readonly AudioEqualizer equalizer = new AudioEqualizer();
        /// <summary>
        /// The media VLC is currently using. This class subscribes to it and disposes it when VLC
        /// switches to other media.
        /// </summary>
        private VlcMedia lastMediaItem;
        /// <summary>
        /// The last state raised, used to drop repeats. It starts at the enum's default value, so a
        /// first state equal to that default is not raised.
        /// </summary>
        private MediaStates currentMediaState;

        public event EventHandler OnMediaEnded;
        public event EventHandler ErrorOccured;
        public event EventHandler Paused;
        public event EventHandler Playing;
        public event EventHandler Stopped;
        public event EventHandler ControlLoaded;
        public event EventHandler<CurrenMediaStateChangedEventArgs> CurrentMediaStateChanged;
        public event EventHandler<PositionChangedEventArgs> OnPositionChanged;
        public event EventHandler<TimeChangedEventArgs> OnTimeChanged;
        public event EventHandler<MediaDataChangedEventArgs> MediaDataChanged;

        /// <summary>
        /// A null element is ignored. Handlers are attached before EndInit so that the
        /// library-directory request raised while the player initialises reaches
        /// OnVlcControlNeedsLibDirectory.
        /// </summary>
        protected override void OnElementAdded(Vlc.DotNet.Wpf.VlcControl element)
        {
            if (element != null)
            {
                vlcControl = element;
                vlcControl.Loaded += VlcControlLoaded;

                Player.VlcLibDirectoryNeeded += OnVlcControlNeedsLibDirectory;
                Player.PositionChanged += PlayerOnPositionChanged;
                Player.TimeChanged += PlayerOnTimeChanged;
                Player.EndReached += PlayerOnEndReached;
                Player.EncounteredError += PlayerOnEncounteredError;
                Player.Paused += PlayerOnPaused;
                Player.Playing += PlayerOnPlaying;
                Player.Stopped += PlayerOnStopped;
                Player.MediaChanged += PlayerOnMediaChanged;

                Player.EndInit();
            }
        }

        /// <summary>
        /// Unsubscribes from the stored control rather than from the element argument, then
        /// disposes it.
        /// </summary>
        protected override void OnElementRemoved(Vlc.DotNet.Wpf.VlcControl element)
        {
            if (vlcControl != null)
            {
                Player.VlcLibDirectoryNeeded -= OnVlcControlNeedsLibDirectory;
                Player.PositionChanged -= PlayerOnPositionChanged;
                Player.TimeChanged -= PlayerOnTimeChanged;
                Player.EndReached -= PlayerOnEndReached;
                Player.EncounteredError -= PlayerOnEncounteredError;
                Player.Paused -= PlayerOnPaused;
                Player.Playing -= PlayerOnPlaying;
                Player.Stopped -= PlayerOnStopped;
                Player.MediaChanged -= PlayerOnMediaChanged;

                vlcControl.Dispose();
            }
        }

        /// <summary>
        /// Pauses when playing. Otherwise it plays, first calling Stop if VLC reports Ended, so
        /// playback starts again from a stopped player.
        /// </summary>
        public void PlayPause()
        {
            if (Player.IsPlaying)
                Player.Pause();
            else
            {
                if (Player.State == MediaStates.Ended)
                    Player.Stop();
                Player.Play();
            }
        }

        /// <summary>
        /// Files are played from their FileInfo and DVDs from their Source string. Both run on
        /// thread-pool tasks, so the call returns at once. Any other item type throws
        /// ArgumentOutOfRangeException on the caller's thread.
        /// </summary>
        public void PlayMedia(MediaItem media)
        {
            switch (media.MediaItemType)
            {
                case MediaItemType.File:
                {
                    Task.Run(() => Player.Play(media.FileInfo));
                    break;
                }
                case MediaItemType.DVD:
                {
                    Task.Run(() => Player.Play(media.Source));
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Loads media and leaves it paused at its start. The one-shot handler removes itself on
        /// the first position change, then pauses and rewinds to 0. It is attached before PlayMedia
        /// so that first change cannot be missed.
        /// </summary>
        public void SetMedia(MediaItem media)
        {
            EventHandler<VlcMediaPlayerPositionChangedEventArgs> handler = null;
            handler = (sender, args) =>
            {
                Player.PositionChanged -= handler;

                Player.Pause();
                Player.Position = 0;
            };

            Player.PositionChanged += handler;
            PlayMedia(media);
        }

        public void Stop()
        {
            Task.Run(() => Player.Stop());
        }

        public void SetPosition(double position)
        {
            // position is a fraction of the length, 0 for the start and 1 for the end, narrowed to
            // float.
            Player.Position = (float) position;
        }

        /// <summary>
        /// time and Length are in milliseconds, so time 30000 with Length 120000 sets Position
        /// 0.25. With Length 0 the call does nothing.
        /// </summary>
        public void SetPlayerTime(long time)
        {
            // For avoiding crash when time / length = NaN
            if (Player.Length != 0)
                Player.Position = time / (float)Player.Length;
        }

        public long PlayerTime => Player.Time;

        /// <summary>
        /// Returns milliseconds from the current media's Duration. The result is 0 when no media is
        /// loaded or when Duration throws ArgumentException.
        /// </summary>
        public double GetDuration()
        {
            double duration = 0;
            if (lastMediaItem != null)
            {
                try
                {
                    duration = lastMediaItem.Duration.TotalMilliseconds;
                }
                catch (ArgumentException)
                {
                    duration = 0;
                }
            }

            return duration;
        }

        public void SetVolume(int volume)
        {
            // The volume is passed to VLC unchanged, with no range check here.
            Player.Audio.Volume = volume;
        }

        public void SetMute(bool isMute)
        {
            Player.Audio.IsMute = isMute;
        }

        /// <summary>
        /// A null subtitle does nothing. A subtitle that is not part of the media is loaded by
        /// replaying the current media with a :sub-file option, which needs lastMediaItem to be
        /// set. Embedded subtitles are picked by ID instead.
        /// </summary>
        public void ChangeSubtitles(SubTitle subtitle)
        {
            if (subtitle != null)
            {
                if (!subtitle.IsMediaSubtitle)
                {
                    // Position and playing state are read before the replay below so they can be
                    // restored afterwards.
                    var position = Player.Position;
                    bool isPlaying = Player.IsPlaying;
                    string settingsSubtitle = $":sub-file={subtitle.Path}";

                    if (!isPlaying)
                    {
                        // If the media was paused or stopped, this one-shot handler pauses again
                        // at the first position change after the replay.
                        EventHandler<VlcMediaPlayerPositionChangedEventArgs> handler = null;
                        handler = (sender, args) =>
                        {
                            Player.PositionChanged -= handler;
                            Player.Pause();
                        };
                        Player.PositionChanged += handler;
                    }

                    Player.Play(lastMediaItem.Mrl, settingsSubtitle);
                    Player.Position = position;
                    return;
                }

                // FirstOrDefault yields null when no subtitle has a matching ID, and that null is
                // assigned as is.
                Player.SubTitles.Current = Player.SubTitles.All.FirstOrDefault(s => s.ID == subtitle.ID);
            }
        }

        /// <summary>
        /// Selects an embedded audio track by ID in the same way. A null track does nothing.
        /// </summary>
        public void ChangeAudioTrack(AudioTrack audioTrack)
        {
            if (audioTrack != null)
                Player.Audio.Tracks.Current = Player.Audio.Tracks.All.FirstOrDefault(s => s.ID == audioTrack.Id);
        }

        /// <summary>
        /// The bands of VLC's audio equalizer, as VLC reports them.
        /// </summary>
        public IEnumerable<Band> EqualizerBands => AudioEqualizer.Bands;

        /// <summary>
        /// Reads the gain stored in this wrapper's equalizer object, not a value read back from the
        /// player.
        /// </summary>
        public float GetEqualizerGain(uint band) => equalizer.GetAmp(band);

        /// <summary>
        /// Sets a band's gain in dB and hands the equalizer to the player, which applies it at once.
        /// </summary>
        public void SetEqualizerGain(uint band, float gain)
        {
            // SetAmp takes the gain first and the band second.
            equalizer.SetAmp(gain, band);
            Player.SetEqualizer(equalizer);
        }

        /// <summary>
        /// Unhooks and disposes the previous media before adopting the new one. The new media may
        /// be null, in which case nothing is subscribed.
        /// </summary>
        private void PlayerOnMediaChanged(object sender, Vlc.DotNet.Core.VlcMediaPlayerMediaChangedEventArgs e)
        {
            if (lastMediaItem != null)
            {
                lastMediaItem.StateChanged -= OnStateChanged;
                lastMediaItem.Dispose();
            }

            lastMediaItem = e.NewMedia;
            if (lastMediaItem != null)
            {
                lastMediaItem.StateChanged += OnStateChanged;
                lastMediaItem.ParsedChanged += LastMediaItemOnParsedChanged;
            }
        }


        /// <summary>
        /// Publishes the media's subtitle list only when a subtitle is currently selected, and its
        /// audio track list only when a track is selected. Each entry is converted to the app's
        /// models by name and ID. The event is raised only if at least one list was filled.
        /// </summary>
        private void LastMediaItemOnParsedChanged(object sender, VlcMediaParsedChangedEventArgs vlcMediaParsedChangedEventArgs)
        {
            if (lastMediaItem != null)
            {
                bool isEvent = false;
                var mediaDataChangedEventArgs = new MediaDataChangedEventArgs();
                if (Player.SubTitles?.Current != null)
                {
                    isEvent = true;
                    mediaDataChangedEventArgs.SelectedSubtitle = new SubTitle(Player.SubTitles.Current.Name, Player.SubTitles.Current.ID);

                    foreach (var subTitle in Player.SubTitles.All)
                    {
                        var mediaSubtitle = new SubTitle(subTitle.Name, subTitle.ID);
                        mediaDataChangedEventArgs.MediaSubtitles.Add(mediaSubtitle);
                    }
                }

                if (Player.Audio?.Tracks?.Current != null)
                {
                    isEvent = true;
                    mediaDataChangedEventArgs.SelectedAudioTrack = new DesktopPlayer.Models.Player.AudioTrack(Player.Audio.Tracks.Current.Name, Player.Audio.Tracks.Current.ID);

                    foreach (var track in Player.Audio.Tracks.All)
                    {
                        var mediaAudioTrack = new DesktopPlayer.Models.Player.AudioTrack(track.Name, track.ID);
                        mediaDataChangedEventArgs.MediaAudioTracks.Add(mediaAudioTrack);
                    }
                }

                if (isEvent)
                    OnMediaDataChanged(mediaDataChangedEventArgs);
            }
        }

        /// <summary>
        /// Drops repeats, so the states Opening, Playing, Playing, Paused raise only Opening,
        /// Playing, Paused.
        /// </summary>
        private void OnStateChanged(object sender, VlcMediaStateChangedEventArgs e)
        {
            if (currentMediaState != e.State)
            {
                currentMediaState = e.State;
                RaiseStateChanged(e.State);
            }
        }

        /// <summary>
        /// Maps each VLC state to the same-named app state. An unlisted value throws
        /// ArgumentOutOfRangeException inside the media's event handler.
        /// </summary>
        private void RaiseStateChanged(MediaStates e)
        {
            MediaState state;
            switch (e)
            {
                case MediaStates.NothingSpecial:
                    state = MediaState.NothingSpecial;
                    break;
                case MediaStates.Opening:
                    state = MediaState.Opening;
                    break;
                case MediaStates.Buffering:
                    state = MediaState.Buffering;
                    break;
                case MediaStates.Playing:
                    state = MediaState.Playing;
                    break;
                case MediaStates.Paused:
                    state = MediaState.Paused;
                    break;
                case MediaStates.Stopped:
                    state = MediaState.Stopped;
                    break;
                case MediaStates.Ended:
                    state = MediaState.Ended;
                    break;
                case MediaStates.Error:
                    state = MediaState.Error;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            OnStateChanged(new CurrenMediaStateChangedEventArgs(state));
        }

        private void PlayerOnEncounteredError(object sender, VlcMediaPlayerEncounteredErrorEventArgs e)
        {
            OnErrorOccured();
        }

        private void PlayerOnStopped(object sender, VlcMediaPlayerStoppedEventArgs e)
        {
            OnStopped();
        }

        private void PlayerOnEndReached(object sender, VlcMediaPlayerEndReachedEventArgs e)
        {
            RaiseOnMediaEnded();
        }

        /// <summary>
        /// NewPosition is VLC's fraction from 0 to 1. Null arguments are ignored here and in
        /// PlayerOnTimeChanged.
        /// </summary>
        private void PlayerOnPositionChanged(object sender, VlcMediaPlayerPositionChangedEventArgs e)
        {
            if (e != null)
                RaiseOnPositionChanged(new PositionChangedEventArgs(e.NewPosition));
        }

        private void PlayerOnTimeChanged(object sender, VlcMediaPlayerTimeChangedEventArgs e)
        {
            if (e != null)
                RaiseOnTimeChanged(new TimeChangedEventArgs(e.NewTime));
        }

        private void PlayerOnPlaying(object sender, VlcMediaPlayerPlayingEventArgs e)
        {
            OnPlaying();
        }

        private void PlayerOnPaused(object sender, VlcMediaPlayerPausedEventArgs e)
        {
            OnPaused();
        }

        /// <summary>
        /// The raise methods below are virtual, so subclasses can override how each event is
        /// raised. They use ?. so an event with no subscribers is skipped.
        /// </summary>
        protected virtual void RaiseOnMediaEnded()
        {
            OnMediaEnded?.Invoke(this, new System.EventArgs());
        }

        protected virtual void RaiseOnPositionChanged(PositionChangedEventArgs e)
        {
            OnPositionChanged?.Invoke(this, e);
        }

        protected virtual void RaiseOnTimeChanged(TimeChangedEventArgs e)
        {
            OnTimeChanged?.Invoke(this, e);
        }

        protected virtual void OnErrorOccured()
        {
            ErrorOccured?.Invoke(this, System.EventArgs.Empty);
        }

        protected virtual void OnPlaying()
        {
            Playing?.Invoke(this, System.EventArgs.Empty);
        }

        protected virtual void OnPaused()
        {
            Paused?.Invoke(this, System.EventArgs.Empty);
        }

        protected virtual void OnStopped()
        {
            Stopped?.Invoke(this, System.EventArgs.Empty);
        }

        protected virtual void OnLoaded()
        {
            ControlLoaded?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Points VLC at a Libs\vlc folder beside the executing assembly, so the native libraries
        /// must be shipped there.
        /// </summary>
        private void OnVlcControlNeedsLibDirectory(object sender, VlcLibDirectoryNeededEventArgs e)
        {
            e.VlcLibDirectory = new DirectoryInfo(GetLocalPath(@"Libs\vlc"));
        }

        private string GetLocalPath(string path)
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), path);
        }

        /// <summary>
        /// Distinct from the private OnStateChanged(object, VlcMediaStateChangedEventArgs)
        /// overload: that one receives VLC's media event, while this one raises
        /// CurrentMediaStateChanged.
        /// </summary>
        protected virtual void OnStateChanged(CurrenMediaStateChangedEventArgs e)
        {
            CurrentMediaStateChanged?.Invoke(this, e);
        }

        protected virtual void OnMediaDataChanged(MediaDataChangedEventArgs e)
        {
            MediaDataChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Relays the WPF Loaded event, subscribed in OnElementAdded, as ControlLoaded.
        /// </summary>
        protected virtual void VlcControlLoaded(object sender, RoutedEventArgs e)
        {
            OnLoaded();
        }
    }
}
