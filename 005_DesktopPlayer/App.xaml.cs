using System.Windows;
using DesktopPlayer.Core.DataAccess.Providers;

namespace DesktopPlayer
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            SettingsProvider.Instance.TryUpgrade();
            new MainWindow().Show();

            // Analytics names the main window's assembly, so it starts once the window exists.
            GoogleAnalyticsProvider.Initialize();
            MediaPlaylistProvider.Instance.SetStartupParameters(e.Args);
        }
    }
}
