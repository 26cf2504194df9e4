using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Prism.Mvvm;
using Prism.Regions;

namespace DesktopPlayer.ViewModels
{
    public class ViewModel : BindableBase
    {
        /// <summary>
        ///   Service for navigation.
        /// </summary>
        protected IRegionNavigationService navigationService;

        /// <summary>
        ///   Count of 'busy' operations.
        /// </summary>
        private int busyCount;

        /// <summary>
        ///   Gets or sets count of busy operations.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "BusyCount")]
        protected int BusyCount
        {
            get
            {
                return this.busyCount;
            }

            // Negative counts throw. IsBusy is raised only when the count crosses zero, so going
            // from 1 to 2 does not notify.
            set
            {
                if (value < 0)
                {
                    throw new InvalidOperationException("BusyCount");
                }

                // IsBusy is captured before the write so the notification fires only on a real
                // busy/idle transition.
                var oldValue = this.IsBusy;

                this.busyCount = value;

                if (oldValue != this.IsBusy)
                {
                    this.OnPropertyChanged(() => this.IsBusy);
                }
            }
        }

        /// <summary>
        ///   Gets a value indicating whether view model is busy.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Busy means at least one operation is still counted. Each increment needs a
                // matching decrement, or IsBusy stays true.
                return this.BusyCount != 0;
            }
        }

        /// <summary>
        ///   Called when module were changed.
        /// </summary>
        /// <param name="navigationContext">Current navigation context.</param>
        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            // navigationService is set only here, so GoBack and CanGoBack need OnNavigatedTo to
            // have run first.
            this.navigationService = navigationContext.NavigationService;
        }

        /// <summary>
        ///   Goes one step back in navigation.
        /// </summary>
        /// <param name="commandArg">Navigation command argument.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected void GoBack(object commandArg)
        {
            if (this.navigationService.Journal.CanGoBack)
            {
                this.navigationService.Journal.GoBack();
            }
        }

        /// <summary>
        ///   Checks whether navigation journal is not empty.
        /// </summary>
        /// <param name="commandArg">Navigation command argument.</param>
        /// <returns>Indicates if it's possible to go back.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected bool CanGoBack(object commandArg)
        {
            return this.navigationService.Journal.CanGoBack;
        }

        protected bool ShowWarning(string question)
        {
            // Only Yes returns true. No, or any other result, leaves false.
            bool result = false;

            // The caption is the name of the main window's assembly, so
            // Application.Current.MainWindow must be set before this is called.
            var messageBoxResult = MessageBox.Show(question, Application.Current.MainWindow.GetType().Assembly.GetName().Name, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            switch (messageBoxResult)
            {
                case MessageBoxResult.Yes:
                    result = true;
                    break;
                case MessageBoxResult.No:
                    break;
            }

            return result;
        }
    }
}
