/*
 * Recent-file entry of a path and a FileType, compared by value so equal entries match in
 * collections.
 */
namespace DesktopPlayer.Models
{
    public class RecentFile
    {
        public FileType Type { get; set; }
        public string Path { get; set; }

        public override bool Equals(object obj)
        {
            bool isEqual = false;
            RecentFile recentItem = obj as RecentFile;

            if (recentItem != null)
            {
                // String.Equals here is ordinal and case-sensitive, so paths differing only in
                // letter case count as different entries.
                isEqual = this.Path.Equals(recentItem.Path) && this.Type == recentItem.Type;
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Type times 397 is XORed with the path hash, unchecked lets the product wrap
                // instead of throwing, and a null Path adds 0.
                return ((int)this.Type * 397) ^ (this.Path != null ? this.Path.GetHashCode() : 0);
            }
        }
    }
}
