using System;
using System.Reflection;
using System.Windows;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.Core.Wrappers;

namespace DesktopPlayer
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var updateWindowService = new UpdateWindowService();
            if (SettingsProvider.Instance.TryUpgrade())
            {
                updateWindowService.ShowSuccessUpdateWindow();
            }

            new MainWindow().Show();

            // Analytics names the main window's assembly, so it starts once the window exists.
            GoogleAnalyticsProvider.Initialize();
            MediaPlaylistProvider.Instance.SetStartupParameters(e.Args);
            CheckForUpdate(updateWindowService);
        }

        /// <summary>
        /// Runs while the player is in use. A newer served version is offered only once its
        /// installer is downloaded and matches the served MD5; otherwise nothing is shown.
        /// </summary>
        private static async void CheckForUpdate(IUpdateWindowService updateWindowService)
        {
            var currentVersion = Assembly.GetEntryAssembly().GetName().Version;
            var updateInfo = await UpdateProvider.GetUpdateInfo(currentVersion);
            Version servedVersion;
            if (updateInfo != null && Version.TryParse(updateInfo.Version, out servedVersion) && servedVersion > currentVersion
                && (UpdateProvider.IsLastUpdateDownloaded(updateInfo.MD5Hash)
                    || (await UpdateProvider.DownloadUpdate(updateInfo.Url) && UpdateProvider.IsLastUpdateDownloaded(updateInfo.MD5Hash))))
            {
                updateWindowService.ShowUpdateWindow(updateInfo);
            }
        }
    }
}
