/*
 * Checks how ScoreCalculator turns a touchdown's fpm and g force into a rating under the default
 * AircraftProfile. Also checks how AircraftManager picks a profile by aircraft label from a folder
 * per label under Common.AIRCRAFT_SFX_BASE_PATH, where profiles and sound files live. Each profile
 * test uses a fresh random label, so no earlier test's folder is found.
 */
using System;
using System.IO;
using System.Windows.Forms;
using VELBELIX.AircraftManager;
using VELBELIX.LandingRateCalculator;
using Xunit;

namespace VELBELIX.Tests
{
    public class LandingScoreTests
    {
        private static DebugLogger Logger()
        {
            return new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-tests-log"));
        }

        [Fact]
        public void RatesByTheFpmBandItsMagnitudeFallsIn()
        {
            var scorer = new ScoreCalculator(Logger(), new AircraftProfile());
            Assert.Equal("New", scorer.getResult(-60, 1.0, false));
            Assert.Equal("Remarkable", scorer.getResult(-61, 1.0, false));
            Assert.Equal("Remarkable", scorer.getResult(61, 1.0, false));
            Assert.Equal("Very Hard", scorer.getResult(-750, 1.0, false));
            Assert.Equal("Failed", scorer.getResult(-751, 1.0, false));
            Assert.Equal("Failed", scorer.getResult(-5000, 1.0, false));
        }

        [Fact]
        public void GforceBandDecidesWhenItOverrides()
        {
            var scorer = new ScoreCalculator(Logger(), new AircraftProfile());
            Assert.Equal("New", scorer.getResult(-50, 2.0, false));
            // With the third argument true, the g band can override the fpm band: 2.0 g turns a
            // New landing into Very Hard.
            Assert.Equal("Very Hard", scorer.getResult(-50, 2.0, true));
            // At -900 fpm, which alone would fail, 1.3 g still rates Smooth and 1.31 g already
            // rates Acceptable, so the 1.3 edge is inclusive.
            Assert.Equal("Smooth", scorer.getResult(-900, 1.3, true));
            Assert.Equal("Acceptable", scorer.getResult(-900, 1.31, true));
        }

        [Fact]
        public void MissingProfileGivesTheDefaultAndSoundsFollowTheFolder()
        {
            string label = "Test Jet " + Guid.NewGuid().ToString("N");
            var manager = new VELBELIX.AircraftManager.AircraftManager(null, Logger());
            // No folder exists for the new label, so the default profile comes back, carrying that
            // label.
            manager.updateActiveAircraft(label);
            Assert.True(manager.activeAircraft.IsDefault);
            Assert.Equal(label, manager.activeAircraft.AircraftLabel);
            Assert.False(manager.activeAircraft.SfxGoodLandingCheers);

            string folder = Path.Combine(Common.AIRCRAFT_SFX_BASE_PATH, label);
            Directory.CreateDirectory(folder);
            // An empty file is enough, since the flag follows the file's presence; the bad-landing
            // sound has no file, so its flag stays false.
            File.WriteAllText(Path.Combine(folder, "velbelix_react_good.wav"), "");
            manager.updateActiveAircraft(label);
            Assert.True(manager.activeAircraft.SfxGoodLandingCheers);
            Assert.False(manager.activeAircraft.SfxBadLandingFear);

            // An empty label also gives the default profile.
            manager.updateActiveAircraft("");
            Assert.True(manager.activeAircraft.IsDefault);
        }

        [Fact]
        public void ProfileSavedInTheAircraftManagerRatesTheNextLanding()
        {
            string label = "Test Jet " + Guid.NewGuid().ToString("N");
            var manager = new VELBELIX.AircraftManager.AircraftManager(null, Logger());
            manager.updateActiveAircraft(label);
            // Under the default profile, -120 fpm rates Remarkable.
            Assert.Equal("Remarkable", new ScoreCalculator(Logger(), manager.activeAircraft).getResult(-120, 1.1, false));

            using (var form = new AircraftManagerForm(manager, label, null))
            {
                form.Show();
                // Commas and quotes in the tail must survive saving and reading back.
                StandIns.Field<TextBox>(form, "txtTail").Text = "G-ABCD, \"Ace\"";
                // Lowering this limit to 100 moves -120 fpm into the Smooth band, as asserted
                // below.
                StandIns.Field<NumericUpDown[]>(form, "fpmLimits")[1].Value = 100;
                StandIns.Call(form, "btnSave_Click", form, EventArgs.Empty);
            }

            Assert.False(manager.activeAircraft.IsDefault);
            Assert.Equal("G-ABCD, \"Ace\"", manager.activeAircraft.AircraftTail);
            Assert.Equal("Smooth", new ScoreCalculator(Logger(), manager.activeAircraft).getResult(-120, 1.1, false));

            // A new manager has to read the profile back from profile.json in the label's folder.
            var reloaded = new VELBELIX.AircraftManager.AircraftManager(null, Logger());
            reloaded.updateActiveAircraft(label);
            Assert.Equal(100, reloaded.activeAircraft.ScoreFPMLimits[1]);
            Assert.True(File.Exists(Path.Combine(Common.AIRCRAFT_SFX_BASE_PATH, label, "profile.json")));
        }
    }
}
