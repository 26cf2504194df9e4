/*
 * Playback states a media item can be in, including Error.
 */
namespace DesktopPlayer.Models.Player
{
    public enum MediaState
    {
        NothingSpecial,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Ended,
        Error
    }
}
