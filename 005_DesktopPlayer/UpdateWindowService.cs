using System.Windows;
using DesktopPlayer.Core.Wrappers;

namespace DesktopPlayer
{
    /// <summary>
    /// Offers an update in the update window, and tells the user that an update went in.
    /// </summary>
    public class UpdateWindowService : IUpdateWindowService
    {
        public void ShowUpdateWindow(object dataContext)
        {
            new UpdateWindow { DataContext = dataContext, Owner = Application.Current.MainWindow }.ShowDialog();
        }

        public void ShowSuccessUpdateWindow()
        {
            MessageBox.Show("The player was updated.");
        }
    }
}
