using DesktopPlayer.Core.DataAccess.Providers;
using Prism.Commands;
using System.Diagnostics;

namespace DesktopPlayer.ViewModels
{
    /// <summary>
    /// DetailsView view model class.
    /// </summary>
    public class DetailsViewModel : ViewModel
    {
        private bool isAboutOpen;

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailsViewModel"/> class.
        /// </summary>
        public DetailsViewModel()
        {
            SendFeedbackCommand = new DelegateCommand(SendFeedbackExecute);
            ShowAboutCommand = new DelegateCommand(ShowAboutExecute);
            ShowHelpCommand = new DelegateCommand(ShowHelpExecute);
            ShowPrivacyStatementCommand = new DelegateCommand(ShowPrivacyStatementExecute);
        }

        /// <summary>
        /// Gets the send feedback command.
        /// </summary>
        /// <value>
        /// The send feedback command.
        /// </value>
        public DelegateCommand SendFeedbackCommand { get; private set; }

        /// <summary>
        /// Gets the show about dialog command.
        /// </summary>
        /// <value>
        /// The show about dialog command.
        /// </value>
        public DelegateCommand ShowAboutCommand { get; private set; }

        /// <summary>
        /// Gets the show help page command.
        /// </summary>
        /// <value>
        /// The show help page command.
        /// </value>
        public DelegateCommand ShowHelpCommand { get; private set; }

        /// <summary>
        /// Gets the show privacy statement command.
        /// </summary>
        /// <value>
        /// The show privacy statement command.
        /// </value>
        public DelegateCommand ShowPrivacyStatementCommand { get; private set; }

        /// <summary>
        /// Gets or sets whether about control is open.
        /// </summary>
        /// <value>
        /// <c>true</c> if about is open; otherwise, <c>false</c>.
        /// </value>
        public bool IsAboutOpen
        {
            get
            {
                return isAboutOpen;
            }
            set
            {
                // The change goes through the base class helper, so the bound about control is
                // notified when it opens or closes.
                this.SetProperty(ref isAboutOpen, value);
            }
        }

        private void SendFeedbackExecute()
        {
            FeedbackProvider.Instance.SendFeedback();
        }

        private void ShowAboutExecute()
        {
            // Nothing in this class sets it back to false. Closing is left to whatever binds
            // IsAboutOpen.
            IsAboutOpen = true;
        }

        private void ShowHelpExecute()
        {
            // Process.Start passes the URL to the shell, which opens the default browser. A
            // failure to start throws and is not caught here.
            Process.Start(@"https://support.example/support/solutions/folders/9000148232");
        }

        private void ShowPrivacyStatementExecute()
        {
            // This uses the same shell launch as the help page, so the same uncaught exception
            // applies if nothing handles the link.
            Process.Start(@"http://player.example/privacy/policy.html");
        }
    }
}
