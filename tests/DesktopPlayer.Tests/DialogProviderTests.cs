/*
 * Checks that DialogProvider.PickFiles returns the files chosen in the real Open dialog. A timer
 * drives the dialog by typing two quoted paths and pressing Open.
 */
using System.Linq;
using System.Windows.Forms;
using DesktopPlayer.Core.DataAccess.Providers;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class DialogProviderTests
    {
        [Fact]
        public void PickFilesReturnsTheFilesChosenInTheDialog()
        {
            var folder = TestFiles.NewFolder();
            var chosen = new[] { TestFiles.Touch(folder, "a.mp3"), TestFiles.Touch(folder, "b.mkv") };

            // Mono's dialog runs its own message loop on this thread, where the timer fills in the
            // file name box and presses Open.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                // The timer keeps ticking every 300 ms until a form titled Open exists, and is
                // stopped before the dialog is touched, so it acts only once.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Open");
                if (dialog != null)
                {
                    timer.Stop();
                    var controls = dialog.Controls.Cast<Control>().ToList();
                    // The exact-type and empty-text checks pick the file name box out of the
                    // dialog's combo boxes; Single fails the test if none or several match.
                    controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.Text == string.Empty).Text =
                        string.Join(" ", chosen.Select(p => "\"" + p + "\""));
                    controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }
            };
            timer.Start();

            // Sorting the result keeps the test from depending on the dialog's order; a.mp3 before
            // b.mkv is already sorted.
            Assert.Equal(chosen, DialogProvider.PickFiles().OrderBy(p => p));
        }
    }
}
