using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELBELIX.Airlines;
using VELBELIX.Properties;
using Xunit;

namespace VELBELIX.Tests
{
    public class AirlineTests
    {
        /// <summary>
        /// Links the stand-in's pilot and stores the token as the Preferences link does.
        /// </summary>
        internal static void LinkPilot()
        {
            string url = StandIns.Server();
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                string body = JsonConvert.SerializeObject(new { email = "ada@example.com", password = "secret", guid = Settings.Default.guid.ToString() });
                Settings.Default.live_token = (string)JObject.Parse(web.UploadString(url + "auth/sso/link", body))["token"];
            }
            Settings.Default.live_enabled = true;
        }

        [Fact]
        public void SyncListsTheAirlinesAndTheChoiceBrandsTheWindowAfterARestart()
        {
            LinkPilot();
            Settings.Default.va_enabled = true;
            Settings.Default.airline_active = "";
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            if (Directory.Exists(Common.DISK_CACHE_PATH)) Directory.Delete(Common.DISK_CACHE_PATH, true);

            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                StandIns.Call(form, "btnLoadOrgs_Click", form, EventArgs.Empty);
                var combo = StandIns.Field<ComboBox>(form, "cbxPilotOrg");
                Assert.Equal(new[] { "None (Personal Flight)", "[VLX] Velvet Lines", "[NRD] Nordkap Air" }, combo.Items.Cast<object>().Select(i => i.ToString()));
                Assert.True(File.Exists(Path.Combine(Common.DISK_CACHE_PATH, "VLX.png")));
                Assert.True(File.Exists(Path.Combine(Common.DISK_CACHE_PATH, "NRD.png")));
                combo.SelectedIndex = 1;
            }

            Assert.Equal("nrd-2b81e04d", new AirlineEntityListCache(new DebugLogger(Path.GetTempPath())).Get("NRD").token);
            using (var form = new MainForm(new string[0]))
            {
                Assert.Equal("VLX", form.activeAirline.abbr);
                Assert.Equal(600, form.Width);
                Assert.NotNull(StandIns.Field<PictureBox>(form, "pcbAirlineLogo").Image);
            }
            Settings.Default.airline_active = "";
            Settings.Default.airline_token = null;
            Settings.Default.va_enabled = false;
            Settings.Default.Save(); // the tests that Reload() would bring the choice back
        }
    }
}
