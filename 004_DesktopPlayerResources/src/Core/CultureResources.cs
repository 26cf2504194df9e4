/*
 * Hands out resource objects for common and hot-key text. Every call constructs a new object, so
 * callers never share an instance through this class.
 */
using DesktopPlayer.Resources.CommonResources;

namespace DesktopPlayer.Resources.Core
{
    public class CultureResources
    {
        public CommonResources.CommonResources GetResourceInstance()
        {
            return new CommonResources.CommonResources();
        }

        public  HotKeyResources.HotKeyResources GetHotKeyResourceInstance()
        {
            return new HotKeyResources.HotKeyResources();
        }
    }
}
