using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json.Linq;
using VELBELIX.entities;
using VELBELIX.Properties;
using VELBELIX.SimulatorVersonDetect;
using Xunit;

namespace VELBELIX.Tests
{
    public class FlightReportTests
    {
        /// <summary>
        /// The stand-in's pilot, flying with no airline.
        /// </summary>
        private static void linkPilot()
        {
            StandIns.LinkPilot();
            // Clearing the airline token makes reports go out for the pilot alone.
            Settings.Default.airline_token = null;
        }

        /// <summary>
        /// Every request the stand-in has received, oldest first.
        /// </summary>
        private static JArray received(string baseUrl)
        {
            using (var web = new WebClient())
            {
                // Each entry holds at least the request path and its JSON body, which is what the
                // tests below read.
                return JArray.Parse(web.DownloadString(baseUrl + "_stand-in/requests"));
            }
        }

        /// <summary>
        /// The aircraft as the simulator stand-in holds it: parked at EGLL, with the given offsets changed.
        /// </summary>
        private static void simulator(params object[] offsets)
        {
            // Every call starts again from the parked state, so an offset from a previous call is
            // lost unless it is passed again.
            JObject sim = JObject.Parse(File.ReadAllText(Path.Combine(StandIns.RepoRoot, "stubs", "FSUIPC", "parked.json")));
            // Offsets come as key and value pairs. A later pair for the same key overwrites an
            // earlier one, which is what with relies on.
            for (int i = 0; i < offsets.Length; i += 2)
            {
                sim[(string)offsets[i]] = JToken.FromObject(offsets[i + 1]);
            }
            string file = Environment.GetEnvironmentVariable("FSUIPC_STANDIN_FILE");
            // With no file named yet, the state goes to StandIns.Simulator. Otherwise the named
            // file is rewritten in place, and a running form reads it on its next tick.
            if (file == null)
            {
                StandIns.Simulator(sim.ToString());
            }
            else
            {
                File.WriteAllText(file, sim.ToString());
            }
        }

        /// <summary>
        /// A new simulator file, so no earlier test's aircraft is read.
        /// </summary>
        private static void startSimulator(params object[] offsets)
        {
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            simulator(offsets);
        }

        // Climbing through 1,600 ft at 160 kts; rolling out at 130 kts after a touchdown at -150 fpm and 1.2 g.
        private static readonly object[] airborne = { "0x0366", 0, "0x0570", 500L << 32, "0x02B4", 82 << 16, "0x02B8", 160 * 128, "0x02BC", 160 * 128, "0x02C8", 2560, "0x0BC8", 0 };
        /// <summary>
        /// 0x02C8 is raw vertical speed in m/s times 256 and 0x11BA is g times 625. So -195 / 256
        /// is about -0.76 m/s, or -150 fpm, and 750 / 625 is 1.2 g: the values the arrival report
        /// is checked for.
        /// </summary>
        private static readonly object[] touchdown = { "0x02B4", 67 << 16, "0x02B8", 130 * 128, "0x02BC", 130 * 128, "0x02C8", -195, "0x11BA", 750, "0x0BC8", 0 };

        /// <summary>
        /// Appends pairs to a state; since simulator applies pairs in order, the appended ones win.
        /// For example, with(touchdown, "0x02C8", -156) touches down at -156 / 256 m/s, about -120
        /// fpm, instead of -150.
        /// </summary>
        private static object[] with(object[] state, params object[] more)
        {
            return state.Concat(more).ToArray();
        }

        /// <summary>
        /// One second of the main loop, taken after the 30 seconds the loop waits between takeoff and landing.
        /// </summary>
        private static void tick(MainForm form)
        {
            // captured_at is private, so it is reached by reflection. Zeroing it is what lets a
            // single call stand for a tick after the wait.
            typeof(MainForm).GetField("captured_at", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 0L);
            StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
        }

