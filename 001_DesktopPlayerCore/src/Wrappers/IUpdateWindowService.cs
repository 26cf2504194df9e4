/*
 * Contract for showing the update prompt with a data context, and the success window.
 */
namespace DesktopPlayer.Core.Wrappers
{
    public interface IUpdateWindowService
    {
        void ShowUpdateWindow(object dataContext);
        void ShowSuccessUpdateWindow();
    }
}
