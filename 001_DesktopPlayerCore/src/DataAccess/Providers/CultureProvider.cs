/*
 * Holds the application's UI culture in static state and applies it to thread defaults and to the
 * resource bindings. On the first read of SelectedCulture, the culture is loaded from settings or,
 * if no setting exists, derived from the OS UI language. Assigning SelectedCulture saves its name,
 * applies it and raises SelectedCultureChanged. The getter and setter call into each other, so the
 * field must be set before ApplyCulture reads it back.
 */
using DesktopPlayer.Models;
using DesktopPlayer.Resources.CommonResources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DesktopPlayer.Core.DataAccess.Providers
{
    public class CultureProvider
    {
        /// <summary>
        /// Used on first run when the OS UI language matches no supported entry.
        /// </summary>
        private static readonly CultureInfo defaultCulture = new CultureInfo("en-us");

        /// <summary>
        /// First-run matching compares only two-letter language codes, so list order decides ties.
        /// An OS UI culture of zh-TW has code "zh" and picks zh-cn, which comes before zh-hk.
        /// </summary>
        private static readonly List<CultureInfo> supportedLanguages = new List<CultureInfo>()
        {
            new CultureInfo("en-us"),
            new CultureInfo("ru-ru"),
            new CultureInfo("uk-ua"),
            new CultureInfo("ja-jp"),
            new CultureInfo("es-es"),
            new CultureInfo("fr-fr"),
            new CultureInfo("de-de"),
            new CultureInfo("pt-pt"),
            new CultureInfo("ko-kr"),
            new CultureInfo("zh-cn"),
            new CultureInfo("zh-hk"),
            new CultureInfo("it-it"),
        };

        public static List<CultureInfo> SupportedLanguages => supportedLanguages;

        /// <summary>
        /// Stays null until SelectedCulture is first read or assigned.
        /// </summary>
        private static CultureInfo selectedCulture;

        public static event EventHandler SelectedCultureChanged;

        public static CultureInfo SelectedCulture
        {
            get
            {
                if (selectedCulture == null)
                {
                    // Holds the CultureInfo.Name stored by the setter, such as "ru-RU".
                    string currentLanguage = SettingsProvider.Instance.GetSettingByKey<string>(Constants.LanguageSettingsKey);

                    if (!string.IsNullOrWhiteSpace(currentLanguage))
                    {
                        selectedCulture = new CultureInfo(currentLanguage);

                        // The field is assigned first because ApplyCulture reads the getter, which
                        // would otherwise re-enter this branch.
                        ApplyCulture();
                    }
                    else
                    {
                        // This goes through the setter, so the first run also saves the chosen
                        // language and raises SelectedCultureChanged.
                        InitializeCultureInFirstTime();
                    }
                }

                return selectedCulture;
            }

            set
            {
                // A null value throws here, before the field or the settings change.
                SettingsProvider.Instance.SaveSettingByKey(Constants.LanguageSettingsKey, value.Name);

                selectedCulture = value;

                ApplyCulture();

                // The sender is the new culture, not a provider instance, because the event is
                // static.
                SelectedCultureChanged?.Invoke(SelectedCulture, new EventArgs());
            }
        }

        public static void ApplyCulture()
        {
            CultureInfo.DefaultThreadCurrentCulture = SelectedCulture;
            CultureInfo.DefaultThreadCurrentUICulture = SelectedCulture;

            UpdateResources(SelectedCulture);
        }

        private static void UpdateResources(CultureInfo culture)
        {
            // Refreshing the ObjectDataProvider registered as "CommonResources" re-evaluates XAML
            // bindings to it, so visible text switches language without a restart.
            CommonResources.Culture = culture;
            ((ObjectDataProvider)Application.Current.FindResource("CommonResources"))?.Refresh();
        }

        private static void InitializeCultureInFirstTime()
        {
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            // For example, an OS UI culture of en-GB has the code "en", so en-us is chosen.
            CultureInfo culture = supportedLanguages
                .FirstOrDefault(c => c.TwoLetterISOLanguageName == uiCulture.TwoLetterISOLanguageName);

            if (culture != null && uiCulture != null)
            {
                SelectedCulture = culture;
            }
            else
            {
                SelectedCulture = defaultCulture;
            }
        }
    }
}
