/*
 * Makes a MainViewModel the data context, gives its player the VLC element, and removes that
 * element when the window closes.
 */
using System.Windows;
using DesktopPlayer.ViewModels;

namespace DesktopPlayer
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            var viewModel = new MainViewModel();
            DataContext = viewModel;
            viewModel.Player.AddElement(VlcPlayer);
            Closed += (sender, e) => viewModel.Player.RemoveElement(VlcPlayer);
        }
    }
}
