/*
 * Shared constant values: keys for settings entries, names of view regions, two page addresses, a
 * comparison tolerance, volume limits and step, a panel delay and two skip amounts.
 */
namespace DesktopPlayer.Models
{
    public class Constants
    {
        /// <summary>
        /// Each key names one settings entry, so changing a string makes it name a different entry
        /// from the one used before.
        /// </summary>
        public const string LanguageSettingsKey = "lang";
        public const string RecentFilesSettingsKey = "recent";
        public const string WindowSizeSettingsKey = "windowSize";
        public const string VolumeSettingsKey = "volume";
        public const string MediaPositionSettingsKey = "mediaPosition";
        public const string CurrentMediaSettingsKey = "currentMedia";
        public const string MediaItemsSettingsKey = "mediaItems";
        public const string ApplicationVersionSettingsKey = "appVersion";

        public const string MainRegionName = "MainRegion";
        public const string CurrentPlaylistRegionName = "CurrentPlaylistRegion";
        public const string MenuRegionName = "MenuRegion";

        public const string HelpPageUri = "https://helpdesk.example/support/solutions/folders/9000148232";
        public const string PrivacyStatementPageUri = "http://www.player.example/privacy/policy.html";

        public const double DoubleComparisonAccuracy = 0.0001;
        public const int DefaultVolumeValue = 100;
        public const int HideVideoPanelDelay = 3000;

        /// <summary>
        /// Volume runs from 0 to 200 in steps of 10, so 20 steps cover the range and the default of
        /// 100 sits at its midpoint.
        /// </summary>
        public const int MinVolumeValue = 0;
        public const int MaxVolumeValue = 200;
        public const int ChangeVolumeValue = 10;

        /// <summary>
        /// The long skip is five times the short skip.
        /// </summary>
        public const long LongMediaSkip = 5;
        public const long ShortMediaSkip = 1;
    }
}
