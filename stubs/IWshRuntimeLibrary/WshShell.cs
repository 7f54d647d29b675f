// Stand-in for the Windows Script Host Object Model (COM, IWshRuntimeLibrary): only the shortcut
// members AutoStart calls.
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
        public object CreateShortcut(string pathLink) { throw new System.NotImplementedException(); }
    }
}
