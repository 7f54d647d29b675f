using System;
using System.IO;
using System.Linq;
using System.Net;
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
        /// Signs in at the stand-in and makes its token the pilot's, as the sign-in form does.
        /// </summary>
        private static void linkPilot(string baseUrl, string email)
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                string reply = web.UploadString(baseUrl + "auth/sso/link", "{\"email\": \"" + email + "\", \"password\": \"secret\"}");
                Settings.Default.live_token = (string)JObject.Parse(reply)["token"];
            }
            Settings.Default.live_enabled = true;
            Settings.Default.airline_token = null;
        }

        /// <summary>
        /// What the stand-in received since the given count of requests.
        /// </summary>
        private static JArray received(string baseUrl)
        {
            using (var web = new WebClient())
            {
                return JArray.Parse(web.DownloadString(baseUrl + "_stand-in/requests"));
            }
        }

        private static WebServices webServices()
        {
            return new WebServices(new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-tests")), new SimulatorProcess());
        }

        [Fact]
        public void FirstPositionOfAFlightBringsThePilotStatusLaterOnesKeepIt()
        {
            string baseUrl = StandIns.Server();
            linkPilot(baseUrl, "ada@example.com");
            WebServices ws = webServices();
            var position = new GpsData { guid = Guid.NewGuid().ToString(), lat = 51.47, lng = -0.45 };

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
            PilotStatus anonymous = ws.postGps(new GpsData { guid = Guid.NewGuid().ToString(), lat = 49.0, lng = 2.5 }, new PilotStatus());
            Assert.Equal(0, anonymous.pilot_id);
            Assert.Equal("LFPG", anonymous.near_icao);

            // A server that cannot be reached drops the earlier status.
            Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", "http://127.0.0.1:1/");
            try
            {
                PilotStatus lost = webServices().postGps(position, status);
                Assert.NotSame(status, lost);
                Assert.Null(lost.pilot_id);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ELDAVIK_BASEURL_OVERRIDE", baseUrl);
            }
        }

        [Fact]
        public void RecordingWritesEachReportToItsFolderUntilStopped()
        {
            string baseUrl = StandIns.Server();
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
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
                    Assert.Equal(new[] { "0001-gps.json", "0002-rx_reset.json" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray());
                    Assert.Equal(guid, (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "0002-rx_reset.json")))["guid"]);

                    StandIns.Call(form, "stopRecordToolStripMenuItem_Click", form, EventArgs.Empty);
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
