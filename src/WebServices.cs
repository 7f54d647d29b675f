using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Threading;
using VELBELIX.entities;
using VELBELIX.Entities;
using VELBELIX.FlightRecorder;
using VELBELIX.RoutePlanner;
using VELBELIX.SimulatorVersonDetect;

namespace VELBELIX
{
    public class WebServices
    {
        /// <summary>
        /// Seconds, not milliseconds: every use multiplies by 1000 because HttpWebRequest.Timeout
        /// takes milliseconds, so 30 becomes 30000 ms. The airline list and version check use 5 s
        /// instead, GPS posts 5 s, and the news check a literal 3500 ms.
        /// </summary>
        private const int API_TIMEOUT = 30;
        private DebugLogger logger;
        /// <summary>
        /// Paths are appended directly with no separator, e.g. base + "api/v3/fpx/current", so this
        /// value has to end with a slash for the URLs to come out right.
        /// </summary>
        private string apiBaseUrl = Common.BASE_URL;
        private SimulatorProcess simulator;
        /// <summary>
        /// Stays null unless the constructor saw the recording environment variable set to "1"; the
        /// helpers write to it whenever logger.recordFlightDataEmits is true.
        /// </summary>
        public FlightRecorderWriter flightRecorder;

        public WebServices(DebugLogger logger, SimulatorProcess simulator)
        {
            // Only the thread that builds this object gets the en-US cultures; methods later
            // called on another thread keep that thread's culture for any culture-sensitive
            // formatting or parsing.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            // Enable TLS 1.1 and 1.2 for the API endpoints
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Check if the flight recording mode has been set
            if (Environment.GetEnvironmentVariable("TELNETRA_RECORD_MODE") == "1")
            {
                // Recordings go under the roaming application-data folder, in a "VELBELIX
                // Client\recordings" subfolder.
                string logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "recordings");
                // Uses the logger argument, because the logger field is only assigned below.
                this.flightRecorder = new FlightRecorderWriter(logger, logDir);
            }

            // The logger must not be null: every error path and every recordFlightDataEmits check
            // in the helpers dereferences this field.
            this.logger = logger;
        }

