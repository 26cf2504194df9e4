/*
 * Origin of a media item: a file or a DVD.
 */
namespace DesktopPlayer.Models.Player
{
    public enum MediaItemType
    {
        File,
        DVD
    }
}
