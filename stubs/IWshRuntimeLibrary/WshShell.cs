// Stand-in for the Windows Script Host Object Model (COM, IWshRuntimeLibrary): only the shortcut
// members AutoStart calls. Save writes the shortcut as a small ini-like text file (no Windows
// shell link format here) holding the target, working directory and description.
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>
        /// Like the real one, nothing is written until Save is called.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }

        public void Save()
        {
            System.IO.File.WriteAllText(fullName, "[Shortcut]\nTargetPath=" + TargetPath + "\nWorkingDirectory=" + WorkingDirectory + "\nDescription=" + Description + "\n");
        }
    }
}
