/*
 * Kinds of menu entry: Separator, CommonItem, Audio, Sub and Language.
 */
namespace DesktopPlayer.Models.Menu
{
    public enum MenuItemType
    {
        Separator,
        CommonItem,
        Audio,
        Sub,
        Language
    }
}
