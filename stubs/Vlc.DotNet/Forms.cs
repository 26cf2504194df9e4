// Stand-in for the VLC Windows Forms player control (Vlc.DotNet.Forms, not served by NuGet here).
// It plays nothing: Play, Pause and Stop move the media's state and raise the player's events,
// and the values set are the values read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops.Signatures;

namespace Vlc.DotNet.Forms
{
    public class VlcLibDirectoryNeededEventArgs : EventArgs
    {
        public DirectoryInfo VlcLibDirectory { get; set; }
    }

    public class VlcTrack
    {
        public VlcTrack(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; }

        public string Name { get; }
    }

    public class VlcTracks
    {
        public VlcTrack Current { get; set; }

        public List<VlcTrack> All { get; } = new List<VlcTrack>();
    }

    public class VlcAudio
    {
        public int Volume { get; set; } = 100;

        public bool IsMute { get; set; }

        public VlcTracks Tracks { get; } = new VlcTracks();
    }

    public class VlcControl : Control
    {
        private VlcMedia media;

        public event EventHandler<VlcLibDirectoryNeededEventArgs> VlcLibDirectoryNeeded;
        /// <summary>
        /// Of these events, this stub raises only MediaChanged, Playing, Paused and Stopped. VLC
        /// also raises the position, time, end and error events as playback runs.
        /// </summary>
        public event EventHandler<VlcMediaPlayerPositionChangedEventArgs> PositionChanged;
        public event EventHandler<VlcMediaPlayerTimeChangedEventArgs> TimeChanged;
        public event EventHandler<VlcMediaPlayerEndReachedEventArgs> EndReached;
        public event EventHandler<VlcMediaPlayerEncounteredErrorEventArgs> EncounteredError;
        public event EventHandler<VlcMediaPlayerPausedEventArgs> Paused;
        public event EventHandler<VlcMediaPlayerPlayingEventArgs> Playing;
        public event EventHandler<VlcMediaPlayerStoppedEventArgs> Stopped;
        public event EventHandler<VlcMediaPlayerMediaChangedEventArgs> MediaChanged;

        public DirectoryInfo VlcLibDirectory { get; private set; }

        public bool IsPlaying => State == MediaStates.Playing;

        public MediaStates State => media?.State ?? MediaStates.NothingSpecial;

        public float Position { get; set; }

        public long Time { get; set; }

        public long Length => (long)(media?.Duration.TotalMilliseconds ?? 0);

        public VlcAudio Audio { get; } = new VlcAudio();

        public VlcTracks SubTitles { get; } = new VlcTracks();

        // The stand-in plays no sound, so the equalizer it is given changes nothing.
        public void SetEqualizer(AudioEqualizer equalizer)
        {
        }

        public void EndInit()
        {
            var args = new VlcLibDirectoryNeededEventArgs();
            VlcLibDirectoryNeeded?.Invoke(this, args);
            VlcLibDirectory = args.VlcLibDirectory;
        }

        public void Play(FileInfo file, params string[] options)
        {
            Play(new Uri(file.FullName).AbsoluteUri, options);
        }

        /// <summary>
        /// In this stub, opening, parsing and starting all happen inside this call on the calling
        /// thread. VLC does them asynchronously and raises its events on its own threads.
        /// </summary>
        public void Play(string mrl, params string[] options)
        {
            media = new VlcMedia(mrl);
            MediaChanged?.Invoke(this, new VlcMediaPlayerMediaChangedEventArgs(media));
            media.SetState(MediaStates.Opening);
            media.SetParsed();
            Play();
        }

        public void Play()
        {
            if (media != null)
            {
                media.SetState(MediaStates.Playing);
                Playing?.Invoke(this, new VlcMediaPlayerPlayingEventArgs());
            }
        }

        public void Pause()
        {
            if (media != null)
            {
                media.SetState(MediaStates.Paused);
                Paused?.Invoke(this, new VlcMediaPlayerPausedEventArgs());
            }
        }

        public void Stop()
        {
            if (media != null)
            {
                media.SetState(MediaStates.Stopped);
                Position = 0;
                Time = 0;
                Stopped?.Invoke(this, new VlcMediaPlayerStoppedEventArgs());
            }
        }
    }
}
