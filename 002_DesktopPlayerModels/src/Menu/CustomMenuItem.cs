/*
 * Bindable menu entry with a header, a kind, a command with its parameter, and a checked flag.
 */
using System.Windows.Input;
using Prism.Mvvm;

namespace DesktopPlayer.Models.Menu
{
    public class CustomMenuItem : BindableBase
    {
        private bool isChecked;

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // SetProperty notifies only when the value differs, so the view follows IsChecked;
                // the other properties raise no notification.
                this.SetProperty(ref this.isChecked, value);
            }
        }

        public string Header { get; set; }
        public MenuItemType Type { get; set; }
        public ICommand Command { get; set; }
        public object Parameter { get; set; }
    }
}
