using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using VELBELIX.JoinFs;
using VELBELIX.JoinFs.Exceptions;
using VELBELIX.Properties;
using Xunit;

namespace VELBELIX.Tests
{
    public class JoinFsTests : IDisposable
    {
        private readonly string standIn = Path.Combine(StandIns.RepoRoot, "stubs", "joinfs", "joinfs");
        /// <summary>
        /// Each instance gets a new log name, so no test reads another test's launches.
        /// </summary>
        private readonly string standInLog = Path.Combine(Path.GetTempPath(), "joinfs-" + Guid.NewGuid().ToString("N") + ".log");

        public JoinFsTests()
        {
            Environment.SetEnvironmentVariable("JOINFS_STANDIN_LOG", standInLog);
            Settings.Default.live_enabled = true;
            Settings.Default.jfs_exe_path = standIn;
            Settings.Default.jfs_nickname = "Test Pilot";
        }

        public void Dispose()
        {
            Settings.Default.Reload();
        }

        [Fact]
        public void ConnectFromTheMenuStartsJoinFsOnTheHubAndDisconnectEndsIt()
        {
            using (var form = new MainForm(new string[0]))
            {
                StandIns.Call(form, "connectToolStripMenuItem_Click", form, EventArgs.Empty);
                for (int i = 0; i < 100 && !File.Exists(standInLog); i++) Thread.Sleep(100);
                JArray args = JArray.Parse(File.ReadAllLines(standInLog)[0]);
                // JoinFS is started with the nickname from settings and told to join the hub.
                Assert.Equal(new[] { "-nickname", "Test Pilot", "-join", Common.JOINFS_DN }, args.ToObject<string[]>());

                // The status check is what enables disconnect and disables connect while the
                // program runs.
                StandIns.Call(form, "CheckForJoinFSStatus", form, EventArgs.Empty);
                Assert.True(StandIns.Field<ToolStripMenuItem>(form, "disconnectToolStripMenuItem").Enabled);
                Assert.False(StandIns.Field<ToolStripMenuItem>(form, "connectToolStripMenuItem").Enabled);

                // Already running: a second connect starts no second copy.
                StandIns.Call(form, "connectToolStripMenuItem_Click", form, EventArgs.Empty);
                StandIns.Call(form, "disconnectToolStripMenuItem_Click", form, EventArgs.Empty);
                // One line means one launch: the second connect did not start another copy.
                Assert.Single(File.ReadAllLines(standInLog));
                Assert.False(new JoinFsIntegration(new DebugLogger(Path.GetTempPath())).CheckIsRunningByProcessFilePath(standIn));
            }
        }

        [Fact]
        public void LiveTrafficShowsOnceLinkedInPreferencesWithoutARestart()
        {
            StandIns.Server();
            // Live reporting starts off, as for a pilot who has not linked yet.
            Settings.Default.live_enabled = false;
            using (var form = new MainForm(new string[0]))
            {
                var liveTraffic = StandIns.Field<ToolStripMenuItem>(form, "liveTrafficToolStripMenuItem");
                Assert.False(liveTraffic.Available);

                var prefs = StandIns.OpenPreferences(form);
                StandIns.Field<TextBox>(prefs, "txtEmail").Text = "ada@example.com";
                StandIns.Field<TextBox>(prefs, "txtPassword").Text = "secret";
                StandIns.Call(prefs, "link");
                // Saving the preferences updates the menu at once, on the same form.
                StandIns.SavePreferences(prefs);
                Assert.True(liveTraffic.Available);
                // Once the pilot is linked, connecting is offered as well.
                StandIns.Call(form, "CheckForJoinFSStatus", form, EventArgs.Empty);
                Assert.True(StandIns.Field<ToolStripMenuItem>(form, "connectToolStripMenuItem").Enabled);

                prefs = StandIns.OpenPreferences(form);
                StandIns.Call(prefs, "unlink");
                StandIns.SavePreferences(prefs);
                Assert.False(liveTraffic.Available);
            }
        }

        [Fact]
        public void PreferencesOpenOnlyOnce()
        {
            using (var form = new MainForm(new string[0]))
            {
                StandIns.Call(form, "preferencesToolStripMenuItem3_Click", form, EventArgs.Empty);
                // DoEvents lets the first window open before the second click, which then finds it
                // instead of opening another.
                Application.DoEvents();
                StandIns.Call(form, "preferencesToolStripMenuItem3_Click", form, EventArgs.Empty);
                Application.DoEvents();
                var open = Application.OpenForms.OfType<VELBELIX.JoinFs.PreferencesForm>().ToList();
                Assert.Single(open);
                open[0].Close();
            }
        }

        [Fact]
        public void AutoConnectFollowsTheConnectModeAndReportsAMissingProgram()
        {
            var joinFs = new JoinFsIntegration(new DebugLogger(Path.GetTempPath()));

            Settings.Default.jfs_connect_mode = 0;
            joinFs.AutoConnect();
            // Mode 0 starts nothing, so no client becomes available.
            Assert.False(joinFs.isClientAvailable());

            Settings.Default.jfs_connect_mode = 1;
            Settings.Default.jfs_exe_path = Path.Combine(Path.GetTempPath(), "no-such-dir", "JoinFS.exe");
            // Mode 1 tries to start the program and throws when the file is missing, with the path
            // in the message.
            var exc = Assert.Throws<JoinFsClientNotFoundException>(() => joinFs.AutoConnect());
            Assert.Contains(Settings.Default.jfs_exe_path, exc.Message);
        }

        [Fact]
        public void FeatureCanBeUsedNeedsTheLinkedAccountProgramAndNickname()
        {
            // True here because the constructor set all three settings; each case below breaks one
            // of them.
            Assert.True(JoinFSHelper.FeatureCanBeUsed());

            Settings.Default.live_enabled = false;
            Assert.False(JoinFSHelper.FeatureCanBeUsed());

            Settings.Default.live_enabled = true;
            Settings.Default.jfs_exe_path = "";
            Assert.False(JoinFSHelper.FeatureCanBeUsed());

            Settings.Default.jfs_exe_path = standIn;
            // A nickname of only whitespace counts as none.
            Settings.Default.jfs_nickname = " ";
            Assert.False(JoinFSHelper.FeatureCanBeUsed());
        }
    }
}
