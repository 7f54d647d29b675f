/*
 * Builds a fixed-size preferences dialog from one scrolling top-down panel: an account box, then
 * headed groups of check boxes each tied by name to a bool setting, then a screenshot folder row,
 * with Save and Cancel docked below. Linking and unlinking post JSON to the server through post,
 * and they save the live settings at once when the server agrees, independent of Save. Save writes
 * every check box, both seconds boxes and the folder back to the settings, updates the startup
 * shortcut, saves and closes. Cancel closes without writing any of those. The settings are read
 * only in the constructor, so the controls show the values from when the window opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELBELIX.Properties;

namespace VELBELIX
{
    /// <summary>
    /// Edit > Preferences: links the client to an EldaVik account and holds every switch the client
    /// reads. The account is saved as soon as it is linked or unlinked; the switches only when the
    /// pilot saves. MainForm re-applies its state when this window closes.
    /// </summary>
    public class PreferencesForm : Form
    {
        /// <summary>
        /// With WrapContents off and AutoScroll on, every group stays in one column and the panel
        /// scrolls vertically once the groups are taller than the window.
        /// </summary>
        private FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private TextBox txtEmail = new TextBox { Width = 220 };
        private TextBox txtPassword = new TextBox { Width = 220, UseSystemPasswordChar = true };
        private Button btnLink = new Button { Text = "Link" };
        private Button btnUnlink = new Button { Text = "Unlink" };
        private Label lblAccount = new Label { AutoSize = true, BackColor = Color.Transparent };
        private TextBox txtScreenshots = new TextBox { Width = 300 };
        /// <summary>
        /// Both seconds boxes accept 1 to 60; addSwitch clamps the stored value into this range
        /// first, because assigning a NumericUpDown a value outside Minimum..Maximum throws.
        /// </summary>
        private NumericUpDown numTakeoff = new NumericUpDown { Minimum = 1, Maximum = 60, Width = 50 };
        private NumericUpDown numLanding = new NumericUpDown { Minimum = 1, Maximum = 60, Width = 50 };
        /// <summary>
        /// Maps each setting name to its check box; save walks this map, so any switch added
        /// through addSwitch is written back without further code.
        /// </summary>
        private Dictionary<string, CheckBox> switches = new Dictionary<string, CheckBox>();

        public PreferencesForm()
        {
            Text = "Preferences";
            Size = new Size(460, 640);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;

            // Account
            panel.Controls.Add(new PictureBox { Image = Resources.eldavik_auth_banner, Size = new Size(400, 80), SizeMode = PictureBoxSizeMode.Zoom });
            // Controls in the account box sit at fixed pixel positions over a stretched background
            // image, and the labels use a transparent back colour so the image shows through.
            Panel account = new Panel { Size = new Size(400, 150), BackgroundImage = Resources.velbelix_auth_background, BackgroundImageLayout = ImageLayout.Stretch };
            account.Controls.Add(new Label { Text = "E-mail:", Location = new Point(8, 11), AutoSize = true, BackColor = Color.Transparent });
            account.Controls.Add(txtEmail);
            txtEmail.Location = new Point(80, 8);
            account.Controls.Add(new Label { Text = "Password:", Location = new Point(8, 39), AutoSize = true, BackColor = Color.Transparent });
            account.Controls.Add(txtPassword);
            txtPassword.Location = new Point(80, 36);
            btnLink.Location = new Point(80, 64);
            btnLink.Click += btnLink_Click;
            account.Controls.Add(btnLink);
            btnUnlink.Location = new Point(160, 64);
            btnUnlink.Click += btnUnlink_Click;
            account.Controls.Add(btnUnlink);
            lblAccount.Location = new Point(8, 96);
            account.Controls.Add(lblAccount);
            LinkLabel lnkRegister = new LinkLabel { Text = "Create an account", Location = new Point(8, 122), AutoSize = true, BackColor = Color.Transparent };
            // Each link opens the server base address plus its path through the shell, normally in
            // the default browser.
            lnkRegister.LinkClicked += (s, e) => Process.Start(Common.BASE_URL + Common.REGISTRATION_URI);
            account.Controls.Add(lnkRegister);
            LinkLabel lnkForgot = new LinkLabel { Text = "Forgot your password?", Location = new Point(160, 122), AutoSize = true, BackColor = Color.Transparent };
            lnkForgot.LinkClicked += (s, e) => Process.Start(Common.BASE_URL + Common.FORGOT_PASSWORD_URI);
            account.Controls.Add(lnkForgot);
            panel.Controls.Add(account);
            // Runs only after the account controls exist, so the label and the enabled state of
            // the boxes and buttons match the stored link state from the start.
            showAccount();

            addHeading("Start-up");
            addSwitch("app_auto_start", "Start with Windows, minimised to the tray");
            addSwitch("app_auto_close", "Close when the simulator closes");
            addSwitch("app_auto_updates", "Check for updates automatically");

            addHeading("Window");
            addSwitch("app_topmost", "Always on top");
            addSwitch("dark_mode_enabled", "Dark mode");
            addSwitch("va_enabled", "Show the virtual airline box");
            addSwitch("dsiable_achievements_menu_item", "Hide the achievements menu item");

            addHeading("Data Connector");
            addSwitch("api_services_enabled", "Enable the Data Connector (local web API)");

            addHeading("Flights");
            addSwitch("disable_logging_short", "Ignore short flights (under 15 minutes)");
            addSwitch("sim_no_upload_touchgo", "Hold touch-and-go landing reports");
            addSwitch("log_landings_to_csv", "Log landings to a CSV file");

            addHeading("Simulator notices");
            // These two switches also get a seconds box on the same row, filled from the stored
            // seconds setting.
            addSwitch("sim_notify_takeoff", "Takeoff, shown for seconds:", numTakeoff, Settings.Default.sim_notsec_takeoff);
            addSwitch("sim_notify_landing", "Landing, shown for seconds:", numLanding, Settings.Default.sim_notsec_landing);
            addSwitch("sim_notify_new_flight", "New flight");

            addHeading("Sounds");
            addSwitch("sim_play_sfx", "Cheers for good landings");
            addSwitch("sim_play_bad_sfx", "Screams for bad landings");
            addSwitch("sim_play_arrival_sfx", "Arrival announcement");
            addSwitch("sim_play_pushback_sfx", "Pushback announcement");
            addSwitch("sim_sfx_disable_light", "No sounds in light aircraft");

            addHeading("Screenshot folder (geotagging)");
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true };
            txtScreenshots.Text = Settings.Default.screenshot_path;
            row.Controls.Add(txtScreenshots);
            Button btnBrowse = new Button { Text = "Browse..." };
            btnBrowse.Click += btnBrowse_Click;
            row.Controls.Add(btnBrowse);
            panel.Controls.Add(row);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "Cancel" };
            btnCancel.Click += (s, e) => Close();
            buttons.Controls.Add(btnCancel);
            Button btnSave = new Button { Text = "Save" };
            btnSave.Click += btnSave_Click;
            buttons.Controls.Add(btnSave);

            Controls.Add(panel);
            // Added after the Fill panel, so the button row docks first and the panel fills only
            // the space above it. RightToLeft flow puts Cancel, added first, at the right edge
            // with Save to its left.
            Controls.Add(buttons);
        }

        private void addHeading(string text)
        {
            // Uses a bold copy of the form font and a larger top margin to separate each group
            // from the one above.
            panel.Controls.Add(new Label { Text = text, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 10, 3, 3) });
        }

        /// <summary>
        /// A check box bound by name to a bool setting, optionally followed by its seconds box.
        /// </summary>
        private void addSwitch(string setting, string text, NumericUpDown seconds = null, int value = 0)
        {
            // The setting is looked up by name through the settings indexer and cast to bool, so
            // the name must belong to an existing bool setting; an unknown name or a non-bool
            // value throws while the window is built.
            CheckBox cbx = new CheckBox { Text = text, AutoSize = true, Checked = (bool)Settings.Default[setting] };
            switches[setting] = cbx;
            if (seconds == null)
            {
                panel.Controls.Add(cbx);
                return;
            }
            // Clamps the stored value into the box's range: for example, a stored 0 shows as 1 and
            // a stored 90 as 60. The clamped value is what save writes back.
            seconds.Value = Math.Max(seconds.Minimum, Math.Min(seconds.Maximum, value));
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true };
            row.Controls.Add(cbx);
            row.Controls.Add(seconds);
            panel.Controls.Add(row);
        }

        private void showAccount()
        {
            // live_enabled alone decides what is shown. While linked, the e-mail, password and
            // Link controls are disabled and only Unlink is enabled; when not linked, the reverse.
            bool linked = Settings.Default.live_enabled;
            lblAccount.Text = linked ? "Linked to EldaVik as " + Settings.Default.live_email : "Not linked to an EldaVik account.";
            txtEmail.Enabled = txtPassword.Enabled = btnLink.Enabled = !linked;
            btnUnlink.Enabled = linked;
        }

        private void btnLink_Click(object sender, EventArgs e)
        {
            // link and unlink return a message in every outcome, so each click shows exactly one
            // box, whether it succeeded or not.
            MessageBox.Show(this, link(), "EldaVik account", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnUnlink_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, unlink(), "EldaVik account", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Links the account in the e-mail and password boxes. Returns the text shown to the pilot;
        /// the three live settings are saved only when the server accepts the link.
        /// </summary>
        private string link()
        {
            // The e-mail is checked after trimming but the password as typed, so a password made
            // only of spaces passes and is sent.
            if (txtEmail.Text.Trim() == "" || txtPassword.Text == "")
            {
                return "Please enter the e-mail address and password of your EldaVik account.";
            }
            // Sends the trimmed e-mail, the password and the install's guid. post returns null on
            // a network or HTTP error, and on a body that is not a JSON object.
            JObject answer = post(Common.LINK_API_URI, new JObject(
                new JProperty("email", txtEmail.Text.Trim()),
                new JProperty("password", txtPassword.Text),
                new JProperty("guid", Settings.Default.guid.ToString())
            ));
            // Accepted only when error is present and exactly false and a non-empty token comes
            // back. A missing error key reads as null and is refused.
            if (answer == null || answer.Value<bool?>("error") != false || String.IsNullOrEmpty(answer.Value<string>("token")))
            {
                return "The client could not be linked: please check your e-mail address and password and try again.";
            }
            // Saved at once without waiting for Save; the password box is cleared and the password
            // is never stored.
            Settings.Default.live_enabled = true;
            Settings.Default.live_token = answer.Value<string>("token");
            Settings.Default.live_email = txtEmail.Text.Trim();
            Settings.Default.Save();
            txtPassword.Text = "";
            showAccount();
            return "The client is now linked to your EldaVik account.";
        }

        /// <summary>
        /// Unlinks the account; the three live settings are cleared only when the server agrees.
        /// </summary>
        private string unlink()
        {
            // Identifies the link by the guid and the stored token; the e-mail is not sent.
            JObject answer = post(Common.UNLINK_API_URI, new JObject(
                new JProperty("guid", Settings.Default.guid.ToString()),
                new JProperty("token", Settings.Default.live_token)
            ));
            // Any answer other than error: false, no answer included, leaves the local link in
            // place, so the client stays linked when the server cannot be reached.
            if (answer == null || answer.Value<bool?>("error") != false)
            {
                return "The client could not be unlinked, please try again later.";
            }
            Settings.Default.live_enabled = false;
            Settings.Default.live_token = "";
            Settings.Default.live_email = "";
            Settings.Default.Save();
            showAccount();
            return "The client is no longer linked to an EldaVik account.";
        }

        /// <summary>
        /// POSTs JSON to a path under Common.BASE_URL; null when there is no 200 JSON answer.
        /// </summary>
        private JObject post(string uri, JObject data)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(Common.BASE_URL + uri);
            // The 30000 ms timeout covers getting the request stream and the response; the call
            // runs on the UI thread, which waits meanwhile.
            httpRequest.Timeout = 30000;
            httpRequest.Method = "POST";
            httpRequest.Headers["X-Client-Guid"] = Settings.Default.guid.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";
            try
            {
                // The writer's default UTF-8 encoding matches the charset in ContentType, and
                // disposing it closes the request stream before GetResponse reads the reply.
                using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    streamWriter.Write(data.ToString());
                }
                // GetResponse throws WebException for error status codes and network failures, and
                // JObject.Parse throws a JsonException for malformed or non-object bodies; the
                // filter turns both into null, while any other exception propagates.
                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
                {
                    return JObject.Parse(streamReader.ReadToEnd());
                }
            }
            catch (Exception excep) when (excep is WebException || excep is JsonException)
            {
                return null;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Opens at the folder currently typed, and the text box changes only when the pilot
            // confirms with OK.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = txtScreenshots.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtScreenshots.Text = dialog.SelectedPath;
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A non-null result is a refusal: the window stays open with the warning so the pilot
            // can correct the folder.
            string error = save();
            if (error != null)
            {
                MessageBox.Show(this, error, "Preferences", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Close();
        }

        /// <summary>
        /// Writes every switch, the notice seconds and the screenshot folder, sets or removes the
        /// startup shortcut, and saves. Returns the refusal text, or null once saved.
        /// </summary>
        private string save()
        {
            // An empty folder is allowed and saved as empty; only a non-empty path that does not
            // exist is refused. The check runs before any setting is written, so a refusal changes
            // nothing.
            if (txtScreenshots.Text != "" && !Directory.Exists(txtScreenshots.Text))
            {
                return "The screenshot folder " + txtScreenshots.Text + " does not exist.";
            }
            foreach (KeyValuePair<string, CheckBox> kvp in switches)
            {
                // Writes each box back under the same name it was read from.
                Settings.Default[kvp.Key] = kvp.Value.Checked;
            }
            Settings.Default.sim_notsec_takeoff = (int)numTakeoff.Value;
            Settings.Default.sim_notsec_landing = (int)numLanding.Value;
            Settings.Default.screenshot_path = txtScreenshots.Text;
            // Uses the value just copied from its check box, before the settings are saved to
            // disk.
            AutoStart.setAutostart(Settings.Default.app_auto_start);
            Settings.Default.Save();
            return null;
        }
    }
}
