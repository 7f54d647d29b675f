using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using VELBELIX.Blackbox;
using Xunit;

namespace VELBELIX.Tests
{
    public class SimulatorLinkTests
    {
        private static string Parked()
        {
            return File.ReadAllText(Path.Combine(StandIns.RepoRoot, "stubs", "FSUIPC", "parked.json"));
        }

        /// <summary>
        /// Raw offsets set over the parked aircraft.
        /// </summary>
        private static string With(params object[] keyValues)
        {
            JObject sim = JObject.Parse(Parked());
            // keyValues alternates offset name and value, so the loop steps by two, and an odd
            // count would index past the end at i + 1.
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                sim[(string)keyValues[i]] = JToken.FromObject(keyValues[i + 1]);
            }
            return sim.ToString();
        }

        [Fact]
        public void MainLoopShowsConnectedWithTheParkedAircraft()
        {
            StandIns.Simulator(Parked());
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                // Calling the tick handler directly runs one loop pass synchronously instead of
                // waiting for the form's timer.
                StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                Assert.Equal("Connected!", StandIns.Field<StatusStrip>(form, "statusStrip1").Items[0].Text);
                Assert.Equal("Unknown", form.simulator.FlightSim);
                Assert.Equal("FSUIPC", form.simulator.ConnectionMethod);
            }
        }

        [Fact]
        public void ParkedAircraftReadsAsAPilotWould()
        {
            StandIns.Simulator(Parked());
            var recorder = new DataRecorder();
            recorder.read();
            FDRData d = recorder.data;

            Assert.True(recorder.connected);
            // Positions come back as strings, so they are parsed with the invariant culture to
            // keep the decimal point on machines whose culture uses a comma.
            Assert.Equal(51.4775, double.Parse(d.getLat(), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(-0.4614, double.Parse(d.getLng(), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(270, d.getHeading().usingTrue().degrees());
            // The one-degree gap between true and magnetic heading comes from the variation stored
            // in the parked snapshot.
            Assert.Equal(269, d.getHeading().usingMagnetic().degrees());
            Assert.Equal(240, d.getWindDirection().degrees());
            Assert.Equal(83, d.getAltAsl().toFeet());
            Assert.Equal(0, d.getAltAgl().toFeet());
            Assert.Equal(0, d.getVsi());
            Assert.Equal(1, d.getGforce());
            Assert.True(d.getOnGround());
            Assert.True(d.getIsParkBrk());
            Assert.False(d.getIsGearUp());
            Assert.False(d.getIsPushback());
            Assert.True(d.getIsReadyToFly());
            Assert.Equal(118.7, d.getFreqCom1());
            Assert.Equal(109.5, d.getFreqNav2());
            Assert.Equal("7000", d.getXpnder());
            Assert.Equal(4, d.getFlapsTotal());
            // 58000 kg × 2.20462 ≈ 127868 lb, so both unit getters are checked against one stored
            // weight.
            Assert.Equal(58000, d.getZfw().toKgs());
            Assert.Equal(127868, d.getZfw().toLbs());
            Assert.Equal(8000, d.getFuel().toKgs());
            Assert.Equal("Airbus A320 Neo Asobo", d.getAircraftName());
            Assert.Equal("Microsoft Flight Simulator", d.getSimVersion());
        }

        [Fact]
        public void DescendingBankedWestOfNorthConvertsSignsUnitsAndWrap()
        {
            // 3 m/s down, 140 kts IAS, 1 degree nose up, 10 degrees right bank, 38 degrees south, 70 east,
            // heading 2 degrees true with 5 degrees east variation (357 magnetic), 1.35 g, flaps 2 of 4.
            StandIns.Simulator(With("0x02C8", -3 * 256, "0x02BC", 140 * 128, "0x02B4", (int)(72 * 65536),
                "0x0578", -(int)(1 * 4294967296.0 / 360), "0x057C", -(int)(10 * 4294967296.0 / 360),
                "0x0560", (long)(-38 * 10001750 * 4294967296.0 / 90), "0x0568", (long)(70 * 18446744073709551616.0 / 360),
                "0x0580", (uint)(2 * 4294967296.0 / 360), "0x02A0", 910, "0x11BA", 844, "0x0BDC", 8190,
                "0x0366", 0, "0x0570", 3000L * 4294967296L, "0x0BE8", 0, "0x31F4", 0));
            var recorder = new DataRecorder();
            recorder.read();
            FDRData d = recorder.data;

            // Three metres per second down is 3 × 196.85 ≈ 590.55 ft/min, which rounds to -591.
            Assert.Equal(-591, d.getVsi());
            Assert.Equal(140, d.getSpdIas());
            // A ground speed of 72 m/s × 1.94384 ≈ 139.96 kts, so it reads 140, the same as the
            // IAS.
            Assert.Equal(140, d.getSpdGs());
            Assert.Equal(-1, d.getPitch());
            Assert.Equal(-10, d.getBank());
            Assert.Equal("-38", d.getLat());
            Assert.Equal("70", d.getLng());
            Assert.Equal(2, d.getHeading().usingTrue().degrees());
            // Magnetic heading is true heading minus east variation, 2 - 5 = -3, which must wrap
            // to 357 rather than stay negative.
            Assert.Equal(357, d.getHeading().usingMagnetic().degrees());
            Assert.Equal(1.35, d.getGforce());
            Assert.Equal(2, d.getFlapsState());
            // An altitude of 3000 m is about 9842.5 ft, which rounds to 9843.
            Assert.Equal(9843, d.getAltAsl().toFeet());
            // The AGL value 9760 is 9843 minus the 83 ft the parked snapshot reads at ground
            // level, because these offsets leave the ground elevation unchanged.
            Assert.Equal(9760, d.getAltAgl().toFeet());
            Assert.False(d.getOnGround());
            Assert.True(d.getIsGearUp());
            Assert.True(d.getIsPushback());
        }

        [Fact]
        public void NeverConnectedGivesNeutralValues()
        {
            // Clearing the variable leaves no offsets file, so read() cannot connect, and the
            // following message() call must complete without throwing.
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            var recorder = new DataRecorder();
            recorder.read();
            recorder.message("not shown", 5);

            Assert.False(recorder.connected);
            Assert.Equal("", recorder.data.getAircraftName());
            // The value is parsed with the current culture, but a neutral zero parses the same in
            // any culture.
            Assert.Equal(0, double.Parse(recorder.data.getLat()));
            Assert.False(recorder.data.getIsPushback());
            Assert.False(recorder.data.getIsReadyToFly());
        }

        [Fact]
        public void LosesAndRegainsTheSimulatorAndShowsMessages()
        {
            string file = StandIns.Simulator(Parked());
            var recorder = new DataRecorder();
            recorder.read();
            Assert.True(recorder.connected);

            // Moving the file away stands for losing the simulator; the values from the last good
            // read are kept, so the aircraft name still shows while disconnected.
            File.Move(file, file + ".away");
            recorder.read();
            Assert.False(recorder.connected);
            Assert.Equal("Airbus A320 Neo Asobo", recorder.data.getAircraftName());

            File.Move(file + ".away", file);
            recorder.read();
            Assert.True(recorder.connected);

            // message writes its text and duration into a .written file beside the offsets file,
            // keyed by offset, which is where the test reads back what was sent.
            recorder.message("Took off at 140 kts", 8);
            JObject written = JObject.Parse(File.ReadAllText(file + ".written"));
            Assert.Equal("Took off at 140 kts", (string)written["0x3380"]);
            Assert.Equal(8, (int)written["0x32FA"]);
        }
    }
}