        private static WebServices webServices()
        {
            // A new WebServices each time, so nothing held by an earlier instance carries over.
            return new WebServices(new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-tests")), new SimulatorProcess());
        }

        [Fact]
        public void FirstPositionOfAFlightBringsThePilotStatusLaterOnesKeepIt()
        {
            StandIns.Server();
            linkPilot();
            WebServices ws = webServices();
            var position = new GpsData { guid = Guid.NewGuid().ToString(), lat = 51.47, lng = -0.45 };

            // The first position of a flight comes back with the pilot's status filled into a new
            // object.
            PilotStatus status = ws.postGps(position, new PilotStatus());
            Assert.Equal(4021, status.pilot_id);
            Assert.Equal("Ada Lindqvist", status.pilot_name);
            Assert.Equal("EGLL", status.near_icao);
            Assert.Equal(1, status.near_icao_km);
            Assert.Equal("Ada Lindqvist near EGLL (1 km)", status.status_line1);

            // A 200 hands back the caller's object untouched.
            status.status_line2 = "kept";
            Assert.Same(status, ws.postGps(position, status));
            Assert.Equal("kept", status.status_line2);

            // With live reporting off the placeholder token goes instead of the pilot's.
            Settings.Default.live_enabled = false;
            // A new guid makes this the first position of another flight, so a fresh status comes
            // back.
            PilotStatus anonymous = ws.postGps(new GpsData { guid = Guid.NewGuid().ToString(), lat = 49.0, lng = 2.5 }, new PilotStatus());
            Assert.Equal(0, anonymous.pilot_id);
            Assert.Equal("LFPG", anonymous.near_icao);

            // A server that cannot be reached drops the earlier status.
            try
            {
                // Here a new, empty status is returned rather than the one passed in.
                StandIns.WithServiceUnreachable(() =>
                {
                    PilotStatus lost = webServices().postGps(position, status);
                    Assert.NotSame(status, lost);
                    Assert.Null(lost.pilot_id);
                });
            }
            finally
            {
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void AFlightThroughTheLoopReportsItsDepartureAndArrival()
        {
            string baseUrl = StandIns.Server();
            linkPilot();
            Settings.Default.sim_no_upload_touchgo = false;
            startSimulator();
            // Only requests after this count belong to this test.
            int before = received(baseUrl).Count;
            try
            {
                using (var form = new MainForm(new string[0]))
                {
                    form.Show();
                    // The first tick, on the parked aircraft, starts the flight and fixes its
                    // guid.
                    tick(form);
                    string guid = form.flight_guid.ToString();
                    // From here each state is one tick: a change on the ground, the climb, then
                    // the touchdown roll-out.
                    simulator("0x02B4", 5 << 16, "0x0BC8", 0);
                    tick(form);
                    simulator(airborne);
                    tick(form);
                    simulator(touchdown);
                    tick(form);

                    // Only the report endpoints count; any other request the loop makes is left
                    // out.
                    var reports = received(baseUrl).Skip(before).Where(r => ((string)r["path"]).StartsWith("/api/v3/rx/")).ToList();
                    // Distinct keeps the first appearance of each path, so this also checks that
                    // gps comes before departure and departure before arrival.
                    Assert.Equal(new[] { "/api/v3/rx/gps", "/api/v3/rx/departure", "/api/v3/rx/arrival" }, reports.Select(r => (string)r["path"]).Distinct().ToArray());
                    // Every report, repeated gps positions included, belongs to the flight started
                    // on the first tick.
                    Assert.All(reports, r => Assert.Equal(guid, (string)r["body"]["guid"]));
                    Assert.Equal(4021, form.pilotStatus.pilot_id);
                    Assert.Equal("EGLL", form.pilotStatus.near_icao);

                    JToken departure = reports.Single(r => (string)r["path"] == "/api/v3/rx/departure")["body"];
                    // A precision of 0 compares the headings rounded to whole degrees.
                    Assert.Equal(270.0, (double)departure["hdg"]["true"], 0);
                    Assert.Equal(269.0, (double)departure["hdg"]["mag"], 0);
                    JToken arrival = reports.Single(r => (string)r["path"] == "/api/v3/rx/arrival")["body"];
                    Assert.Equal(-150, (int)arrival["fpm"]);
                    // The g force is sent as text with two decimals, 750 / 625 = 1.2 giving
                    // "1.20".
                    Assert.Equal("1.20", (string)arrival["g"]);
                }
            }
            finally
            {
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void ATouchAndGoHoldsTheArrivalUntilTheAircraftStops()
        {
            string baseUrl = StandIns.Server();
            linkPilot();
            // With this setting on, a touchdown is held rather than reported at once.
            Settings.Default.sim_no_upload_touchgo = true;
            // The flight starts already airborne, in the climb state.
            startSimulator(airborne);
            int before = received(baseUrl).Count;
            Func<int> arrivals = () => received(baseUrl).Skip(before).Count(r => (string)r["path"] == "/api/v3/rx/arrival");
            try
            {
                using (var form = new MainForm(new string[0]))
                {
                    form.Show();
                    tick(form);
                    string guid = form.flight_guid.ToString();
                    simulator(touchdown);
                    tick(form);
                    simulator(airborne);
                    tick(form);
                    // The aircraft took off again before the held landing was due, and no arrival
                    // goes out for that touchdown.
                    StandIns.Call(form, "delayedLandingLoop_Tick", form, EventArgs.Empty);
                    Assert.Equal(0, arrivals());

                    // The last touchdown is the one reported; stopped on the ground the flight is kept.
                    simulator(with(touchdown, "0x02C8", -156));
                    tick(form);
                    // Parked values with the last touchdown's vertical speed kept: the aircraft
                    // has stopped on the ground.
                    simulator("0x02C8", -156);
                    tick(form);
                    Assert.Equal(0, arrivals());
                    Assert.Equal(guid, form.flight_guid.ToString());

                    // Only now does the arrival go out, once, carrying the last touchdown's -156
                    // raw (about -120 fpm) rather than the first touchdown's -150.
                    StandIns.Call(form, "delayedLandingLoop_Tick", form, EventArgs.Empty);
                    JToken arrival = received(baseUrl).Skip(before).Single(r => (string)r["path"] == "/api/v3/rx/arrival")["body"];
                    Assert.Equal(guid, (string)arrival["guid"]);
                    Assert.Equal(-120, (int)arrival["fpm"]);
                }
            }
            finally
            {
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void RecordingWritesEachReportToItsFolderUntilStopped()
        {
            string baseUrl = StandIns.Server();
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            // The recording menu items are driven with this variable set; the finally block clears
            // it again.
            Environment.SetEnvironmentVariable("TELNETRA_RECORD_MODE", "1");
            try
            {
                using (var form = new MainForm(new string[0]))
                {
                    StandIns.Call(form, "startRecordingToolStripMenuItem_Click", form, EventArgs.Empty);
                    string recordings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "recordings");
                    string folder = Path.Combine(recordings, StandIns.Field<DebugLogger>(form, "logger").flightRecorderId);

                    string guid = Guid.NewGuid().ToString();
                    form.ws.postGps(new GpsData { guid = guid, lat = 51.47, lng = -0.45 }, new PilotStatus());
                    form.ws.postFlightReset(new GpsResetData { guid = guid });
                    // Files are numbered in the order the requests were made and named after their
                    // endpoint.
                    Assert.Equal(new[] { "0001-gps.json", "0002-rx_reset.json" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray());
                    Assert.Equal(guid, (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "0002-rx_reset.json")))["guid"]);

                    StandIns.Call(form, "stopRecordToolStripMenuItem_Click", form, EventArgs.Empty);
                    // Once recording has stopped, a further record call adds no file to the
                    // folder.
                    form.ws.flightRecorder.record("gps", "{}");
                    Assert.Equal(2, Directory.GetFiles(folder).Length);
                    Assert.False(Directory.Exists(Path.Combine(recordings, "\\")));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TELNETRA_RECORD_MODE", null);
            }
        }
    }
}
