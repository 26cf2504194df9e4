/*
 * Wraps a Google Analytics tracker behind static methods. Initialize builds the tracker once from
 * screen size, current culture and the application's name and version. SendEvent, SendException
 * and SendView forward their arguments to that tracker.
 */
using System;
using System.Globalization;
using System.Windows;

using GoogleAnalytics.Core;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public static class GoogleAnalyticsProvider
    {
        /// <summary>
        /// Makes repeated Initialize calls do nothing after the first one.
        /// </summary>
        private static bool isInitialized;

        private static Tracker EasyTracker
        {
            get;
            set;
        }

        public static void Initialize()
        {
            if (!isInitialized)
            {
                var provider = new PlatformInfoProvider
                {
                    AnonymousClientId = Guid.NewGuid().ToString(),
                    ScreenResolution = new Dimensions((int)SystemParameters.PrimaryScreenWidth, (int)SystemParameters.PrimaryScreenHeight),
                    UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64; Trident/7.0; rv:11.0) like Gecko",
                    UserLanguage = CultureInfo.CurrentCulture.Name
                };

                var trackerManager = new TrackerManager(provider);
                EasyTracker = trackerManager.GetTracker("UA-XXXXXXXX-X");
                // Application.Current.MainWindow must exist before Initialize is called, or this
                // line throws.
                EasyTracker.AppName = Application.Current.MainWindow.GetType().Assembly.GetName().Name;
                EasyTracker.AppVersion = Application.Current.MainWindow.GetType().Assembly.GetName().Version.ToString();

                isInitialized = true;
            }
        }

        public static void SendEvent(string category, string action, string label)
        {
            // The null-conditional call makes each send method a silent no-op until Initialize has
            // created the tracker.
            EasyTracker?.SendEvent(category, action, label, 0);
        }

        public static void SendException(string stackTrace, bool isFatal)
        {
            EasyTracker?.SendException(stackTrace, isFatal);
        }

        public static void SendView(string screenName)
        {
            EasyTracker?.SendView(screenName);
        }
    }
}
