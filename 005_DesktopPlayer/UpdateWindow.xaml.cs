using System.Windows;
using DesktopPlayer.Core.DataAccess.Providers;

namespace DesktopPlayer
{
    /// <summary>
    /// Shows the served update's version; Later closes the window, as a cancel button of a dialog.
    /// </summary>
    public partial class UpdateWindow : Window
    {
        public UpdateWindow()
        {
            InitializeComponent();
        }

        private void OnInstallNowClick(object sender, RoutedEventArgs e)
        {
            // The installer replaces the player, so the player closes once the installer starts.
            UpdateProvider.InstallUpdates(true);
            Application.Current.Shutdown();
        }
    }
}
