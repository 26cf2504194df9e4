/*
 * Exposes subtitle, audio and video format lists taken from resources and builds a file-dialog
 * filter from them. The lists are read once, when the static fields are initialized, so later
 * changes to the resources are not picked up by these properties or the filter.
 */
using System.Text;
using DesktopPlayer.Resources.CommonResources;
using DesktopPlayer.Resources.MediaTypesResources;

namespace DesktopPlayer.Models
{
    public static class SupportedMediaTypes
    {
        private static readonly string subtitleFormats = MediaTypesResources.SubtitleFormats;
        private static readonly string audioFormats = MediaTypesResources.AudioFormats;
        private static readonly string videoFormats = MediaTypesResources.VideoFormats;

        public static string SubtitleFormats
        {
            get
            {
                return subtitleFormats;
            }
        }

        public static string AudioFormats
        {
            get
            {
                return audioFormats;
            }
        }

        public static string VideoFormats
        {
            get
            {
                return videoFormats;
            }
        }

        public static string GetFilter()
        {
            // Builds three description|pattern pairs joined by '|': all files, with audio and
            // video patterns joined by ';', then video files, then audio files. With audio "*.mp3"
            // and video "*.mp4" the result is
            // AllFiles|*.mp3;*.mp4|VideoFiles|*.mp4|AudioFiles|*.mp3; subtitle formats are not
            // included.
            StringBuilder builder = new StringBuilder();
            builder.Append(CommonResources.AllFiles);
            builder.Append("|");
            builder.Append(audioFormats);
            builder.Append(';');
            builder.Append(videoFormats);
            builder.Append("|");
            builder.Append(CommonResources.VideoFiles);
            builder.Append("|");
            builder.Append(videoFormats);
            builder.Append("|");
            builder.Append(CommonResources.AudioFiles);
            builder.Append("|");
            builder.Append(audioFormats);

            return builder.ToString();
        }
    }
}
