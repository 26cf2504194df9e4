/*
 * Subtitle known either by path or by numeric id. The path constructor sets IsMediaSubtitle false
 * and leaves ID at zero, while the id constructor sets it true and leaves Path null, so check
 * IsMediaSubtitle before reading either.
 */
namespace DesktopPlayer.Models.Player
{
    public class Subtitle
    {
        public Subtitle(string name, string path)
        {
            this.Name = name;
            this.Path = path;
            this.IsMediaSubtitle = false;
        }

        public Subtitle(string name, int id)
        {
            this.Name = name;
            this.ID = id;
            this.IsMediaSubtitle = true;
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public string Path { get; private set; }
        public bool IsMediaSubtitle { get; private set; }
    }
}
