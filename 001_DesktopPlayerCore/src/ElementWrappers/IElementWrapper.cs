/*
 * Contract for testing, adding and removing an element on an untyped object.
 */
namespace DesktopPlayer.Core.ElementWrappers
{
    public interface IElementWrapper
    {
        bool HasElement(object d);
        void AddElement(object d);
        void RemoveElement(object d);
    }

}
