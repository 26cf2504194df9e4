/*
 * Audio track of a name and an integer id, both fixed in the constructor.
 */
namespace DesktopPlayer.Models.Player
{
    public class AudioTrack
    {
        public AudioTrack(string name, int id)
        {
            this.Name = name;
            this.Id = id;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
    }
}
