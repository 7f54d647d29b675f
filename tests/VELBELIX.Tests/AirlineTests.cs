using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VELBELIX.Airlines;
using VELBELIX.Properties;
using Xunit;

namespace VELBELIX.Tests
{
    public class AirlineTests
    {
        [Fact]
        public void SyncListsTheAirlinesAndTheChoiceBrandsTheWindowAfterARestart()
        {
            StandIns.LinkPilot();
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

                // An airline no longer in the cache is not kept as the choice.
                StandIns.Field<AirlineEntityListCache>(form, "airlineCache").Write("[]");
                StandIns.Field<ComboBox>(form, "cbxPilotOrg").SelectedIndex = 2;
                Assert.Equal("", Settings.Default.airline_active);
            }
            Settings.Default.airline_active = "";
            Settings.Default.airline_token = null;
            Settings.Default.va_enabled = false;
            Settings.Default.Save(); // the tests that Reload() would bring the choice back
        }
    }
}
