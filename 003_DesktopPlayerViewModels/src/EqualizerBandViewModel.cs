using DesktopPlayer.Core.Wrappers;
using Vlc.DotNet.Core;

namespace DesktopPlayer.ViewModels
{
    /// <summary>
    /// One band of the Equalizer dialog: its frequency in Hz, and its gain in dB, which is read
    /// from and set on the player.
    /// </summary>
    public class EqualizerBandViewModel
    {
        private readonly VlcControlWrapper player;
        private readonly uint index;

        public EqualizerBandViewModel(VlcControlWrapper player, Band band)
        {
            this.player = player;
            this.index = band.Index;
            this.Frequency = band.Frequency;
        }

        public float Frequency { get; private set; }

        public float Gain
        {
            get { return this.player.GetEqualizerGain(this.index); }
            set { this.player.SetEqualizerGain(this.index, value); }
        }
    }
}