        /// <summary>
        /// Fetches the pilot's current flight plan. Only WebException is caught, which covers
        /// timeouts, unreachable hosts and non-success HTTP statuses; it is logged and an empty
        /// FlightPlanEntity is returned, while an exception thrown while parsing the body still
        /// propagates.
        /// </summary>
        public FlightPlanEntity syncRouteWithEldaVik()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/fpx/current");
            // 30 * 1000 = 30000 ms for the whole request.
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = "GET";
            // Both identity headers come straight from the persisted application settings, so they
            // reflect whatever values are saved at call time.
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            try
            {
                // HttpWebRequest.GetResponse throws WebException for 4xx/5xx statuses, so only a
                // success response reaches the parser.
                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
                {
                    return new FlightPlanEntity(streamReader.ReadToEnd());
                }

            }
            catch (System.Net.WebException excep)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not sync route with EldaVik, error was: " + excep.Message);
            }

            return new FlightPlanEntity();
        }
        /// <summary>
        /// Fetches an imported flight plan from the API's import endpoint and deserializes it as a
        /// candidate plan. Known server answers become RoutePlannerServiceException with a message
        /// the user can act on, so callers catch that type rather than WebException.
        /// </summary>
        public FlightPlanCandidateEntity importSimBriefDirect()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/fpx/import/simbrief");
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = "GET";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            // Stays empty only if an exception is thrown, and every catch path below ends in a
            // throw, so the deserializer only ever sees a body read from a success response.
            string sbResult = "";
            try
            {
                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
                {
                    sbResult = streamReader.ReadToEnd();
                }
            }
            catch (WebException excep)
            {
                // ProtocolError means the server answered with a status, which is the case where
                // excep.Response holds an HttpWebResponse with a readable body; for timeouts or
                // connection failures Response is null, so this check guards the casts below.
                if (excep.Status == WebExceptionStatus.ProtocolError)
                {
                    // Status and body are both read because a 400 is told apart only by text
                    // inside the body.
                    int errorCode = (int)((HttpWebResponse)excep.Response).StatusCode;
                    string responseContent = "";
                    using (StreamReader streamReader = new StreamReader(((HttpWebResponse)excep.Response).GetResponseStream()))
                    {
                        responseContent = streamReader.ReadToEnd();
                    }
                    // Example: a 400 whose body contains "Error: Unknown UserID" throws the
                    // invalid-username message; a 400 with any other text matches neither branch,
                    // skips the 404 test and reaches the generic throw.
                    if (errorCode == 400)
                    {
                        if (responseContent.Contains("Error: Unknown UserID"))
                        {
                            logger.Line(DebugLogger.TYPE_EXCEPTION, "SimBrief error: SimBrief API reported that the alias (username) is not valid.");
                            throw new RoutePlannerServiceException("Your SimBrief username does not appear to be valid.\r\rPlease check your SimBrief alias (username) in your EldaVik account settings!");
                        }
                        else if (responseContent.Contains("Error: No flight plan on file for the specified user"))
                        {
                            logger.Line(DebugLogger.TYPE_EXCEPTION, "SimBrief error: No flight plan has been created, user should create and save a flight plan on SimBreif first!");
                            throw new RoutePlannerServiceException("SimBrief reported that you have not created any flight plans as yet.\r\rPlease generate and save a flight plan on SimBrief and then try the import again!");
                        }
                    }
                    // A 404 is read as the username not being set in the user's profile, per the
                    // logged text.
                    if (errorCode == 404)
                    {
                        logger.Line(DebugLogger.TYPE_EXCEPTION, "SimBrief alias (username) not set in the user's EldaVik profile settings, set username (alias) at https://eldavik.example/settings/profile");
                        throw new RoutePlannerServiceException("Before you can use the SimBrief Fetch (API) feature you must set your SimBrief alias (username) in your EldaVik User Profile.\r\rPlease configure your SimBrief alias (username) at eldavik.example and then try again!");
                    }
                }
                // Any other HTTP status, a timeout or an unreachable host becomes a generic
                // RoutePlannerServiceException, so the caller only has to catch that one type.
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Unknown error occured trying to access the SimBrief Direct flight plan endpoint.");
                throw new RoutePlannerServiceException("Sorry but an unknown error occurred, please check your internet connection and try again.\r\rIf this problem persists, contact the EldaVik team for support!");
            }

            // The body is handed straight to the deserializer. Every failure above ends in a throw
            // before this point.
            return FlightPlanCandidateEntity.Deserialize(sbResult);
        }
        /// <summary>
        /// Posts the airline token and parses the reply into AirlineRoutes. There is no try block,
        /// so WebException and parsing errors propagate to the caller.
        /// </summary>
        public AirlineRoutes syncAirlineRoutesFor(string airline_token)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/fpx/import/coroute/get");
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = "POST";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            // The request body has to be written and the stream closed before GetResponse is
            // called; closing the request stream completes the upload.
            using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                // The JSON is built by concatenation, so the token is inserted exactly as given,
                // e.g. "ABC" yields {"airline": "ABC"}.
                string json = "{\"airline\": \"" + airline_token + "\"}";
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
            {
                return new AirlineRoutes(streamReader.ReadToEnd());
            }
        }
        /// <summary>
        /// Sends the caller's JObject unchanged as the new flight plan and returns the server's
        /// resulting plan parsed into a FlightPlanEntity. Network and parsing failures propagate.
        /// </summary>
        public FlightPlanEntity postFlightPlanBuilder(JObject entity)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/fpx/set");
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = "POST";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                string json = entity.ToString();
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
            {
                return new FlightPlanEntity(streamReader.ReadToEnd());
            }
        }
        /// <summary>
        /// Loads one company route by id; the id is sent as a JSON string, e.g. 42 becomes
        /// {"plan_id": "42"}. Exceptions propagate to the caller.
        /// </summary>
        public AirlineRouteImport getCompanyRoute(int planId)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/fpx/import/coroute/load");
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = "POST";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                string json = "{\"plan_id\": \"" + planId.ToString() + "\"}";
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
            {
                return new AirlineRouteImport(streamReader.ReadToEnd());
            }
        }
        /// <summary>
        /// The returned bool is the response's "error" field, not a success flag. Any exception,
        /// including a body without a boolean "error" field failing the cast, logs the stack trace
        /// and returns false, the same value as a reply whose "error" is false.
        /// </summary>
        public bool getResetFlight()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/fpx/reset");
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = "GET";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            try
            {
                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
                {
                    JObject result = JObject.Parse(streamReader.ReadToEnd());
                    return (bool)result["error"];
                }
            }
            catch (Exception excep)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Error when trying to reset the active flight plan:");
                logger.Line(DebugLogger.TYPE_EXCEPTION, excep.StackTrace);
            }

            return false;
        }
        /// <summary>
        /// Uses the makeRequest overload that takes an explicit timeout, here the 30 s API_TIMEOUT,
        /// so failures are logged and never thrown back to the caller.
        /// </summary>
        public void postIssueReport(Entities.IssueReport issue)
        {
            JObject data = new JObject(
                new JProperty("email", issue.email),
                new JProperty("desc", issue.description),
                new JProperty("log", issue.debug)
            );

            makeRequest("issue/report", "POST", data, API_TIMEOUT);
        }
        /// <summary>
        /// Builds the nested telemetry payload (heading, altitude, speed, flaps and radio groups)
        /// and returns the status produced by makeGpsRequest. "jfsn" is sent both at the top level
        /// and inside the radio group.
        /// </summary>
        public PilotStatus postGps(GpsData entity, PilotStatus pilotStatus)
        {
            JObject data = new JObject(
                new JProperty("guid", entity.guid),
                new JProperty("oguid", entity.oguid),
                new JProperty("jfsn", entity.jfsn),
                new JProperty("time", entity.time),
                new JProperty("lat", entity.lat),
                new JProperty("lng", entity.lng),
                new JProperty("hdg", new JObject(
                    new JProperty("true", entity.hdg_true),
                    new JProperty("mag", entity.hdg_mag)
                )),
                new JProperty("alt", new JObject(
                    new JProperty("asl", entity.alt_asl),
                    new JProperty("agl", entity.alt_agl)
                )),
                new JProperty("spd", new JObject(
                    new JProperty("tas", entity.spd_tas),
                    new JProperty("ias", entity.spd_ias),
                    new JProperty("gs", entity.spd_gs)
                )),
                new JProperty("flaps", new JObject(
                    new JProperty("cur", entity.flaps_cur),
                    new JProperty("tot", entity.flaps_tot)
                )),
                new JProperty("radio", new JObject(
                    new JProperty("com1", entity.com1),
                    new JProperty("com2", entity.com2),
                    new JProperty("nav1", entity.nav1),
                    new JProperty("nav2", entity.nav2),
                    new JProperty("tran", entity.tran),
                    new JProperty("jfsn", entity.jfsn)
                )),
                new JProperty("vsi", entity.vsi),
                new JProperty("pitch", entity.pitch),
                new JProperty("bank", entity.bank),
                new JProperty("gnd", entity.is_ground),
                new JProperty("park", entity.is_parked),
                new JProperty("gear", entity.gearup)
            );

            // 5 is in seconds; makeGpsRequest multiplies it to a 5000 ms timeout.
            return makeGpsRequest("rx/gps", "POST", data, 5, pilotStatus);
        }
        /// <summary>
        /// The reset report carries only the client GUID; recording, if enabled, is written under
        /// the name "rx_reset".
        /// </summary>
        public void postFlightReset(GpsResetData entity)
        {
            JObject data = new JObject(new JProperty("guid", entity.guid));
            makeRequest("rx/reset", "POST", data);
        }
        /// <summary>
        /// Departure report, sent through the fixed-timeout makeRequest, so failures are logged and
        /// not thrown. Speed carries only true airspeed, and wind is grouped as direction and
        /// speed.
        /// </summary>
        public void postTakeOff(TakeoffData entity)
        {
            JObject data = new JObject(
                new JProperty("guid", entity.guid),
                new JProperty("name", entity.name),
                new JProperty("icao", entity.icao),
                new JProperty("tail", entity.tail),
                new JProperty("type", entity.type),
                new JProperty("fuel", entity.fuel),
                new JProperty("zfw", entity.zfw),
                new JProperty("oew", entity.oew),
                new JProperty("lat", entity.lat),
                new JProperty("lng", entity.lng),
                new JProperty("hdg", new JObject(
                    new JProperty("true", entity.hdg_true),
                    new JProperty("mag", entity.hdg_mag)
                )),
                new JProperty("spd", new JObject(
                    new JProperty("tas", entity.spd_tas)
                )),
                new JProperty("wind", new JObject(
                    new JProperty("dir", entity.wind_direction),
                    new JProperty("spd", entity.wind_speed)
                )),
                new JProperty("pitch", entity.pitch),
                new JProperty("bank", entity.bank),
                new JProperty("jfsn", entity.jfsn)
            );

            makeRequest("rx/departure", "POST", data);
        }
        /// <summary>
        /// Arrival report; besides the departure fields it adds landing rate, g-force, flight time
        /// and the client, simulator and connection version fields. It goes through the same
        /// fixed-timeout makeRequest as departure.
        /// </summary>
        public void postLanding(LandingData entity)
        {
            JObject data = new JObject(
                new JProperty("guid", entity.guid),
                new JProperty("name", entity.name),
                new JProperty("icao", entity.icao),
                new JProperty("tail", entity.tail),
                new JProperty("type", entity.type),
                new JProperty("lat", entity.lat),
                new JProperty("lng", entity.lng),
                new JProperty("hdg", new JObject(
                    new JProperty("true", entity.hdg_true),
                    new JProperty("mag", entity.hdg_mag)
                )),
                new JProperty("spd", new JObject(
                    new JProperty("tas", entity.spd_tas)
                )),
                new JProperty("wind", new JObject(
                    new JProperty("dir", entity.wind_direction),
                    new JProperty("spd", entity.wind_speed)
                )),
                new JProperty("pitch", entity.pitch),
                new JProperty("bank", entity.bank),
                new JProperty("fpm", entity.fpm),
                new JProperty("g", entity.gforce),
                new JProperty("time", entity.time),
                new JProperty("fuel", entity.fuel),
                new JProperty("zfw", entity.zfw),
                new JProperty("cliver", entity.cliver),
                new JProperty("simver", entity.simver),
                new JProperty("simtype", entity.simtype),
                new JProperty("contype", entity.contype),
                new JProperty("isf", entity.isf),
                new JProperty("jfsn", entity.jfsn)
            );

            makeRequest("rx/arrival", "POST", data);
        }
        /// <summary>
        /// Returns the raw response text unparsed, or an empty string when the response has no
        /// stream. There is no try block, so a timeout after 5000 ms or an error status throws
        /// WebException to the caller.
        /// </summary>
        public string getAirlines()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/user/airline/tokens");
            httpRequest.Timeout = 5 * 1000;
            httpRequest.Method = "GET";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = Properties.Settings.Default.live_token.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";
            string str = "";
            using (WebResponse response = httpRequest.GetResponse())
            {
                Stream stream = response.GetResponseStream();
                if (stream != null)
                {
                    StreamReader streamReader = new StreamReader(stream);
                    str = streamReader.ReadToEnd();
                    // The reader is closed here by hand; the response itself is disposed by the
                    // using block.
                    streamReader.Close();
                }
            }
            return str;
        }
        /// <summary>
        /// Sends only the client GUID header, no pilot token, and embeds the local version string
        /// in hand-built JSON. Exceptions, including the 5000 ms timeout, propagate.
        /// </summary>
        public UpdateVersionInfo checkLatestUpdates(string localVersion)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/version");
            httpRequest.Timeout = 5 * 1000;
            httpRequest.Method = "POST";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                string json = "{\"local_version\": \"" + localVersion + "\"}";
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
            {
                return new UpdateVersionInfo(streamReader.ReadToEnd());
            }
        }
        public NewsUpdateInfo checkNewsUpdates()
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/news");
            // This timeout is already in milliseconds (3.5 s), unlike the other methods that
            // multiply by 1000.
            httpRequest.Timeout = 3500;
            httpRequest.Method = "GET";
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.ContentType = "application/json; charset=utf-8";
            httpRequest.Accept = "application/json";

            using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
            {
                return new NewsUpdateInfo(streamReader.ReadToEnd());
            }
        }
        /// <summary>
        /// Posts one telemetry sample and updates the caller's PilotStatus from the reply. On 201
        /// Created the fields are copied from the JSON, e.g. {"near":"EGLL","near_km":12} sets
        /// near_icao "EGLL" and near_icao_km 12, and the same object is returned; on 200 or any
        /// other success status it is returned unchanged. On WebException a new, empty PilotStatus
        /// is returned instead, so callers that keep the return value lose the previous status on
        /// network failure.
        /// </summary>
        private PilotStatus makeGpsRequest(string endpoint, string method, JObject data, int timeout, PilotStatus pilotStatus)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/" + endpoint);
            // This literal is sent as the pilot token whenever live mode is off, so anonymous
            // reports still carry the header.
            string token = "ANONYMOUS_PILOT_TOKEN";
            if (Properties.Settings.Default.live_enabled) {
                token = Properties.Settings.Default.live_token;
            }
            httpRequest.Timeout = timeout * 1000;
            httpRequest.Method = method;
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = token;
            // This header is sent only by the GPS path, not by makeRequest.
            httpRequest.Headers["X-V5-Feats"] = "true";
            // Only a null token is skipped; an empty string would still be sent as an empty header
            // value.
            if (Properties.Settings.Default.airline_token != null)
            {
                httpRequest.Headers["X-Airline-Token"] = Properties.Settings.Default.airline_token;
            }
            // Telemetry helpers send "text/json", while the direct methods declare
            // "application/json; charset=utf-8".
            httpRequest.ContentType = "text/json";
            httpRequest.Accept = "application/json";

            // The recorder is created in the constructor only when TELNETRA_RECORD_MODE is "1". Any
            // failure while recording is swallowed so it never stops the report from being sent.
            if (logger.recordFlightDataEmits)
            {
                try
                {
                    this.flightRecorder.record("gps", data.ToString());
                }
                catch { }
            }

            try
            {
                using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    string json = data.ToString();
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                HttpWebResponse resp = (HttpWebResponse)httpRequest.GetResponse();
                using (StreamReader streamReader = new StreamReader(resp.GetResponseStream()))
                {
                    var respString = streamReader.ReadToEnd();
                    // A parsing failure or a missing field in this branch (a null token cast to
                    // int throws) is not a WebException, so it escapes the catch below and reaches
                    // the caller.
                    if (resp.StatusCode == HttpStatusCode.Created)
                    {
                        JObject respJson = (JObject)JsonConvert.DeserializeObject(respString);
                        pilotStatus.pilot_id = (int)respJson["pilot_id"];
                        pilotStatus.pilot_name = (String)respJson["pilot_name"];
                        pilotStatus.plan_id = (String)respJson["plan_id"];
                        pilotStatus.near_icao = (String)respJson["near"];
                        pilotStatus.near_icao_km = (int)respJson["near_km"];
                        pilotStatus.status_line1 = (String)respJson["spoken"]["d"];
                        pilotStatus.status_line2 = (String)respJson["spoken"]["s"];
                        return pilotStatus;
                    }
                    else if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        return pilotStatus;
                    }
                }
                return pilotStatus;
            }
            catch (WebException excep)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Web Services error:");
                logger.Line(DebugLogger.TYPE_EXCEPTION, excep.Message);
            }

            return new PilotStatus();
        }
        /// <summary>
        /// Posts a payload and ignores the reply body; the timeout is given in seconds.
        /// postIssueReport is its caller in this class.
        /// </summary>
        private void makeRequest(string endpoint, string method, JObject data, int timeout)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/" + endpoint);
            string token = "ANONYMOUS_PILOT_TOKEN";
            if (Properties.Settings.Default.live_enabled) {
                token = Properties.Settings.Default.live_token;
            }
            httpRequest.Timeout = timeout * 1000;
            httpRequest.Method = method;
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = token;
            httpRequest.ContentType = "text/json";
            httpRequest.Accept = "application/json";
            if (Properties.Settings.Default.airline_token != null)
            {
                httpRequest.Headers["X-Airline-Token"] = Properties.Settings.Default.airline_token;
            }
            // Unlike the GPS path, a recording failure here is not caught, so it escapes to the
            // caller before the request is sent.
            if (logger.recordFlightDataEmits)
            {
                // The recording name is the endpoint with slashes replaced, e.g. "rx/departure"
                // becomes "rx_departure".
                this.flightRecorder.record(endpoint.Replace('/', '_'), data.ToString());
            }

            try
            {
                using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    string json = data.ToString();
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
                {
                    // The body is read to the end only to complete the exchange; its content is
                    // discarded, so the server's reply never affects the caller.
                    streamReader.ReadToEnd();
                }

            }
            catch (WebException excep)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Web Services error:");
                logger.Line(DebugLogger.TYPE_EXCEPTION, excep.Message);
            }
        }
        /// <summary>
        /// This overload uses the API_TIMEOUT of 30 seconds. It is used for reset, takeoff and
        /// landing reports.
        /// </summary>
        private void makeRequest(string endpoint, string method, JObject data)
        {
            // Apart from the fixed timeout this mirrors the overload above, so changes to headers,
            // recording or error handling need to be made in both.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(apiBaseUrl + "api/v3/" + endpoint);
            string token = "ANONYMOUS_PILOT_TOKEN";
            if (Properties.Settings.Default.live_enabled) {
                token = Properties.Settings.Default.live_token;
            }
            httpRequest.Timeout = API_TIMEOUT * 1000;
            httpRequest.Method = method;
            httpRequest.Headers["X-Client-Guid"] = Properties.Settings.Default.guid.ToString();
            httpRequest.Headers["X-Pilot-Token"] = token;
            httpRequest.ContentType = "text/json";
            httpRequest.Accept = "application/json";
            if (Properties.Settings.Default.airline_token != null)
            {
                httpRequest.Headers["X-Airline-Token"] = Properties.Settings.Default.airline_token;
            }
            if (logger.recordFlightDataEmits)
            {
                // Same recording rule as the other overload: names are derived from the endpoint
                // and a recorder failure is not caught.
                this.flightRecorder.record(endpoint.Replace('/', '_'), data.ToString());
            }

            try
            {
                using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    string json = data.ToString();
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpRequest.GetResponse()).GetResponseStream()))
                {
                    // The reply is drained and discarded; only a WebException is caught and
                    // logged.
                    streamReader.ReadToEnd();
                }

            }
            catch (WebException excep)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Web Services error:");
                logger.Line(DebugLogger.TYPE_EXCEPTION, excep.Message);
            }
        }

    }
}
