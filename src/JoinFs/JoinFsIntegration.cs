using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using VELBELIX.JoinFs.Exceptions;
using VELBELIX.Properties;

namespace VELBELIX.JoinFs
{
    /// <summary>
    /// Starts and ends the JoinFS program (jfs_exe_path), joined to the hub Common.JOINFS_DN under
    /// the pilot's nickname. The program is found among the running processes by its file path.
    /// </summary>
    public class JoinFsIntegration
    {
        private DebugLogger logger;

        public JoinFsIntegration(DebugLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Called when the simulator connects: connect mode 0 leaves JoinFS to the menus.
        /// </summary>
        public void AutoConnect()
        {
            if (Settings.Default.jfs_connect_mode > 0)
            {
                connect();
            }
        }

        /// <summary>
        /// Connect from the menus, which do not catch: a missing program is shown here.
        /// </summary>
        public void CheckAndConnect()
        {
            try
            {
                connect();
            }
            catch (JoinFsClientNotFoundException exc)
            {
                MessageBox.Show(exc.Message, "JoinFS Client Not Found!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// ForceQuit closes JoinFS only when it is running.
        /// </summary>
        public void CheckAndDisconnect()
        {
            ForceQuit();
        }

        public void ForceQuit()
        {
            Process process = findProcess(Settings.Default.jfs_exe_path);

            if (process != null)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "Closing JoinFS.");
                process.Kill();
                process.WaitForExit(5000);
            }
        }

        public bool CheckIsRunningByProcessFilePath(string exePath)
        {
            return findProcess(exePath) != null;
        }

        public bool isClientAvailable()
        {
            return CheckIsRunningByProcessFilePath(Settings.Default.jfs_exe_path);
        }

        private void connect()
        {
            string exePath = Settings.Default.jfs_exe_path;

            if (!File.Exists(exePath))
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "JoinFS not found at " + exePath);
                throw new JoinFsClientNotFoundException("JoinFS could not be found at \"" + exePath + "\".\r\rPlease check its path in Edit > Live traffic > Preferences.");
            }

            if (CheckIsRunningByProcessFilePath(exePath))
            {
                this.logger.Line(DebugLogger.TYPE_APP, "JoinFS is already running.");
                return;
            }

            this.logger.Line(DebugLogger.TYPE_APP, "Starting JoinFS and joining " + Common.JOINFS_DN);
            Process.Start(new ProcessStartInfo(Path.GetFullPath(exePath), "-nickname \"" + Settings.Default.jfs_nickname + "\" -join " + Common.JOINFS_DN) { UseShellExecute = false });
        }

        /// <summary>
        /// Where there is a /proc (Linux), by the command line: a script runs as its interpreter's
        /// process, with its own path there. Elsewhere the program is its process's main module.
        /// </summary>
        private static Process findProcess(string exePath)
        {
            string fullPath = Path.GetFullPath(exePath);

            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    string cmdline = Path.Combine("/proc", process.Id.ToString(), "cmdline");

                    if (File.Exists(cmdline) ? Array.IndexOf(File.ReadAllText(cmdline).Split('\0'), fullPath) >= 0 :
                        string.Equals(process.MainModule.FileName, fullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return process;
                    }
                }
                catch (Exception)
                {
                    // Processes that are gone or not ours to inspect.
                }
            }

            return null;
        }
    }
}
