/*
 * Repeat modes for playback: no repeat, Single or All.
 */
namespace DesktopPlayer.Models.Player
{
    public enum PlayerRepeatMode
    {
        None,
        Single,
        All
    }
}
