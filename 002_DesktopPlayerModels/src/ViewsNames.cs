/*
 * Holds the name string for the main view.
 */
namespace DesktopPlayer.Models
{
    public class ViewsNames
    {
        public const string MainViewName = "MainView";
    }
}
