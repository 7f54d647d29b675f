using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VELBELIX.Properties;

namespace VELBELIX.JoinFs
{
    /// <summary>
    /// Edit > Live traffic > Preferences: the JoinFS program, nickname, connect mode and switches.
    /// </summary>
    public class PreferencesForm : Form
    {
        /// <summary>
        /// jfs_connect_mode values: 0 never automatic; 3 also closes JoinFS on exit when it is kept running.
        /// </summary>
        private static readonly int[] connectModes = { 0, 1, 3 };

        private DebugLogger logger;
        private TextBox exePathBox = new TextBox();
        private TextBox nicknameBox = new TextBox();
        private ComboBox connectModeBox = new ComboBox();
        private CheckBox keepRunningBox = new CheckBox();
        private CheckBox connectMsgBox = new CheckBox();

        public PreferencesForm(DebugLogger logger)
        {
            this.logger = logger;

            Text = "Live Traffic Preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(500, 300);

            addLabel("JoinFS program:", 15);
            exePathBox.SetBounds(130, 12, 270, 23);
            exePathBox.Text = Settings.Default.jfs_exe_path;
            Button browse = new Button() { Text = "Browse...", Bounds = new Rectangle(405, 11, 80, 25) };
            browse.Click += browse_Click;

            addLabel("Nickname:", 47);
            nicknameBox.SetBounds(130, 44, 200, 23);
            nicknameBox.Text = Settings.Default.jfs_nickname;

            addLabel("Connect:", 79);
            connectModeBox.SetBounds(130, 76, 355, 23);
            connectModeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            connectModeBox.Items.AddRange(new object[] {
                "Never: connect from the Live traffic menu",
                "When the simulator connects",
                "When the simulator connects, and always close it when VELBELIX exits" });
            connectModeBox.SelectedIndex = Math.Max(0, Array.IndexOf(connectModes, Settings.Default.jfs_connect_mode));

            keepRunningBox.SetBounds(130, 108, 355, 23);
            keepRunningBox.Text = "Keep JoinFS running when the simulator disconnects";
            keepRunningBox.Checked = Settings.Default.jfs_disable_auto_disconnect;

            connectMsgBox.SetBounds(130, 134, 355, 23);
            connectMsgBox.Text = "Show the connect message in the simulator";
            connectMsgBox.Checked = Settings.Default.jfs_show_connect_msg;

            addLink("Get JoinFS", Common.JOINFS_WEBSITE_URL, 175);
            addLink("Learn more about live traffic", Common.LEARN_MORE_MAIN_JOINFS, 200);
            addLink("How to set up JoinFS", Common.CONFIG_JOINFS_FEATURE, 225);

            Button save = new Button() { Text = "Save", Bounds = new Rectangle(320, 260, 80, 28) };
            save.Click += save_Click;
            Button cancel = new Button() { Text = "Cancel", Bounds = new Rectangle(405, 260, 80, 28) };
            cancel.Click += (sender, e) => Close();
            AcceptButton = save;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { exePathBox, browse, nicknameBox, connectModeBox, keepRunningBox, connectMsgBox, save, cancel });
        }

        private void addLabel(string text, int y)
        {
            Controls.Add(new Label() { Text = text, Bounds = new Rectangle(15, y, 110, 20) });
        }

        private void addLink(string text, string url, int y)
        {
            LinkLabel link = new LinkLabel() { Text = text, Bounds = new Rectangle(130, y, 355, 20) };
            link.LinkClicked += (sender, e) => Process.Start(url);
            Controls.Add(link);
        }

        private void browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Find the JoinFS program";
                dialog.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
                dialog.FileName = exePathBox.Text;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    exePathBox.Text = dialog.FileName;
                }
            }
        }

        private void save_Click(object sender, EventArgs e)
        {
            Settings.Default.jfs_exe_path = exePathBox.Text.Trim();
            Settings.Default.jfs_nickname = nicknameBox.Text.Trim();
            Settings.Default.jfs_connect_mode = connectModes[connectModeBox.SelectedIndex];
            Settings.Default.jfs_disable_auto_disconnect = keepRunningBox.Checked;
            Settings.Default.jfs_show_connect_msg = connectMsgBox.Checked;
            Settings.Default.Save();

            this.logger.Line(DebugLogger.TYPE_APP, "JoinFS preferences saved.");
            Close();
        }
    }
}
