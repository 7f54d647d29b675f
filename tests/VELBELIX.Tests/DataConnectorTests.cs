using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using VELBELIX.ApiServer;
using VELBELIX.Blackbox;
using VELBELIX.Entities;
using VELBELIX.entities;
using VELBELIX.Properties;
using Xunit;

namespace VELBELIX.Tests
{
    /// <summary>
    /// Each test starts its own server on a port found free for it, and Dispose stops it so the
    /// port is released.
    /// </summary>
    public class DataConnectorTests : IDisposable
    {
        private static readonly HttpClient http = new HttpClient();
        private Server server;
        private readonly int freePort;

        public DataConnectorTests()
        {
            // Binding port 0 lets the OS pick a free port; the listener is stopped at once so the
            // server can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }

        public void Dispose()
        {
            server?.Stop();
        }

        private DataRecorder start(AirlineEntity airline = null, PilotStatus pilot = null)
        {
            var logger = new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-dc-log"));
            var recorder = new DataRecorder();
            // The server reads its port from settings, so this is set before the server is built.
            Settings.Default.ws_http_port = freePort;
            server = new Server(recorder, logger, new AircraftManager.AircraftManager(recorder, logger), airline, pilot ?? new PilotStatus());
            server.Start();
            return recorder;
        }

        private static (HttpStatusCode, string) get(string path)
        {
            // The server may not accept connections right after Start. Attempts 0 to 49 are
            // retried 100 ms apart (about 5 s); the exception from the 51st attempt propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    // Result wraps connection failures in AggregateException. An error status such
                    // as 400 does not throw, so callers can assert on it.
                    var r = http.GetAsync("http://127.0.0.1:" + Settings.Default.ws_http_port + path).Result;
                    return (r.StatusCode, r.Content.ReadAsStringAsync().Result);
                }
                catch (AggregateException) when (i < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void PreferencesSwitchShowsServicesWhoseStartServesUntilStop()
        {
            // With no simulator file the form reads no earlier test's aircraft, and /v1/sim
            // reports not connected.
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            Settings.Default.airline_active = "";
            Settings.Default.api_services_enabled = false;
            StandIns.LinkPilot();
            using (var form = new MainForm(new string[0]))
            {
                var services = StandIns.Field<ToolStripMenuItem>(form, "servicesToolStripMenuItem");
                Assert.False(services.Available);
                var prefs = StandIns.OpenPreferences(form);
                StandIns.Field<Dictionary<string, CheckBox>>(prefs, "switches")["api_services_enabled"].Checked = true;
                StandIns.SavePreferences(prefs);
                Assert.True(services.Available);

                // The service preferences window opens from the menu handler and is found through
                // OpenForms.
                StandIns.Call(form, "preferencesToolStripMenuItem2_Click", form, EventArgs.Empty);
                var dcPrefs = Application.OpenForms.OfType<WebServer.WebServerPreferencesForm>().Single();
                // The saved port becomes the one the started server listens on.
                StandIns.Field<NumericUpDown>(dcPrefs, "numPort").Value = freePort;
                StandIns.Call(dcPrefs, "btnSave_Click", dcPrefs, EventArgs.Empty);
                Assert.Equal(freePort, Settings.Default.ws_http_port);

                StandIns.Call(form, "startToolStripMenuItem_Click", form, EventArgs.Empty);
                Assert.False((bool)JObject.Parse(get("/v1/sim").Item2)["connected"]);
                var (status, page) = get("/plugins/");
                Assert.Equal(HttpStatusCode.OK, status);
                Assert.Contains("/sdk/assets/js/velbelix-plugins.js", page);
                Assert.Equal(HttpStatusCode.OK, get("/sdk/assets/js/velbelix-plugins.js").Item1);
                Assert.Equal("No active airline is set!", (string)JObject.Parse(get("/v1/airline").Item2)["message"]);

                // Choosing another airline restarts the server with it.
                form.activeAirline = new AirlineEntity { name = "Test Air", abbr = "TST" };
                // The airline is read when the services start, so a stop and start is needed for
                // the new one to be served.
                StandIns.Call(form, "stopApiServices");
                StandIns.Call(form, "startApiServices");
                Assert.Equal("TST", (string)JObject.Parse(get("/v1/airline").Item2)["abbr"]);

                StandIns.Call(form, "stopApiServices");
                // Gives the listener time to close before probing the port.
                System.Threading.Thread.Sleep(500);
                var client = new TcpClient();
                // A refused connection shows that nothing listens on the port any more.
                Assert.ThrowsAny<SocketException>(() => client.Connect(IPAddress.Loopback, Settings.Default.ws_http_port));

                prefs = StandIns.OpenPreferences(form);
                StandIns.Field<Dictionary<string, CheckBox>>(prefs, "switches")["api_services_enabled"].Checked = false;
                StandIns.SavePreferences(prefs);
                Assert.False(services.Available);
            }
        }

        [Fact]
        public void ServesSimulatorPilotAirlineAndAircraftData()
        {
            StandIns.Simulator(File.ReadAllText(Path.Combine(StandIns.RepoRoot, "stubs", "FSUIPC", "parked.json")));
            start(null, new PilotStatus { pilot_name = "Jo Pilot", near_icao = "EGLL" }).read();
            var sim = JObject.Parse(get("/v1/sim").Item2);
            Assert.True((bool)sim["connected"]);
            Assert.Equal(51.4775, (double)sim["lat"], 3);
            Assert.True((bool)sim["on_ground"]);
            Assert.Equal(270, (double)JObject.Parse(get("/v1/sim/lite").Item2)["heading_true"], 0);
            var pilot = JObject.Parse(get("/v1/pilot").Item2);
            Assert.Equal("Jo Pilot", (string)pilot["pilot_name"]);
            Assert.Equal("EGLL", (string)pilot["near_icao"]);
            Assert.False((bool)JObject.Parse(get("/v1/aircraft").Item2)["error"]);
        }

        [Fact]
        public void PlaysAnAircraftSoundAndRejectsOneItLacks()
        {
            start();
            // The sound folder is named after the aircraft; a file with the sound's name is enough
            // for it to be found.
            string folder = Path.Combine(Common.AIRCRAFT_SFX_BASE_PATH, "Test Jet");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "velbelix_react_good.wav"), new byte[44]);

            var (ok, body) = get("/v1/s/play?ac=Test%20Jet&sx=velbelix_react_good");
            Assert.Equal(HttpStatusCode.OK, ok);
            Assert.Equal("velbelix_react_good", (string)JObject.Parse(body)["sfx"]);
            // An absent sound, a path climbing out of the aircraft folder, and a missing aircraft
            // are each rejected with 400.
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/s/play?ac=Test%20Jet&sx=velbelix_react_bad").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/s/play?ac=..&sx=Test%20Jet/velbelix_react_good").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/s/play?sx=velbelix_react_good").Item1);
            Assert.Equal(HttpStatusCode.OK, get("/v1/s/stop").Item1);
        }

