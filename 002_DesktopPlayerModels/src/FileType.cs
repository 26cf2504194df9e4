/*
 * Kinds of recent-file entry: a file, a folder or a disk.
 */
namespace DesktopPlayer.Models
{
    public enum FileType
    {
        File,
        Folder,
        Disk
    }
}
