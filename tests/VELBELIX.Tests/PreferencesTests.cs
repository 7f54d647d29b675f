using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using VELBELIX.Properties;
using Xunit;

namespace VELBELIX.Tests
{
    public class PreferencesTests
    {
        private static PreferencesForm unlinkedForm()
        {
            Settings.Default.live_enabled = false;
            Settings.Default.live_token = "";
            Settings.Default.live_email = "";
            return new PreferencesForm();
        }

        [Fact]
        public void LinksAndUnlinksTheAccount()
        {
            string server = StandIns.Server();
            using (var form = unlinkedForm())
            {
                StandIns.Field<TextBox>(form, "txtEmail").Text = "ada@example.com";
                StandIns.Field<TextBox>(form, "txtPassword").Text = "secret";
                StandIns.Call(form, "link");
                Assert.True(Settings.Default.live_enabled);
                Assert.Equal("ada@example.com", Settings.Default.live_email);
                // The token is kept so the unlink request can later be checked to carry the same
                // one.
                string token = Settings.Default.live_token;
                Assert.NotEqual("", token);

                var requests = JArray.Parse(new WebClient().DownloadString(server + "_stand-in/requests"));
                // Last picks the newest link request, because earlier tests in the run write to
                // the same request log.
                var sent = requests.Last(r => (string)r["path"] == "/auth/sso/link")["body"];
                // The posted body carries the installation guid from settings alongside the
                // password.
                Assert.Equal(Settings.Default.guid.ToString(), (string)sent["guid"]);
                Assert.Equal("secret", (string)sent["password"]);

                StandIns.Call(form, "unlink");
                Assert.False(Settings.Default.live_enabled);
                Assert.Equal("", Settings.Default.live_token);
                Assert.Equal("", Settings.Default.live_email);
                requests = JArray.Parse(new WebClient().DownloadString(server + "_stand-in/requests"));
                Assert.Equal(token, (string)requests.Last(r => (string)r["path"] == "/auth/sso/unlink")["body"]["token"]);
            }
        }

        [Fact]
        public void RefusesEmptyFieldsWrongAnswersAndMissingFolders()
        {
            string server = StandIns.Server();
            using (var form = unlinkedForm())
            {
                StandIns.Field<TextBox>(form, "txtEmail").Text = "ada@example.com";
                // With the password box empty, link refuses and names the missing field, and
                // nothing is saved.
                Assert.Contains("password", (string)StandIns.Call(form, "link"));
                Assert.False(Settings.Default.live_enabled);

                // A server that has no such route answers 404: nothing is saved.
                StandIns.Field<TextBox>(form, "txtPassword").Text = "secret";
                // The finally puts the base URL back even if the assert fails, because every later
                // test reads the same process-wide variable.
                Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", server + "nowhere/");
                try { Assert.Contains("could not be linked", (string)StandIns.Call(form, "link")); }
                finally { Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", server); }
                Assert.False(Settings.Default.live_enabled);
                Assert.Equal("", Settings.Default.live_token);

                // Clearing screenshot_path first lets the later empty-string check show that a
                // refused save leaves the setting untouched.
                Settings.Default.screenshot_path = "";
                StandIns.Field<TextBox>(form, "txtScreenshots").Text = "/no/such/folder";
                Assert.Contains("does not exist", (string)StandIns.Call(form, "save"));
                Assert.Equal("", Settings.Default.screenshot_path);
            }
        }

        [Fact]
        public void StartWithWindowsWritesAndRemovesTheShortcut()
        {
            // The shortcut is expected under ApplicationData/autostart, named after
            // AutoStart.APP_NAME, and deleting it first keeps a leftover from an earlier run from
            // passing the test.
            string shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "autostart", AutoStart.APP_NAME + ".lnk");
            File.Delete(shortcut);
            using (var form = new PreferencesForm())
            {
                // switches maps setting names to their checkboxes, and its app_auto_start entry
                // drives the setting of the same name that save writes.
                var autoStart = StandIns.Field<System.Collections.Generic.Dictionary<string, CheckBox>>(form, "switches")["app_auto_start"];
                autoStart.Checked = true;
                Assert.Null(StandIns.Call(form, "save"));
                Assert.True(Settings.Default.app_auto_start);
                // The shortcut is a text file, and its TargetPath line must name the running
                // executable.
                Assert.Contains("TargetPath=" + Application.ExecutablePath, File.ReadAllText(shortcut));

                autoStart.Checked = false;
                StandIns.Call(form, "save");
                Assert.False(File.Exists(shortcut));
            }
        }
    }
}
