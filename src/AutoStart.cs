/*
 * Turns launching at user sign-in on or off by keeping a shortcut to the executable in the user's
 * Startup folder. removeOldAutoStart runs a one-time migration gated by a saved setting. If the
 * older Run registry value exists, it is deleted and replaced with the shortcut. The flag is then
 * cleared and saved so the migration is not repeated.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace VELBELIX
{
    class AutoStart
    {
        public const string APP_NAME = "VELBELIX Client";

        public static void removeOldAutoStart()
        {
            if (Properties.Settings.Default.migrate_autostart)
            {
                bool untick = false;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                if (key.GetValue(AutoStart.APP_NAME) != null)
                {
                    untick = true;
                    key.DeleteValue(AutoStart.APP_NAME, false);
                }
                key.Close();

                // The shortcut is created only if a registry entry was actually removed, so users
                // who had autostart off stay off.
                if (untick)
                {
                    AutoStart.setAutostart(true);
                }
                Properties.Settings.Default.migrate_autostart = false;
                Properties.Settings.Default.Save();
            }
        }
        public static void setAutostart(bool autostart)
        {
            //Autostart via a shortcut in the startup folder
            IWshRuntimeLibrary.WshShell wshShell = new IWshRuntimeLibrary.WshShell();
            string startupFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (startupFolderPath == "")
            {
                // Mono has no Startup folder: the per-user autostart folder takes its place.
                startupFolderPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "autostart")).FullName;
            }

            if (autostart == true)
            {
                // The shortcut is named after Application.ProductName, and an existing one is left
                // as it is, so repeated calls create nothing new.
                if (!System.IO.File.Exists(Path.Combine(startupFolderPath, Application.ProductName + ".lnk")))
                {
                    IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(Path.Combine(startupFolderPath, Application.ProductName + ".lnk"));
                    shortcut.TargetPath = Application.ExecutablePath;
                    shortcut.WorkingDirectory = Application.StartupPath;
                    shortcut.Description = "Launch VELBELIX Client";
                    shortcut.Save();
                }
            }
            else
            {
                // Turning autostart off deletes that same file only if it exists, so a second call
                // does nothing more.
                if (System.IO.File.Exists(Path.Combine(startupFolderPath, Application.ProductName + ".lnk")))
                {
                    System.IO.File.Delete(Path.Combine(startupFolderPath, Application.ProductName + ".lnk"));
                }
            }
        }
    }
}
