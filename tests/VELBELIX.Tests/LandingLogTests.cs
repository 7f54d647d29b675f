using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using VELBELIX.LandingCsvRecorder;
using VELBELIX.Properties;
using Xunit;

namespace VELBELIX.Tests
{
    public class LandingLogTests
    {
        private static DebugLogger Logger()
        {
            return new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-tests-log"));
        }

        /// <summary>
        /// The parked aircraft rolling at 130 kts on the ground, with the given raw vertical speed
        /// (m/s * 256) and g force (* 625).
        /// </summary>
        private static string Touchdown(int vsi, int g)
        {
            // Offsets not set here keep their parked values.
            JObject sim = JObject.Parse(File.ReadAllText(Path.Combine(StandIns.RepoRoot, "stubs", "FSUIPC", "parked.json")));
            sim["0x02B4"] = 4382855;
            sim["0x02C8"] = vsi;
            sim["0x11BA"] = g;
            return sim.ToString();
        }

        [Fact]
        public void LandingsThroughMainFormAreRatedAndLoggedOnlyWithTheSettingOn()
        {
            StandIns.Server();
            File.Delete(CsvWriter.FilePath);
            // -156 / 256 is about -0.61 m/s, or -120 fpm, and 688 / 625 is 1.10 g: the values the
            // first CSV row holds.
            string sim = StandIns.Simulator(Touchdown(-156, 688));
            Settings.Default.log_landings_to_csv = true;
            try
            {
                using (var form = new MainForm(new string[0]))
                {
                    form.Show();
                    StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                    StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                    StandIns.Call(form, "aircraftHasLanded");
                    Assert.Equal("!Remarkable", StandIns.Field<TextBox>(form, "txtRating").Text);

                    // Rewriting the same file changes what the next tick reads: -910 / 256 is
                    // about -3.55 m/s, or -700 fpm, which rates Very Hard.
                    File.WriteAllText(sim, Touchdown(-910, 688));
                    StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                    StandIns.Call(form, "aircraftHasLanded");
                    Assert.Equal("!Very Hard", StandIns.Field<TextBox>(form, "txtRating").Text);
                    // Text the form sends to the simulator ends up in a .written file beside the
                    // state file.
                    Assert.Contains("Very Hard landing at -700 fpm", File.ReadAllText(sim + ".written"));

                    Settings.Default.log_landings_to_csv = false;
                    // This landing is rated with the setting off, so no row is written for it.
                    StandIns.Call(form, "aircraftHasLanded");
                }
            }
            finally
            {
                Settings.Default.log_landings_to_csv = false;
            }

            var rows = CsvWriter.readRows();
            // The header row plus the two landings made with the setting on.
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "-120", "1.10", "Remarkable" }, new[] { rows[1][3], rows[1][4], rows[1][5] });
            // Column 9 holds the aircraft title taken from the simulator state.
            Assert.Equal(new[] { "-700", "Very Hard", "Airbus A320 Neo Asobo" }, new[] { rows[2][3], rows[2][5], rows[2][9] });
        }

        [Fact]
        public void ValuesWithCommasAndQuotesReadBackWhole()
        {
            File.Delete(CsvWriter.FilePath);
            using (var form = new LandingsLogForm(Logger()))
            {
                // With no file, the list shows one placeholder item instead of rows.
                Assert.StartsWith("No landings", StandIns.Field<ListView>(form, "list").Items[0].Text);
            }

            // The name and the g force contain commas and quotes, which must be quoted in the file
            // to read back as single fields.
            new CsvWriter().writeLandingToFile("Smith, \"Ace\" Jet", "G-ABCD", "-120", "1,10", "Remarkable", "140", "2.5", "0", "Sim Jet");
            using (var form = new LandingsLogForm(Logger()))
            {
                var list = StandIns.Field<ListView>(form, "list");
                Assert.Equal(10, list.Columns.Count);
                Assert.Single(list.Items);
                // Sub-item 1 holds the first argument to writeLandingToFile and sub-item 9 the
                // last, with column 0 before them.
                Assert.Equal("Smith, \"Ace\" Jet", list.Items[0].SubItems[1].Text);
                Assert.Equal("1,10", list.Items[0].SubItems[4].Text);
                Assert.Equal("Sim Jet", list.Items[0].SubItems[9].Text);
            }
        }
    }
}
