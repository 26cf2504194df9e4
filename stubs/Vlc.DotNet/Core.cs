// Stand-in for the VLC engine (Vlc.DotNet.Core, not served by NuGet here). It decodes nothing: a
// media only holds its MRL and moves through the states the player gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using Vlc.DotNet.Core.Interops.Signatures;

namespace Vlc.DotNet.Core.Interops.Signatures
{
    public enum MediaStates
    {
        NothingSpecial,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Ended,
        Error
    }
}

namespace Vlc.DotNet.Core
{
    public class VlcMedia : IDisposable
    {
        public VlcMedia(string mrl)
        {
            Mrl = mrl;
        }

        public event EventHandler<VlcMediaStateChangedEventArgs> StateChanged;

        public event EventHandler<VlcMediaParsedChangedEventArgs> ParsedChanged;

        public string Mrl { get; }

        /// <summary>
        /// Nothing in these stubs sets the duration, so it stays zero and the player's Length is 0;
        /// VLC fills it in from the parsed media.
        /// </summary>
        public TimeSpan Duration { get; internal set; }

        public MediaStates State { get; private set; }

        internal void SetState(MediaStates state)
        {
            State = state;
            StateChanged?.Invoke(this, new VlcMediaStateChangedEventArgs(state));
        }

        internal void SetParsed()
        {
            ParsedChanged?.Invoke(this, new VlcMediaParsedChangedEventArgs());
        }

        /// <summary>
        /// Here this only drops the event handlers, while the library's VlcMedia also releases its
        /// native libvlc media.
        /// </summary>
        public void Dispose()
        {
            StateChanged = null;
            ParsedChanged = null;
        }
    }

    public class VlcMediaStateChangedEventArgs : EventArgs
    {
        public VlcMediaStateChangedEventArgs(MediaStates state)
        {
            State = state;
        }

        public MediaStates State { get; }
    }

    /// <summary>
    /// VLC's audio equalizer: a gain in dB for each of VLC's bands. The stand-in only keeps the
    /// gains; it applies nothing to sound.
    /// </summary>
    public class AudioEqualizer
    {
        private static readonly float[] BandFrequencies = { 60, 170, 310, 600, 1000, 3000, 6000, 12000, 14000, 16000 };

        private readonly float[] amps = new float[BandFrequencies.Length];

        public static IEnumerable<Band> Bands => BandFrequencies.Select((frequency, index) => new Band((uint)index, frequency));

        public float GetAmp(uint band) => amps[band];

        public void SetAmp(float amp, uint band)
        {
            amps[band] = amp;
        }
    }

    public class Band
    {
        public Band(uint index, float frequency)
        {
            Index = index;
            Frequency = frequency;
        }

        public uint Index { get; }

        public float Frequency { get; }
    }

    public class VlcMediaParsedChangedEventArgs : EventArgs
    {
    }

    public class VlcMediaPlayerMediaChangedEventArgs : EventArgs
    {
        public VlcMediaPlayerMediaChangedEventArgs(VlcMedia newMedia)
        {
            NewMedia = newMedia;
        }

        public VlcMedia NewMedia { get; }
    }

    public class VlcMediaPlayerPositionChangedEventArgs : EventArgs
    {
        public VlcMediaPlayerPositionChangedEventArgs(float newPosition)
        {
            NewPosition = newPosition;
        }

        public float NewPosition { get; }
    }

    public class VlcMediaPlayerTimeChangedEventArgs : EventArgs
    {
        public VlcMediaPlayerTimeChangedEventArgs(long newTime)
        {
            NewTime = newTime;
        }

        public long NewTime { get; }
    }

    public class VlcMediaPlayerEndReachedEventArgs : EventArgs
    {
    }

    public class VlcMediaPlayerEncounteredErrorEventArgs : EventArgs
    {
    }

    public class VlcMediaPlayerPausedEventArgs : EventArgs
    {
    }

    public class VlcMediaPlayerPlayingEventArgs : EventArgs
    {
    }

    public class VlcMediaPlayerStoppedEventArgs : EventArgs
    {
    }
}
