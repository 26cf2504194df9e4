/*
 * Update description: a version, an address and an MD5 hash.
 */
namespace DesktopPlayer.Models
{
    public class UpdateInfo
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public string MD5Hash { get; set; }
    }
}
