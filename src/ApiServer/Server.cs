/*
 * Builds a Ceen HTTP server that answers only on the loopback address. It maps fixed /v1 paths to
 * their handlers and the plugins, sdk and shared-assets paths to files under the install's ws
 * folder. Start returns at once while the listener runs on a pool task, and Stop ends it through
 * the cancellation token. Handlers reach the recorder, profiles, airline and pilot status through
 * the static fields, so the most recently constructed Server decides what every handler sees.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Ceen.Httpd;
using Ceen.Httpd.Handler;
using VELBELIX.Blackbox;
using VELBELIX.Entities;
using VELBELIX.entities;
using VELBELIX.Properties;
using VELBELIX.WebServer;

namespace VELBELIX.ApiServer
{
    /// <summary>
    /// The Data Connector: a local web server on 127.0.0.1:ws_http_port with one route per
    /// handler in WebServer and the ws/ folder beside the exe served as static files. The
    /// handlers read the statics, which each new server sets from its constructor's arguments.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// These are static and overwritten by each constructor, so they hold whatever the last
        /// Server was given, even after that server stops.
        /// </summary>
        public static DataRecorder data;
        public static PilotStatus pilotStatus;
        public static AircraftManager.AircraftManager aicraftManager;
        public static AirlineEntity airlineEntity;
        /// <summary>
        /// Stop cancels this once and it is never replaced, so a stopped instance cannot listen
        /// again with it; a new Server is needed.
        /// </summary>
        public CancellationTokenSource tcs = new CancellationTokenSource();

        private readonly DebugLogger logger;

        public Server(DataRecorder recorder, DebugLogger logger, AircraftManager.AircraftManager manager, AirlineEntity airline, PilotStatus status)
        {
            this.logger = logger;
            data = recorder;
            aicraftManager = manager;
            airlineEntity = airline;
            pilotStatus = status;
        }

        /// <summary>
        /// Listens on a background task until Stop cancels tcs, which closes the port.
        /// </summary>
        public void Start()
        {
            var files = new FileHandler(Path.Combine(Common.BASE_VELBELIX_INSTALL_PATH, "ws"));
            // AddLogger routes every request through log below. The exact path "/plugins/" goes to
            // PluginPage, while paths beneath it go to the shared FileHandler rooted at ws.
            var config = new ServerConfig()
                .AddLogger(log)
                .AddRoute("/v1/sim", new v1_SimulatorDataHandler())
                .AddRoute("/v1/sim/lite", new v1_SimulatorLiteDataHandler())
                .AddRoute("/v1/pilot", new v1_PilotDataHandler())
                .AddRoute("/v1/airline", new v1_ActiveAirlineDataHandler())
                .AddRoute("/v1/aircraft", new v1_ActiveAircraftConfigDataHandler())
                .AddRoute("/v1/s/play", new v1_SoundFxPlayerHander())
                .AddRoute("/v1/s/stop", new v1_SoundFxStopPlayerHander())
                .AddRoute("/v1/c/list", new v1_ListChartsHandler())
                .AddRoute("/v1/c/airport", new v1_AirportChartListHandler())
                .AddRoute("/v1/c/open", new v1_AirportChartHandler())
                .AddRoute("/v1/wx", new v1_WxHandler())
                .AddRoute("/v1/airport", new v1_AirportInformationHandler())
                .AddRoute("/v1/near/airports", new v1_NearbyAirportsHandler())
                .AddRoute("/v1/near/navaids", new v1_NearbyNavaidsHandler())
                .AddRoute("/v1/prox/scan", new v1_ProximityScanHandler())
                .AddRoute("/v1/prox/airport", new v1_ProximityAirportHandler())
                .AddRoute("/v1/prox/navaid", new v1_ProximityNavaidHandler())
                .AddRoute("/v1/gps/airport", new v1_GpsAirportInformationHandler())
                .AddRoute("/v1/gps/navaid", new v1_GpsNavaidInformationHandler())
                .AddRoute("/v1/ids", new v1_DepArrIdFinderHandler())
                .AddRoute("/v1/plan", new v1_ActiveFlightPlanHandler())
                .AddRoute("/v1/plugins", new GetPluginsAjax())
                .AddRoute("/v1/map/key.js", new MapServiceApiKeyPage())
                .AddRoute("/plugins/", new PluginPage())
                .AddRoute("/plugins/*", files)
                .AddRoute("/sdk/*", files)
                .AddRoute("/shared-assets/*", files);

            var endpoint = new IPEndPoint(IPAddress.Loopback, Settings.Default.ws_http_port);
            var token = tcs.Token;
            this.logger.Line(DebugLogger.TYPE_APP, "Starting REST services on http://" + endpoint + "/");
            // The task is not awaited. Start returns while it listens, and any exception from
            // ListenAsync only reaches the log.
            Task.Run(async () =>
            {
                try
                {
                    // false selects plain HTTP without TLS. The token ends the listen loop when
                    // Stop cancels it.
                    await HttpServer.ListenAsync(endpoint, false, config, token);
                }
                catch (Exception e)
                {
                    this.logger.Line(DebugLogger.TYPE_EXCEPTION, "REST services stopped with an error: " + e.Message);
                }
            });
        }

        public void Stop()
        {
            tcs.Cancel();
            // This is logged as soon as cancellation is requested, not after the listener has
            // finished.
            this.logger.Line(DebugLogger.TYPE_APP, "REST services stopped.");
        }

        /// <summary>
        /// Matches Ceen's logger signature. It logs synchronously and so returns an already
        /// completed task. A failed request logs its path and message; any other logs its path and
        /// numeric status code.
        /// </summary>
        private Task log(Ceen.IHttpContext context, Exception exception, DateTime started, TimeSpan duration)
        {
            if (exception != null)
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "REST " + context.Request.Path + " failed: " + exception.Message);
            }
            else
            {
                this.logger.Line(DebugLogger.TYPE_WEB, "REST " + context.Request.Path + " " + (int)context.Response.StatusCode);
            }
            return Task.CompletedTask;
        }
    }
}
