/*
 * Opens the default mail client with a feedback message. The message body is followed by the
 * application name, version, OS, processor architecture and selected language. A single instance
 * is created lazily on first access to Instance.
 */
namespace DesktopPlayer.Core.DataAccess.Providers
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;

    using DesktopPlayer.Resources.CommonResources;

    public class FeedbackProvider
    {
        private static Lazy<FeedbackProvider> instance = new Lazy<FeedbackProvider>(() =>
        {
            return new FeedbackProvider();
        });

        public static FeedbackProvider Instance => instance.Value;

        public void SendFeedback()
        {
            string body = this.GetFeedbackBody();

            // Starting a mailto URI lets the shell pass it to the registered mail handler. No text
            // in the body is escaped except the line breaks.
            Process.Start("mailto:support@mediaplayer.example?subject=Feedback&body=" + body);
        }

        private string GetFeedbackBody()
        {
            string message = CommonResources.FeedbackMessage;

            // Reads the assembly of the main window's type, so Application.Current.MainWindow must
            // already be set when this runs.
            var assemblyName = Application.Current.MainWindow.GetType().Assembly.GetName();
            string appName = assemblyName.Name;
            string appVersion = assemblyName.Version.ToString();
            // Reading SelectedCulture can initialize it on first use, which may load settings or
            // apply the OS language.
            string currentLanguage = CultureProvider.SelectedCulture.TwoLetterISOLanguageName;
            string os = Environment.OSVersion.VersionString;
            string processorArchitecture = assemblyName.ProcessorArchitecture.ToString();

            // %0D%0A is a percent-encoded CRLF. The mail body shows a gap of blank lines after the
            // message and then one field per line.
            return $"{message}%0D%0A%0D%0A%0D%0A" +
                $"Application: {appName}%0D%0A" +
                $"Version: {appVersion}%0D%0A" +
                $"OS: {os}%0D%0A" +
                $"Processor architecture: {processorArchitecture}%0D%0A" +
                $"Language: {currentLanguage}";
        }
    }
}
