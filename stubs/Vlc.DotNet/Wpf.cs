// Stand-in for the VLC WPF control (Vlc.DotNet.Wpf, not served by NuGet here): a WPF element whose
// MediaPlayer is the stand-in Forms player.
using System;
using System.Windows.Controls;

namespace Vlc.DotNet.Wpf
{
    public class VlcControl : UserControl, IDisposable
    {
        public Forms.VlcControl MediaPlayer { get; } = new Forms.VlcControl();

        public void Dispose()
        {
            MediaPlayer.Dispose();
        }
    }
}
