/*
 * Stores values in the application's Settings as JSON strings keyed by setting name, and upgrades
 * settings from earlier installs on request. Saving reports failure as false, showing a message
 * box only when the key is unknown. Reading returns default(T) for missing, blank or unparseable
 * values, so callers must handle null.
 */
using DesktopPlayer.Core.Properties;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Windows;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public class SettingsProvider
    {
        private static readonly Lazy<SettingsProvider> instance = new Lazy<SettingsProvider>(() => new SettingsProvider());

        public SettingsProvider()
        {
        }

        public static SettingsProvider Instance => instance.Value;

        /// <summary>
        /// Every value is serialized to JSON, so the named setting must hold a string.
        /// </summary>
        public bool SaveSettingByKey<T>(string key, T value)
        {
            var result = true;
            try
            {
                var serializedValue = JsonConvert.SerializeObject(value);
                Settings.Default[key] = serializedValue;
                Settings.Default.Save();
            }
            catch (SettingsPropertyNotFoundException ex)
            {
                MessageBox.Show(ex.Message);
                result = false;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The upgrade runs only while isUpgradeRequired is set. Clearing and saving the flag makes
        /// later calls return false.
        /// </summary>
        public bool TryUpgrade()
        {
            var result = false;

            if (Settings.Default.isUpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.isUpgradeRequired = false;
                Settings.Default.Save();
                result = true;
            }

            return result;
        }

        public T GetSettingByKey<T>(string key)
        {
            var result = default(T);
            try
            {
                // Non-string or blank settings are skipped and leave default(T); deserialization
                // errors are swallowed.
                if (Settings.Default[key] is string settingAsString && !string.IsNullOrWhiteSpace(settingAsString))
                {
                    result = JsonConvert.DeserializeObject<T>(settingAsString);
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
