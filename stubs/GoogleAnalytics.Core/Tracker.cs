// Stand-in for the analytics service (GoogleAnalytics.Core, not served by NuGet here). It sends
// nothing: each call is written to Trace.
using System.Diagnostics;

namespace GoogleAnalytics.Core
{
    public struct Dimensions
    {
        public Dimensions(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public class PlatformInfoProvider
    {
        public string AnonymousClientId { get; set; }

        public Dimensions ScreenResolution { get; set; }

        public string UserAgent { get; set; }

        public string UserLanguage { get; set; }
    }

    public class TrackerManager
    {
        private readonly PlatformInfoProvider platformInfoProvider;

        public TrackerManager(PlatformInfoProvider platformInfoProvider)
        {
            this.platformInfoProvider = platformInfoProvider;
        }

        public Tracker GetTracker(string propertyId)
        {
            Trace.WriteLine($"Analytics: tracker {propertyId} for client {platformInfoProvider.AnonymousClientId}");
            return new Tracker();
        }
    }

    public class Tracker
    {
        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public void SendEvent(string category, string action, string label, long value)
        {
            Trace.WriteLine($"Analytics {AppName} {AppVersion}: event {category}/{action}/{label}/{value}");
        }

        public void SendException(string description, bool isFatal)
        {
            Trace.WriteLine($"Analytics {AppName} {AppVersion}: exception (fatal: {isFatal}) {description}");
        }

        public void SendView(string screenName)
        {
            Trace.WriteLine($"Analytics {AppName} {AppVersion}: view {screenName}");
        }
    }
}
