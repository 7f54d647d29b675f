using System.IO;
using System.Media;

namespace VELBELIX
{
    /// <summary>
    /// Plays one sound at a time: a default sound from the install folder's sfx/, or an aircraft's own
    /// sound from its folder under Common.AIRCRAFT_SFX_BASE_PATH. A new sound (the silent stop file
    /// included) ends the one playing.
    /// </summary>
    public static class SfxPlayer
    {
        private static SoundPlayer player;

        public static void Play(string file, bool isDefault, string aircraftLabel)
        {
            // Callers write Windows paths ("sfx\\misc\\init.wav").
            file = file.Replace('\\', Path.DirectorySeparatorChar);

            string path = isDefault ? Path.Combine(Common.BASE_VELBELIX_INSTALL_PATH, file) : Path.Combine(AircraftManager.AircraftManager.folderFor(aircraftLabel), file);

            if (player != null)
            {
                player.Stop();
            }

            player = new SoundPlayer(path);
            player.Play();
        }
    }
}