        [Fact]
        public void ListsAndOpensChartsInsideTheChartsFolderOnly()
        {
            start();
            if (Directory.Exists(Common.CHARTS_CACHE_PATH)) Directory.Delete(Common.CHARTS_CACHE_PATH, true);
            Directory.CreateDirectory(Common.CHARTS_CACHE_PATH);
            File.WriteAllText(Path.Combine(Common.CHARTS_CACHE_PATH, "EGLL-1-ILS.pdf"), "%PDF chart");
            // This file sits one level above the charts folder and must never be served.
            File.WriteAllText(Path.Combine(Common.CHARTS_CACHE_PATH, "..", "secret.pdf"), "outside");

            var all = JArray.Parse(get("/v1/c/list").Item2);
            // The airport code is taken from the file name's prefix before the first dash.
            Assert.Contains(all, c => (string)c["icao"] == "EGLL" && (string)c["link"] == "/v1/c/open?file=EGLL-1-ILS.pdf");
            var egll = JArray.Parse(get("/v1/c/airport?icao=EGLL").Item2);
            Assert.Equal("EGLL-1-ILS.pdf", (string)Assert.Single(egll)["file"]);
            Assert.Empty(JArray.Parse(get("/v1/c/airport?icao=KJFK").Item2));
            Assert.Equal("%PDF chart", get("/v1/c/open?file=EGLL-1-ILS.pdf").Item2);

            // A parent-folder path, a missing file name and a missing airport code each give 400.
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/c/open?file=../secret.pdf").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/c/open").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/c/airport").Item1);
        }

        [Fact]
        public void AnswersWeatherAndNavigationFromTheDataService()
        {
            StandIns.Server();
            start();
            // A lower-case airport code is accepted.
            Assert.StartsWith("EGLL ", (string)JObject.Parse(get("/v1/wx?icao=egll").Item2)["metar"]);
            Assert.Equal("EGLL", (string)JArray.Parse(get("/v1/near/airports?lat=51.47&lng=-0.46").Item2)[0]["icao"]);
            var gps = JArray.Parse(get("/v1/gps/airport?id=EGLL&lat=51.47&lng=-0.46").Item2);
            Assert.Equal("EGLL", (string)Assert.Single(gps)["icao"]);
            Assert.Equal("EGLL", (string)JObject.Parse(get("/v1/prox/airport?id=EGLL&lat=51.47&lng=-0.46").Item2)["icao"]);

            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/wx").Item1);
            // One coordinate alone, or an id with no coordinates, gives 400.
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/near/navaids?lat=51.47").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, get("/v1/gps/navaid?id=BPK").Item1);
        }

        [Fact]
        public void ListsThePlugInsPlacedInTheWsFolder()
        {
            start();
            // The folder name becomes the plugin's plugin_path.
            string dir = Path.Combine(Common.BASE_VELBELIX_INSTALL_PATH, "ws", "plugins", "test-map");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "velbelix-plugin.json"), "{\"name\":\"Test Map\",\"icon\":\"icon.png\",\"developer\":\"Dev\",\"version\":\"1.2\",\"url\":\"index.html\",\"open_mode\":\"window\"}");
            File.WriteAllText(Path.Combine(dir, "icon.png"), "png");
            try
            {
                var plugin = Assert.Single(JArray.Parse(get("/v1/plugins").Item2));
                Assert.Equal("Test Map", (string)plugin["name"]);
                Assert.Equal("test-map", (string)plugin["plugin_path"]);
                Assert.Equal("png", get("/plugins/test-map/icon.png").Item2);
                Assert.Contains("const tile_size", get("/v1/map/key.js").Item2);
            }
            finally
            {
                // Removed even on failure, because Assert.Single above expects this to be the only
                // plugin.
                Directory.Delete(dir, true);
            }
        }
    }
}
