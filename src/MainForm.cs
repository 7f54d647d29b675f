/*
 * Runs the main client window. A one-second mainLoop tick reads the simulator through blackbox and
 * turns its on-ground, ground-speed and pushback readings into a takeoff/landing state machine.
 * That state lives in capture_takeoff, capture_landing, has_taken_off, captured_at and
 * flight_guid, and each phase is reported through ws. A separate gpsLoop posts position reports at
 * an interval that tweakGpsTimer retunes, and every post replaces pilotStatus and refreshes the
 * presence text. Landings are scored, shown in the readout boxes, optionally held back by
 * delayedLandingLoop, and can start the delayed arrival and pushback sound timers.
 * setApplicationState reapplies saved settings to menus, layout and the airline selector, and runs
 * again whenever a preferences window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using VELBELIX.entities;
using System.Data;
using System.IO;
using System.Net;
using System.Drawing;
using VELBELIX.LandingRateCalculator;
using System.Threading;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VELBELIX.ApiServer;
using VELBELIX.Airlines;
using VELBELIX.Entities;
using VELBELIX.AircraftManager;
using VELBELIX.AirlineStyler;
using VELBELIX.Charts;
using VELBELIX.DiscordRichPresence;
using VELBELIX.LandingCsvRecorder;
using VELBELIX.WebServer;
using VELBELIX.WeatherReports;
using System.Runtime.CompilerServices;
using VELBELIX.JoinFs;
using VELBELIX.Properties;
using VELBELIX.RoutePlanner;
using VELBELIX.GlobalKeyBindForMaximiseVELBELIX;
using VELBELIX.Blackbox;
using Microsoft.Win32;
using VELBELIX.DebugOutput;
using Point = System.Drawing.Point;
using VELBELIX.ScreenshotWatcher;
using VELBELIX.SimulatorVersonDetect;
using System.IO.Compression;

namespace VELBELIX
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Client for the remote web service. This class calls it to post positions, takeoffs,
        /// landings and flight resets, and to fetch updates, news and airlines.
        /// </summary>
        public WebServices ws;

        /// <summary>
        /// Local API server. Each startApiServices call builds a new one and stopApiServices stops
        /// it.
        /// </summary>
        public ApiServer.Server apiServer;
        /// <summary>
        /// Tracks whether the API server was started. setApplicationState reads it to pick which of
        /// Start/Stop is enabled, and cbxPilotOrg_SelectedIndexChanged reads it to decide whether
        /// to restart the server.
        /// </summary>
        public bool api_services_running = false;

        /// <summary>
        /// Identifier of the current flight. It starts as default(Guid), whose string form equals
        /// BLANK_GUID, and mainLoop_Tick treats that as "no flight yet". newFlightGuid replaces it,
        /// and nothing in this class sets it back to blank.
        /// </summary>
        public Guid flight_guid;

        public Guid PreviousGuid = default(Guid);

        public bool on_ground;
        /// <summary>
        /// Armed while a touchdown is expected. mainLoop_Tick only calls aircraftHasLanded when it
        /// is set, MainForm_FormClosing treats it as "possibly still in flight", and
        /// aircraftManagerToolStripMenuItem_Click uses it to block the aircraft manager.
        /// </summary>
        public bool capture_landing = false;
        /// <summary>
        /// Armed while a liftoff is expected. The takeoff branch of mainLoop_Tick only fires when
        /// it is set, and aircraftHasTakenOff clears it.
        /// </summary>
        public bool capture_takeoff = false;
        /// <summary>
        /// Set once the current flight has left the ground. It enables the pushback re-arm branch
        /// in mainLoop_Tick and the arrival announcement in arrivalAnnoucementTimer_Tick.
        /// </summary>
        public bool has_taken_off = false;
        /// <summary>
        /// Unix seconds of the last detected phase change. With AUTO_RESET_SECONDS it forces a gap
        /// of more than 30 seconds before another landing or takeoff can be detected.
        /// </summary>
        private long captured_at = 0L;
        /// <summary>
        /// String form of an empty Guid. It is compared with flight_guid.ToString() and
        /// Settings.Default.guid to detect "not assigned yet".
        /// </summary>
        public const string BLANK_GUID = "00000000-0000-0000-0000-000000000000";
        public string screenshotPath = "";
        /// <summary>
        /// Simulator data source. mainLoop_Tick calls read() once at the start of each tick, before
        /// any getter on data is used in that tick.
        /// </summary>
        public DataRecorder blackbox = new DataRecorder();

        /// <summary>
        /// Detects the running simulator and connection method. detect() runs on the first tick of
        /// each connection and again after each landing; setOfflineMode() runs on every
        /// disconnected tick.
        /// </summary>
        public SimulatorProcess simulator = new SimulatorProcess();

        /// <summary>
        /// Measures flight time for the current flight. It is restarted at takeoff, stopped during
        /// an airborne pause and stopped again when a landing report is sent. Its whole seconds
        /// fill the time field of position and landing reports.
        /// </summary>
        private Stopwatch time_flight = new Stopwatch();

        /// <summary>
        /// Remembers that checkSimulatorIsPaused has already stopped time_flight, so each pause and
        /// resume acts once instead of on every tick.
        /// </summary>
        private bool is_paused = false;

        /// <summary>
        /// True once a tick has seen the simulator connected. Connection work is gated on it being
        /// false, and cleanup on disconnect is gated on it being true; the last line of the
        /// disconnected branch clears it.
        /// </summary>
        private bool was_connected;
        /// <summary>
        /// Set by updateClientStatus. mainLoop_Tick reads it before calling updateClientStatus, so
        /// the JoinFS block runs only on the first connected tick of a session.
        /// </summary>
        private bool previously_connected;

        private string[] arguments;

        /// <summary>
        /// Gap in seconds required after captured_at before another phase change can be detected.
        /// </summary>
        private const int AUTO_RESET_SECONDS = 30;

        /// <summary>
        /// Aircraft name seen on the previous tick. A different name swaps the active aircraft
        /// profile without starting a new flight.
        /// </summary>
        public string currentAircraftLabel = "";

        /// <summary>
        /// Latest pilot status returned by ws.postGps. Every disconnected tick resets it to a
        /// "Waiting for aircraft" state.
        /// </summary>
        public PilotStatus pilotStatus = new PilotStatus();

        /// <summary>
        /// Landing report held back during the touch-and-go wait. Non-null means a report is still
        /// pending, which MainForm_FormClosing checks before allowing the window to close.
        /// </summary>
        private LandingData delayedSendBuffer;

        /// <summary>
        /// Starts as a placeholder parsed from an inline JSON string with id 0. This gives
        /// latestNews a value even if checkLatestNews fails.
        /// </summary>
        public NewsUpdateInfo latestNews = new NewsUpdateInfo("{\"id\": 0, \"title\": \"\",\"url\": \"\",\"created_at\":\"\"}");

        /// <summary>
        /// Global hotkey hook. The constructor registers Ctrl+Alt+Shift+L on it and routes presses
        /// to hook_KeyPressed.
        /// </summary>
        private KeyboardHook hook = new KeyboardHook();

        /// <summary>
        /// Set while a landing report waits in delayedSendBuffer. It keeps the zero-ground-speed
        /// branch of mainLoop_Tick from starting a new flight during that wait.
        /// </summary>
        private bool captureTouchAndGo = false;

        /// <summary>
        /// Unix seconds when the pushback sound was last scheduled. It limits scheduling to once
        /// per 300 seconds.
        /// </summary>
        private long pushback_at = 0L;

        /// <summary>
        /// Position interval in milliseconds that tweakGpsTimer applies above 20000 ft.
        /// </summary>
        private const int GPS_TICK_ABOVE20K = 30000;

        /// <summary>
        /// Position interval in milliseconds that tweakGpsTimer applies while the aircraft is
        /// rolling on the ground.
        /// </summary>
        private const int GPS_TICK_GROUNDMOVE = 10000;

        /// <summary>
        /// Default position interval in milliseconds. tweakGpsTimer also uses the same value,
        /// 20000, as its altitude limit in feet.
        /// </summary>
        private const int GPS_TICK_DEFAULT = 20000;

        /// <summary>
        /// Shared debug logger. It is built first in the constructor because the airline cache, the
        /// web services and most child windows take it.
        /// </summary>
        private DebugLogger logger;

        /// <summary>
        /// Exists only when a valid screenshot path was configured at launch. It watches that
        /// folder together with the blackbox.
        /// </summary>
        private VELBELIX.ScreenshotWatcher.Monitor screenshoter;

        /// <summary>
        /// Debug output window. It exists only when TELNETRA_DEBUG_MODE was "1" when the form was
        /// constructed.
        /// </summary>
        private VELBELIX.DebugOutput.DebugOutputForm dof;

        /// <summary>
        /// Filled on every tick in debug mode and handed to dof.UpdateStatus.
        /// </summary>
        internal VELBELIX.DebugOutput.DebugTransferObject dto;

        /// <summary>
        /// Airline entities, looked up with Get(abbreviation) whenever the active airline is
        /// resolved. Being readonly, it can only be assigned in the constructor.
        /// </summary>
        public readonly AirlineEntityListCache airlineCache;

        /// <summary>
        /// Airline chosen in cbxPilotOrg, or null for none. startApiServices passes its current
        /// value to each new server.
        /// </summary>
        public AirlineEntity activeAirline;

        /// <summary>
        /// Holds the active aircraft profile. Its flags control sounds and scoring, and its ICAO
        /// and tail go into reports. It is null until the constructor creates it, which happens
        /// after the first setApplicationState call.
        /// </summary>
        public AircraftManager.AircraftManager aircraftManager;

        /// <summary>
        /// Presence client. It is created on connection or on a new flight when live_enabled is set
        /// and drpc_disabled is not, and it is disposed on disconnect and on the exit paths.
        /// </summary>
        private DiscordRPCClient discordRPClient;

        /// <summary>
        /// JoinFS integration. While it is non-null and the feature is usable, getJfsnString
        /// returns the saved nickname for the jfsn field of reports.
        /// </summary>
        private VELBELIX.JoinFs.JoinFsIntegration joinFsClient;

        /// <summary>
        /// Unix seconds shown as the presence start time. Takeoff, landing and a new flight each
        /// reset it.
        /// </summary>
        private int discordTimestampValue;

        private string flightRecordingSessionId;

        /// <summary>
        /// Builds the form, wires the hotkey and the logger, and applies settings before the
        /// aircraft manager exists, so setApplicationState has to tolerate a null aircraftManager.
        /// Update and news checks are called from here, before the window is shown.
        /// </summary>
        public MainForm(string[] args)
        {
            // Subscribed before anything else, so OnApplicationExit runs on every later
            // Application.Exit, including the auto-close path in mainLoop_Tick.
            Application.ApplicationExit += OnApplicationExit;

            InitializeComponent();

            // The recording menu items are made visible only when TELNETRA_RECORD_MODE is exactly
            // "1".
            if (Environment.GetEnvironmentVariable("TELNETRA_RECORD_MODE") == "1")
            {
                toolStripSeparator10.Visible = true;
                startRecordingToolStripMenuItem.Visible = true;
                openRecordingsToolStripMenuItem.Visible = true;
            }

            hook.KeyPressed += hook_KeyPressed;

            // All three modifiers plus L are needed; hook_KeyPressed toggles the window.
            hook.RegisterHotKey(VELBELIX.GlobalKeyBindForMaximiseVELBELIX.ModifierKeys.Alt | VELBELIX.GlobalKeyBindForMaximiseVELBELIX.ModifierKeys.Control | VELBELIX.GlobalKeyBindForMaximiseVELBELIX.ModifierKeys.Shift, System.Windows.Forms.Keys.L);

            // Logs go to a debug folder under the roaming AppData "VELBELIX Client" folder.
            // debugLogToolStripMenuItem1_Click builds the same path to open debug.log.
            string localAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client");

            string logPath = Path.Combine(localAppData, "debug");

            logger = new DebugLogger(logPath);

            // Created after the logger because it needs it.
            airlineCache = new AirlineEntityListCache(logger);

            ws = new WebServices(logger,simulator);

            arguments = args;

            // Gives a new installation its persistent client guid before any settings are applied.
            this.checkClientGuid();

            // Make sure VELBELIX is opened in normal mode BEFORE it auto closes to systray/minimizes based on below command.
            this.ShowInTaskbar = true;
            // Forces a normal, taskbar-visible window first; MainForm_Shown may hide it to the
            // tray afterwards.
            this.WindowState = FormWindowState.Normal;

            // Runs while aircraftManager is still null, which is why setApplicationState checks it
            // before use.
            this.setApplicationState();

            OperatingSystem os = Environment.OSVersion;

            // Starting the phase clock at launch means no landing or takeoff can be detected
            // during the first 30 seconds.
            this.captured_at = time();

            this.logger.Line(DebugLogger.TYPE_APP, "********** VELBELIX CLIENT APP LAUNCHED **********");
            this.logger.Line(DebugLogger.TYPE_APP, "VELBELIX Build Version: " + Common.VERSION);
            this.logger.Line(DebugLogger.TYPE_APP, "OS Version: " + os.VersionString);
            this.logger.Line(DebugLogger.TYPE_APP, "Waiting for FUSIPC connection...");


            // An existing screenshot folder gets a watcher tied to the blackbox. A missing one is
            // cleared from the settings and saved, so the check does not fail again on the next
            // launch.
            if (Settings.Default.screenshot_path != "")
            {
                if (Directory.Exists(Settings.Default.screenshot_path))
                {
                    screenshoter = new VELBELIX.ScreenshotWatcher.Monitor(logger);
                    screenshoter.path = Settings.Default.screenshot_path;
                    screenshoter.Watch(blackbox);
                }
                else
                {
                    logger.Line(DebugLogger.TYPE_EXCEPTION, "Screenshot path (" + Settings.Default.screenshot_path + ") cannot be found, disabling geotagging!");
                    Settings.Default.screenshot_path = "";
                    Settings.Default.Save();
                }

            }

            if (Settings.Default.helicopter_support == true)
            {
                logger.Line(DebugLogger.TYPE_APP, "Helicopter support (experimental) is enabled!");
            }

            // dto and dof are created only if debug mode is on at this moment; the later debug
            // blocks use them under the same check.
            if (DEBUG_ENABLED == true)
            {
                dto = new DebugTransferObject();
                dof = new VELBELIX.DebugOutput.DebugOutputForm();
                dof.Show();
            }

            // Created after setApplicationState. The first active profile is chosen from whatever
            // aircraft name the blackbox reports at this point.
            aircraftManager = new VELBELIX.AircraftManager.AircraftManager(blackbox, logger);
            aircraftManager.updateActiveAircraft(blackbox.data.getAircraftName());

            // Passing true means only updates flagged as important prompt the user at launch.
            checkAutoUpdates(true);

            checkLatestNews();

            SfxPlayer.Play("sfx\\misc\\init.wav", true, ""); // no reverb on client startup

            // Auto start API services (if enabled)
            if (Settings.Default.live_enabled && Settings.Default.api_services_enabled && Settings.Default.api_auto_start)
            {
                logger.Line(DebugLogger.TYPE_APP, "Auto-starting Data Connector...");
                startApiServices();
            }
        }

        /// <summary>
        /// Evaluated on every access, so it follows the environment variable at the moment it is
        /// read.
        /// </summary>
        private bool DEBUG_ENABLED => Environment.GetEnvironmentVariable("TELNETRA_DEBUG_MODE") == "1";

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, truncated by the cast. For example, 90.7
        /// seconds after the epoch gives 90. It drives the phase gap and the pushback throttle.
        /// </summary>
        private  long time()
        {
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
            return (long)t.TotalSeconds;
        }

        /// <summary>
        /// Fires every gpsLoop.Interval milliseconds: 30000 at start, later retuned by
        /// tweakGpsTimer. It posts a position only while the simulator is connected, and the empty
        /// old guid means no earlier flight is linked.
        /// </summary>
        private void gpsLoop_Tick(object sender, EventArgs e)
        {
            if (this.blackbox.connected == true)
            {
                this.sendPosition("", false);
            }
        }

        /// <summary>
        /// Any exception is swallowed, leaving latestNews and the menu item unchanged. The item
        /// appears when the fetched id is greater than the read_news id that
        /// latestNewsToolStripMenuItem_Click saves; for example, id 12 with read_news 11 shows it.
        /// </summary>
        private void checkLatestNews()
        {
            try
            {
                // Check for latest version
                latestNews = ws.checkNewsUpdates();

                if (latestNews.id > Settings.Default.read_news)
                {
                    latestNewsToolStripMenuItem.Visible = true;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs every 1000 ms. After read(), the connected branch does one-time connection work,
        /// creates a flight if none exists, then checks in order: landing, takeoff, pushback
        /// re-arm, pushback sound, then the GPS interval. The first three checks end the tick with
        /// return, so tweakGpsTimer and the debug block are skipped on those ticks. The
        /// disconnected branch clears status, releases integrations and closes out an open flight.
        /// </summary>
        private void mainLoop_Tick(object sender, EventArgs e)
        {
            blackbox.read();

            if (blackbox.connected == true)
            {
                // On the first connected tick previously_connected is still false, because
                // updateClientStatus sets it later in this tick.
                if (!previously_connected)
                {
                    if (JoinFSHelper.FeatureCanBeUsed() == true)
                    {
                        // A fresh integration is built for each connection. If AutoConnect cannot
                        // find the client, its message is shown and the tick carries on.
                        joinFsClient = new JoinFsIntegration(logger);

                        try
                        {
                            joinFsClient.AutoConnect();
                        }
                        catch (VELBELIX.JoinFs.Exceptions.JoinFsClientNotFoundException exc)
                        {
                            MessageBox.Show(exc.Message,
                                            "JoinFS Client Not Found!",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                        }

                        if (Settings.Default.jfs_show_connect_msg == true)
                        {
                            blackbox.message("Connecting to FsHub live traffic...", 5);
                        }
                    }
                }

                // It runs once per connection: it re-detects the simulator and starts the presence
                // client if it is allowed.
                if (!was_connected)
                {
                    simulator.detect();

                    this.logger.Line(DebugLogger.TYPE_APP, "Detected: " + simulator.FlightSim);

                    // A presence client is created only when none is running, live_enabled is set
                    // and drpc_disabled is clear. The else branch logs the "disabled" message
                    // whenever any of these fails, including when a client is already started.
                    if ((discordRPClient == null || !discordRPClient.isStarted()) && Settings.Default.live_enabled && !Settings.Default.drpc_disabled)
                    {
                        discordRPClient = new DiscordRPCClient();
                        discordRPClient.Init(Common.DISCORD_APP_ID);
                    }
                    else
                    {
                        this.logger.Line(DebugLogger.TYPE_APP, "Discord features have been disabled by the user!");
                    }
                }

                // Set after the one-time block so that block runs once per connection.
                was_connected = true;

                // Called on every tick, but it only acts when the status changes; see
                // updateClientStatus.
                updateClientStatus(true);

                // No flight yet, so one is created and armed from the current state. Starting in
                // the air counts as already taken off: the flight timer starts and a touchdown is
                // awaited. On the ground, a takeoff is awaited. The tick ends here, so phase
                // checks begin on the next tick.
                if (flight_guid.ToString() == BLANK_GUID)
                {
                    newFlightGuid();

                    if (!blackbox.data.getOnGround())
                    {
                        has_taken_off = true;
                        capture_landing = true;
                        time_flight.Restart();
                    }
                    else
                    {
                        capture_takeoff = true;
                    }

                    return;
                }
                else
                {
                    // An aircraft change during a session swaps the active profile but keeps the
                    // same flight.
                    if (currentAircraftLabel != blackbox.data.getAircraftName())
                    {
                        currentAircraftLabel = blackbox.data.getAircraftName();
                        aircraftManager.updateActiveAircraft(blackbox.data.getAircraftName());
                    }

                    // Runs before the phase checks so time_flight is already correct when a
                    // landing reads it.
                    checkSimulatorIsPaused();

                    // Decide we have landed
                    if (blackbox.data.getOnGround() == true && capture_landing == true && (time() > (captured_at + AUTO_RESET_SECONDS)))
                    {
                        // Ground contact counts as a landing if the aircraft is still moving, or
                        // always with helicopter support on. For example, captured_at 4960 (the
                        // takeoff) and touchdown at 5000 passes the 30-second gap, and ground
                        // speed 120 leads to aircraftHasLanded. With ground speed 0 and no
                        // touch-and-go pending, the aircraft is treated as parked: a new flight
                        // starts and a takeoff is awaited.
                        if (blackbox.data.getSpdGs() != 0 || Settings.Default.helicopter_support == true)
                        {
                            // Reset before reporting, so the next phase change has to wait another
                            // 30 seconds.
                            this.captured_at = time();

                            this.aircraftHasLanded();
                        }
                        else
                        {
                            if (captureTouchAndGo == false)
                            {
                                newFlightGuid();
                                capture_landing = false;
                                capture_takeoff = true;
                            }
                        }

                        // Whichever branch ran, the tick ends, so an aircraft that is on the
                        // ground and armed for landing is never tested for pushback on the same
                        // tick.
                        return;
                    }

                    // Decide we have taken off
                    if (blackbox.data.getOnGround() == false && capture_takeoff == true && (time() > (captured_at + AUTO_RESET_SECONDS)))
                    {
                        // Mirrors the landing check: airborne, armed for takeoff, and more than 30
                        // seconds since the last change. The flight timer restarts after the
                        // report, so flight time counts from liftoff.
                        this.captured_at = time();

                        this.aircraftHasTakenOff();
                        time_flight.Restart();
                        return;
                    }

                    // If flight was completed and is armed again in one flight (but does not indicate it has 
                    // switched to landed but has swtiched back to pushback
                    if (blackbox.data.getOnGround() == true && blackbox.data.getIsPushback() == true && has_taken_off == true)
                    {
                        // Pushback after a recorded takeoff starts a new flight armed for takeoff.
                        // Clearing has_taken_off keeps this branch from firing again on the next
                        // tick while pushback continues.
                        newFlightGuid();
                        capture_takeoff = true;
                        capture_landing = false;
                        has_taken_off = false;
                        return;
                    }

                    // Only play if flight is new (previous pushback is > 5 minutes ago!)
                    if (blackbox.data.getOnGround() == true && blackbox.data.getIsPushback() == true && pushback_at < (time() - 300L) && Settings.Default.sim_play_pushback_sfx == true && aircraftManager.activeAircraft.SfxCabinSafetyAnnoucement == true)
                    {
                        // The throttle pushback_at < time() - 300 allows one schedule per 5
                        // minutes. For example, with the last schedule at 1000, a pushback at 1250
                        // is ignored and one at 1301 schedules again. It also needs the pushback
                        // sound setting and the profile's cabin-safety flag.
                        pushback_at = time();

                        // Wait a random time 5-20 seconds BEFORE is plays the sound
                        int delay_time = new Random().Next(5, 20);

                        // Random.Next(5, 20) excludes its upper bound, so the delay is 5 to 19
                        // seconds. pushbackDelayTimer_Tick stops the timer after one tick.
                        pushbackDelayTimer.Interval = (delay_time * 1000);
                        pushbackDelayTimer.Start();
                    }

                    // Reached only on ticks with no phase change. It may send an extra position
                    // when the interval bracket changes.
                    tweakGpsTimer();
                }
            }
            else
            {
                // Runs on every disconnected tick. The pilot status is reset locally, and the next
                // successful sendPosition replaces it with the server's reply.
                updateClientStatus(false);
                pilotStatus.pilot_id = null;
                pilotStatus.pilot_name = null;
                pilotStatus.plan_id = "";
                pilotStatus.near_icao = "";
                pilotStatus.near_icao_km = null;
                pilotStatus.status_line1 = "Waiting for aircraft";
                pilotStatus.status_line2 = "";

                // JoinFS is closed only if this session had been connected, a connect mode is set
                // and auto-disconnect is not disabled. Dropping the reference makes the next
                // connection build a new integration.
                if (joinFsClient != null &&
                            was_connected &&
                            JoinFSHelper.FeatureCanBeUsed() == true &&
                            Settings.Default.jfs_connect_mode > 0 &&
                            Settings.Default.jfs_disable_auto_disconnect == false)
                {
                    joinFsClient.ForceQuit();
                    joinFsClient = null;
                }

                // Reset simulator Detection
                simulator.setOfflineMode();

                // Disposed and set to null so the next connection can create a new presence
                // client.
                if (discordRPClient != null && discordRPClient.isStarted())
                {
                    discordRPClient.CloseConnectionAndDispose();
                    discordRPClient = null;
                }

                // If sim closed, VELBELIX is running, Not set to startup and was connected, the close the app!
                if (was_connected && Settings.Default.app_auto_close && !Settings.Default.app_auto_start)
                {
                    this.logger.Line(DebugLogger.TYPE_APP, "Auto-closing the application (with the sim) based on user settings.");

                    // A final position is sent with the nickname blanked. With no JoinFS client,
                    // Application.Exit is called straight away. Otherwise JoinFS is force-quit if
                    // its process is running from jfs_exe_path, and then Application.Exit is
                    // called.
                    this.sendPosition(this.flight_guid.ToString(), true);

                    if (joinFsClient == null)
                    {
                        Application.Exit();
                    }
                    

                    if (joinFsClient != null && JoinFSHelper.FeatureCanBeUsed() == true && joinFsClient.CheckIsRunningByProcessFilePath(Settings.Default.jfs_exe_path))
                    {
                        this.logger.Line(DebugLogger.TYPE_APP, "Auto-closing JoinFS...");

                        joinFsClient.ForceQuit();
                    }                    

                    Application.Exit();
                }

                // If aircraft disconnected and flight guid is set the send disconnect (ie: sim closed first and Blackbox not running).
                if (was_connected && flight_guid.ToString() != BLANK_GUID)
                {
                    // Closes out the open flight with a last position (the current guid as the old
                    // guid, nickname blanked) followed by a flight reset. flight_guid itself is
                    // kept, so a reconnection continues the same flight.
                    this.sendPosition(flight_guid.ToString(), true);
                    this.ws.postFlightReset(new GpsResetData
                    {
                        guid = flight_guid.ToString()
                    });
                }

                // Cleared last, so the was_connected-gated blocks above run only on the first
                // disconnected tick after a connection.
                was_connected = false;
            }

            if (DEBUG_ENABLED == true)
            {
                // Copies the state flags and raw readings into dto for the debug window, once per
                // tick that reaches this point.
                dto.HasTakenOff = has_taken_off;
                dto.CaptureTakeOff = capture_takeoff;
                dto.CaptureLanding = capture_landing;
                // Integer division turns milliseconds into whole seconds; for example, 65432 ms
                // shows as 65.
                dto.CurrentFlightTime = (time_flight.ElapsedMilliseconds / 1000).ToString();
                // The interval is shown the same way, so 20000 ms shows as 20.
                dto.CurrentGpsInterval = (gpsLoop.Interval / 1000).ToString();
                dto.AircraftLabel = blackbox.data.getAircraftName();
                dto.AircraftType = blackbox.data.getAircraftType();
                dto.ActiveAircraft = aircraftManager.activeAircraft.AircraftCustomName;

                if (activeAirline != null)
                {
                    dto.ActiveAirline = activeAirline.name;
                }
                else
                {
                    dto.ActiveAirline = "Not set!";
                }

                dto.Gforce = blackbox.data.getGforce().ToString("0.00");
                dto.Vsi = blackbox.data.getVsi().ToString();
                dto.SpdTas = blackbox.data.getSpdTas().ToString();
                dto.SpdIas = blackbox.data.getSpdIas().ToString();
                dto.SpdGs = blackbox.data.getSpdGs().ToString();
                dto.AltAgl = blackbox.data.getAltAgl().ToString();
                dto.AltAsl = blackbox.data.getAltAsl().ToString();
                dto.Pitch = blackbox.data.getPitch().ToString();
                dto.Bank = blackbox.data.getBank().ToString();
                dto.HdgMag = blackbox.data.getHeading().usingMagnetic().degrees().ToString();
                dto.HdgTrue = blackbox.data.getHeading().usingTrue().degrees().ToString();
                dto.WindSpd = blackbox.data.getWindSpeed().ToString();
                dto.WindDir = blackbox.data.getWindDirection().degrees().ToString();
                dto.WeightOew = blackbox.data.getOew().toKgs().ToString();
                dto.WeightZfw = blackbox.data.getZfw().toKgs().ToString();
                dto.WeightFuel = blackbox.data.getFuel().toKgs().ToString();
                dto.Lat = blackbox.data.getLat();
                dto.Lng = blackbox.data.getLng();

                dto.VersionFsuipc = blackbox.data.getSimVersion();
                dto.VersionSimulator = simulator.FlightSim;
                dto.VersionConnection = simulator.ConnectionMethod;

                dto.RadioCom1 = blackbox.data.getFreqCom1().ToString();
                dto.RadioCom2 = blackbox.data.getFreqCom2().ToString();
                dto.RadioNav1 = blackbox.data.getFreqNav1().ToString();
                dto.RadioNav2 = blackbox.data.getFreqNav2().ToString();
                dto.Xpndr = blackbox.data.getXpnder();

                dto.flapsHas = blackbox.data.getHasFlaps();
                dto.flapsTotal = blackbox.data.getFlapsTotal().ToString();
                dto.flapsSelected = blackbox.data.getFlapsState().ToString();

                dto.speedbrake = blackbox.data.getIsSpdBrk();
                dto.parkbrake = blackbox.data.getIsParkBrk();
                dto.gearUp = blackbox.data.getIsGearUp();
                dto.onGround = blackbox.data.getOnGround();

                dto.pushbackState = blackbox.data.getPushbackState().ToString();
                dto.isPushingBack = blackbox.data.getIsPushback();
                dto.isPaused = blackbox.data.getIsPaused();
                dto.autopilot = blackbox.data.getIsAutoPilot();
                dto.readyToFly = blackbox.data.getIsReadyToFly();
                dto.inMenus = blackbox.data.getIsInMenus();
                dto.isCrashed = blackbox.data.getIsCrashed();

                dof.UpdateStatus(dto);
            }
        }

        /// <summary>
        /// Captures the touchdown readings, shows them, scores the landing and builds the landing
        /// report. It then either sends the report now or holds it for the touch-and-go wait, plays
        /// any landing sounds and optionally appends a CSV row. Every value comes from the blackbox
        /// reading of the current tick.
        /// </summary>
        private void aircraftHasLanded()
        {
            // Restarts the presence timer at touchdown.
            discordTimestampValue = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            // Kept armed here. The immediate-send branch below disarms it, while the touch-and-go
            // branch leaves it set until delayedLandingLoop_Tick sends the report.
            capture_landing = true;

            txtFPM.Text = "---";

            Int32 fpm_int = Convert.ToInt32(blackbox.data.getVsi());

            // Always zero or negative: a descent of -250 stays -250, and a reading of 120 becomes
            // -120. This is the value shown in txtFPM and sent as fpm.
            Int32 fpm_abs = fpm_int < 0 ? fpm_int : -fpm_int;

            // The scorer receives this raw signed reading, not fpm_abs.
            double fpm = blackbox.data.getVsi();

            // G-force rounded to two decimals. The same string is shown, reported and logged, and
            // it is parsed back to a double for scoring, so a reading of 1.237 is scored as 1.24.
            string gfh_abs = blackbox.data.getGforce().ToString("0.00");

            // Bank is shown without its sign, followed by an arrow for the side: -3.5 shows as
            // "3.5  <  ", 2 as "2  >  ", and 0 as "0  --  ".
            if (blackbox.data.getBank() < 0)
            {
                txtBank.Text = blackbox.data.getBank().ToString().Replace("-", "") + "  <  ";
            }
            else if (blackbox.data.getBank() > 0)
            {
                txtBank.Text = blackbox.data.getBank().ToString() + "  >  ";
            }
            else
            {
                txtBank.Text = "0  --  ";
            }

            // Pitch is shown the same way: a negative value gets the ˄ mark and a positive one the
            // v mark, so -1.2 shows as "1.2  ˄  ".
            if (blackbox.data.getPitch() < 0)
            {
                txtPitch.Text = blackbox.data.getPitch().ToString().Replace("-", "") + "  ˄  ";
            }
            else if (blackbox.data.getPitch() > 0)
            {
                txtPitch.Text = blackbox.data.getPitch().ToString() + "  v  ";
            }
            else
            {
                txtPitch.Text = "0  --  ";
            }

            txtKIAS.Text = blackbox.data.getSpdIas().ToString();
            // Shown as magnetic degrees with three digits (45 becomes 045); the report below uses
            // the true direction instead.
            txtWindDir.Text = blackbox.data.getWindDirection().usingMagnetic().degrees().ToString("000");
            txtWindSpd.Text = blackbox.data.getWindSpeed().ToString();

            ScoreCalculator scorer = new ScoreCalculator(logger,aircraftManager.activeAircraft);
            // Scoring uses the active profile, including its flag that lets g-force override the
            // fpm-based score.
            string rate = scorer.getResult((int)fpm, Convert.ToDouble(gfh_abs), aircraftManager.activeAircraft.ScoreGForceOverridesFPMScore);

            txtFPM.Text = fpm_abs.ToString();
            txtGforce.Text = gfh_abs;
            // The "!" prefix exists only in the displayed text; rate is used without it in the
            // message, sounds and CSV.
            txtRating.Text = "!" + rate;

            // Repaints now so the new readouts are visible before the rest of this method runs.
            this.Refresh();

            LandingData payload = new LandingData();
            payload.guid = flight_guid.ToString();
            payload.name = blackbox.data.getAircraftName();
            payload.icao = aircraftManager.activeAircraft.AircraftIcao;
            payload.tail = aircraftManager.activeAircraft.AircraftTail;
            payload.type = blackbox.data.getAircraftType();
            payload.lat = Convert.ToDouble(blackbox.data.getLat());
            payload.lng = Convert.ToDouble(blackbox.data.getLng());
            payload.hdg_true = blackbox.data.getHeading().usingTrue().degrees();
            payload.hdg_mag = blackbox.data.getHeading().usingMagnetic().degrees();
            payload.spd_tas = blackbox.data.getSpdTas();
            payload.wind_direction = blackbox.data.getWindDirection().usingTrue().degrees();
            payload.wind_speed = blackbox.data.getWindSpeed();
            payload.bank = blackbox.data.getBank();
            payload.pitch = blackbox.data.getPitch();
            payload.fpm = fpm_abs;
            payload.gforce = blackbox.data.getGforce().ToString("0.00");
            // Whole seconds of timed flight; 3725400 ms gives 3725.
            payload.time = Convert.ToInt32(this.time_flight.ElapsedMilliseconds / 1000);
            payload.fuel = blackbox.data.getFuel().toKgs();
            payload.zfw = blackbox.data.getZfw().toKgs();
            payload.cliver = Common.VERSION;
            payload.simver = blackbox.data.getSimVersion();
            // Carries the "ignore short flights" setting. As the log line below notes, the server
            // drops flights under 15 minutes when it is set, but the client still sends them.
            payload.isf = Settings.Default.disable_logging_short;
            payload.jfsn = getJfsnString();

            this.logger.Line(DebugLogger.TYPE_FLIGHT, "Aircraft [" + payload.name + "] has landed at [" + payload.lat.ToString() + "," + payload.lng.ToString() + "] for flight [" + payload.guid + "]");

            if (Settings.Default.sim_notify_landing == true)
            {
                blackbox.message(rate + " landing at " + fpm_abs.ToString() + " fpm (" + gfh_abs + "g) and " + blackbox.data.getSpdIas().ToString() + " kts, winds " + blackbox.data.getWindSpeed().ToString() + " kts at " + blackbox.data.getWindDirection().usingMagnetic().degrees().ToString("000") + " degrees.", Settings.Default.sim_notsec_landing);
            }

            // Get latest version of the simulator version
            simulator.detect();
            // The simulator type and connection method come from the detect() call just above, not
            // from connection time.
            payload.simtype = simulator.FlightSim;
            payload.contype = simulator.ConnectionMethod;

            if (Settings.Default.sim_play_arrival_sfx == true && aircraftManager.activeAircraft.SfxPilotArrivialAnnoucement == true)
            {
                // Wait a random time 31-60 seconds AFTER landing to play the sound
                int delay_time = new Random().Next(31, 60);

                // Random.Next(31, 60) gives 31 to 59 seconds. arrivalAnnoucementTimer_Tick then
                // plays the sound only if the aircraft is still on the ground.
                arrivalAnnoucementTimer.Interval = (delay_time * 1000);
                arrivalAnnoucementTimer.Start();
            }

            // This only writes a log line. 15 * 60 = 900 seconds, so a 14-minute flight (840 s) is
            // noted.
            if (Settings.Default.disable_logging_short == true && payload.time < (15 * 60))
            {
                this.logger.Line(DebugLogger.TYPE_FLIGHT, "Flight [" + payload.guid + "] is less than 15 minutes, report will be ignored by FsHub as user has enabled the 'Ignore short flights' setting!");
            }

            // With sim_no_upload_touchgo off, the report goes out now and the flight is armed for
            // the next takeoff. With it on, the report is buffered and the 30-second
            // delayedLandingLoop restarts. Because capture_landing stays set, a later ground
            // contact calls this method again, which replaces the buffer and restarts the wait.
            if (Settings.Default.sim_no_upload_touchgo == false)
            {
                this.time_flight.Stop();
                sendLanding(payload);
                capture_landing = false;
                capture_takeoff = true;
            }
            else
            {
                captureTouchAndGo = true;
                delayedSendBuffer = payload;
                // Stop followed by Start restarts the 30-second countdown from now rather than
                // letting an earlier one finish.
                delayedLandingLoop.Stop();
                delayedLandingLoop.Start();
            }

            // Cheers play only when the sound setting is on, the profile is default or has cheers
            // enabled, the rate is in ScoreCalculator.goodLandings, and, if sim_sfx_disable_light
            // is set, the aircraft is not light. Default profiles use the bundled file; custom
            // ones pass their AircraftLabel to SfxPlayer with the file name.
            if (VELBELIX.Properties.Settings.Default.sim_play_sfx == true)
            {
                if (aircraftManager.activeAircraft.IsDefault || aircraftManager.activeAircraft.SfxGoodLandingCheers == true)
                {
                    if (ScoreCalculator.goodLandings.Contains(rate) == true)
                    {
                        if (Settings.Default.sim_sfx_disable_light == false || (Settings.Default.sim_sfx_disable_light == true && isLightAircraft() != true))
                        {
                            if (aircraftManager.activeAircraft.IsDefault)
                            {
                                SfxPlayer.Play("sfx\\clapping\\active.wav", true, ""); // No reverb on default sounds!
                            }
                            else
                            {
                                SfxPlayer.Play("velbelix_react_good.wav", false, aircraftManager.activeAircraft.AircraftLabel);
                            }
                        }
                    }
                }
            }

            // Mirrors the block above for rates in ScoreCalculator.badLandings, gated by
            // sim_play_bad_sfx and the profile's bad-landing flag.
            if (VELBELIX.Properties.Settings.Default.sim_play_bad_sfx == true)
            {
                if (aircraftManager.activeAircraft.IsDefault || aircraftManager.activeAircraft.SfxBadLandingFear == true)
                {
                    if (ScoreCalculator.badLandings.Contains(rate) == true)
                    {
                        if (Settings.Default.sim_sfx_disable_light == false || (Settings.Default.sim_sfx_disable_light == true && isLightAircraft() != true))
                        {
                            if (aircraftManager.activeAircraft.IsDefault)
                            {
                                SfxPlayer.Play("sfx\\screaming\\active.wav", true, ""); // No reverb on default sounds!
                            }
                            else
                            {
                                SfxPlayer.Play("velbelix_react_bad.wav", false, aircraftManager.activeAircraft.AircraftLabel);
                            }
                        }
                    }
                }
            }

            // Only an IOException from the write is caught and logged. By this point the landing
            // report has already been sent or buffered, so a failed CSV write does not affect it.
            if (VELBELIX.Properties.Settings.Default.log_landings_to_csv == true)
            {
                try
                {
                    CsvWriter writer = new CsvWriter();
                    writer.writeLandingToFile(
                            aircraftManager.activeAircraft.AircraftCustomName,
                            aircraftManager.activeAircraft.AircraftTail,
                            payload.fpm.ToString(),
                            payload.gforce,
                            rate,
                            payload.spd_tas.ToString(),
                            payload.pitch.ToString(),
                            payload.bank.ToString(),
                            payload.name
                    );
                }
                catch (System.IO.IOException ex)
                {
                    this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not save landing data to the Landing Stats CSV file, it may already be open by another program and must ensure that it is not open in future (when you land). Exception message is: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Light means a zero-fuel weight of 3000 kg or less: 2500 kg and 3000 kg count as light,
        /// 3001 kg does not. It is used to mute sounds when sim_sfx_disable_light is set.
        /// </summary>
        private bool isLightAircraft()
        {
            if (blackbox.data.getZfw().toKgs() > 3000)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports the takeoff and flips the flags, so the next qualifying ground contact is
        /// treated as a landing.
        /// </summary>
        private void aircraftHasTakenOff()
        {
            discordTimestampValue = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            // Stops any arrival announcement still pending from an earlier landing.
            arrivalAnnoucementTimer.Interval = 180;
            arrivalAnnoucementTimer.Stop();

            if (Settings.Default.sim_notify_takeoff == true)
            {
                blackbox.message("Took off at " + blackbox.data.getSpdIas().ToString() + " kts, winds " + blackbox.data.getWindSpeed().ToString() + " kts at " + blackbox.data.getWindDirection().usingMagnetic().degrees().ToString("000") + " degrees.", Settings.Default.sim_notsec_takeoff);
            }

            TakeoffData payload = new TakeoffData();
            payload.guid = flight_guid.ToString();
            payload.name = blackbox.data.getAircraftName();
            payload.icao = aircraftManager.activeAircraft.AircraftIcao;
            payload.tail = aircraftManager.activeAircraft.AircraftTail;
            payload.type = blackbox.data.getAircraftType();
            payload.fuel = blackbox.data.getFuel().toKgs();
            payload.zfw = blackbox.data.getZfw().toKgs();
            payload.oew = blackbox.data.getOew().toKgs();
            payload.lat = Convert.ToDouble(blackbox.data.getLat());
            payload.lng = Convert.ToDouble(blackbox.data.getLng());
            payload.hdg_true = blackbox.data.getHeading().usingTrue().degrees();
            payload.hdg_mag = blackbox.data.getHeading().usingMagnetic().degrees();
            payload.spd_tas = blackbox.data.getSpdTas();
            payload.wind_direction = blackbox.data.getWindDirection().usingTrue().degrees();
            payload.wind_speed = blackbox.data.getWindSpeed();
            payload.bank = blackbox.data.getBank();
            payload.pitch = blackbox.data.getPitch();
            // Filled through getJfsnString, so the jfsn field is empty unless a JoinFS client
            // exists and the feature is usable.
            payload.jfsn = getJfsnString();

            this.logger.Line(DebugLogger.TYPE_FLIGHT, "Aircraft [" + payload.name + "] has taken off from [" + payload.lat.ToString() + "," + payload.lng.ToString() + "] for flight [" + payload.guid + "]");

            this.sendTakeOff(payload);

            // has_taken_off enables the pushback re-arm and the arrival sound. Turning
            // capture_takeoff off and capture_landing on makes mainLoop_Tick wait for touchdown.
            has_taken_off = true;
            capture_takeoff = false;
            capture_landing = true;
        }

        /// <summary>
        /// Changes the status label only when its text would change, so the work runs on
        /// transitions rather than on every tick. The help click handler is added on each switch to
        /// "Disconnected!" and removed on each switch to "Connected!".
        /// </summary>
        private void updateClientStatus(bool connected = false)
        {

            if (connected == false)
            {
                if (slblStatus.Text != "Disconnected!")
                {
                    slblStatus.ForeColor = Color.Red;
                    slblStatus.Text = "Disconnected!";
                    slblStatus.IsLink = true;
                    slblStatus.LinkColor = Color.Red;
                    slblStatus.ActiveLinkColor = Color.Red;
                    slblStatus.VisitedLinkColor = Color.Red;
                    slblStatus.LinkBehavior = LinkBehavior.NeverUnderline;
                    slblStatus.Click += SlblStatus_Click;
                    slblStatus.ToolTipText = "Click to get help!";

                    // previously_connected records the last logged state, so each connect and
                    // disconnect is logged once.
                    if (previously_connected == true)
                    {
                        if (DEBUG_ENABLED)
                        {
                            dto.FsuipcConnected = false;
                        }
                        this.logger.Line(DebugLogger.TYPE_APP, "FSUIPC connection was disconnected!");
                        previously_connected = false;
                    }
                }
            }
            else
            {
                if (slblStatus.Text != "Connected!")
                {
                    slblStatus.ForeColor = Color.Green;
                    slblStatus.Text = "Connected!";
                    slblStatus.IsLink = false;
                    slblStatus.Click -= SlblStatus_Click;

                    // Logged once per connection, with the simulator and version values as they
                    // stand at this moment.
                    if (previously_connected != true)
                    {
                        if (DEBUG_ENABLED)
                        {
                            dto.FsuipcConnected = true;
                        }
                        this.logger.Line(DebugLogger.TYPE_APP, "Now connected to FSUIPC! Simulator version: " + simulator.FlightSim + " (" + blackbox.data.getSimVersion() + ") via " + simulator.ConnectionMethod);
                        previously_connected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens a help page in the default browser. It is only attached while the label shows
        /// "Disconnected!".
        /// </summary>
        private void SlblStatus_Click(object sender, EventArgs e)
        {
            Process.Start("https://fshub.io/a/51/gfttpolq");
        }

        /// <summary>
        /// Builds a position report from the current reading and posts it. oldGuid links an earlier
        /// flight: newFlightGuid passes the guid it replaces, and the exit paths pass the current
        /// guid with forceOfflineStateJoinFs set to true, which blanks jfsn. The pilotStatus
        /// returned by ws.postGps replaces the field and feeds the presence text.
        /// </summary>
        private void sendPosition(string oldGuid, bool forceOfflineStateJoinFs)
        {
            GpsData payload = new GpsData();
            payload.guid = flight_guid.ToString();
            payload.oguid = oldGuid;
            // Flight time is sent as a string of whole seconds; 125900 ms becomes "125".
            payload.time = Convert.ToInt32(time_flight.ElapsedMilliseconds / 1000).ToString();
            payload.lat = Convert.ToDouble(blackbox.data.getLat());
            payload.lng = Convert.ToDouble(blackbox.data.getLng());
            payload.hdg_true = blackbox.data.getHeading().usingTrue().degrees();
            payload.hdg_mag = blackbox.data.getHeading().usingMagnetic().degrees();
            payload.alt_asl = blackbox.data.getAltAsl().toFeet();
            payload.alt_agl = blackbox.data.getAltAgl().toFeet();
            payload.spd_tas = blackbox.data.getSpdTas();
            payload.spd_ias = blackbox.data.getSpdIas();
            payload.spd_gs = blackbox.data.getSpdGs();
            payload.flaps_cur = blackbox.data.getFlapsState();
            payload.flaps_tot = blackbox.data.getFlapsTotal();
            payload.com1 = blackbox.data.getFreqCom1().ToString();
            payload.com2 = blackbox.data.getFreqCom2().ToString();
            payload.nav1 = blackbox.data.getFreqNav1().ToString();
            payload.nav2 = blackbox.data.getFreqNav2().ToString();
            payload.tran = blackbox.data.getXpnder();
            payload.is_ground = blackbox.data.getOnGround();            
            payload.is_parked = blackbox.data.getIsParkBrk(); 
            payload.gearup = blackbox.data.getIsGearUp();
            payload.vsi = Convert.ToInt32(blackbox.data.getVsi());
            payload.bank = blackbox.data.getBank();
            payload.pitch = blackbox.data.getPitch();
            // Exit and disconnect paths send an empty nickname; every other call uses
            // getJfsnString.
            payload.jfsn = forceOfflineStateJoinFs == true ? "" : getJfsnString();

            pilotStatus = ws.postGps(payload, pilotStatus);

            if (discordRPClient != null && discordRPClient.isStarted())
            {
                // The presence start time is discordTimestampValue, which takeoff, landing and
                // new-flight handling reset.
                discordRPClient.UpdateStatus(pilotStatus.status_line1, pilotStatus.status_line2, "FsHub", "fshub_logo_1", null, null, Convert.ToUInt64(discordTimestampValue));
            }
        }

        /// <summary>
        /// Forwards to ws with no error handling here; any exception from the post reaches the
        /// caller.
        /// </summary>
        private void sendLanding(LandingData payload)
        {
            ws.postLanding(payload);
        }

        private void sendTakeOff(TakeoffData payload)
        {
            ws.postTakeOff(payload);
        }

        /// <summary>
        /// Returns true only when an update was offered and the user chose Yes, in which case the
        /// download page opens. With app_auto_updates off it does nothing. With importantOnly set,
        /// a non-important update returns false without a prompt. A WebException returns false;
        /// other exceptions reach the caller.
        /// </summary>
        public bool checkAutoUpdates(bool importantOnly)
        {
            if (Settings.Default.app_auto_updates)
            {
                try
                {
                    // Check for latest version
                    UpdateVersionInfo update = ws.checkLatestUpdates(Common.VERSION);

                    if (!update.alertOfImportantUpdate && importantOnly)
                    {
                        return false;
                    }
                    else
                    {
                        if (update.updateAvailable == true)
                        {
                            DialogResult dr = MessageBox.Show("There is a new version of VELBELIX available (" + update.latestVersionNumber + ").\n\nWould you like to download and install it now?", "VELBELIX Version Check", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            switch (dr)
                            {
                                case (DialogResult.Yes):
                                {
                                    Process.Start(update.latestVersionUrl);
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch (System.Net.WebException)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts a new flight: new guid, fresh presence timestamp and session, refreshed aircraft
        /// profile, and an optional in-sim notice. If a flight already existed, a position is
        /// posted carrying that earlier guid as oguid.
        /// </summary>
        internal void newFlightGuid()
        {
            string tmp_guid = MainForm.BLANK_GUID;

            try
            {
                tmp_guid = flight_guid.ToString();
            }
            catch (System.NullReferenceException)
            {
            }

            flight_guid = Guid.NewGuid();

            discordTimestampValue = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            aircraftManager.updateActiveAircraft(blackbox.data.getAircraftName());

            // The running presence client is closed before a replacement is created below, so each
            // flight starts its own presence session.
            if (discordRPClient != null && discordRPClient.isStarted())
            {
                discordRPClient.CloseConnectionAndDispose();
            }

            this.logger.Line(DebugLogger.TYPE_APP, "New flight GUID generated: " + flight_guid.ToString());

            if (Settings.Default.sim_notify_new_flight == true)
            {
                blackbox.message("[VELBELIX] New flight initiated!", 10);
            }

            if (Settings.Default.live_enabled && !Settings.Default.drpc_disabled)
            {
                discordRPClient = new DiscordRPCClient();
                discordRPClient.Init(Common.DISCORD_APP_ID);
            }

            // Skipped on the first flight of a session, when the previous value was the blank
            // guid.
            if (tmp_guid != MainForm.BLANK_GUID)
            {
                sendPosition(tmp_guid, false);
            }
        }

        /// <summary>
        /// Only reachable in debug mode, since setApplicationState makes this item available only
        /// then.
        /// </summary>
        private void newFlightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            newFlightGuid();
        }

        /// <summary>
        /// File &gt; Exit: closes out an open flight with a final position and a reset, disposes
        /// the presence client, logs, then exits.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (flight_guid.ToString() != BLANK_GUID)
            {
                sendPosition(flight_guid.ToString(), true);
                ws.postFlightReset(new GpsResetData
                {
                    guid = flight_guid.ToString()
                });
            }

            if (discordRPClient != null && discordRPClient.isStarted())
            {
                discordRPClient.CloseConnectionAndDispose();
                discordRPClient = null;
            }

            this.logger.Line(DebugLogger.TYPE_APP, "Closing VELBELIX client (user clicked on File > Exit).");

            Application.Exit();
        }

        /// <summary>
        /// Reapplies every saved setting to the UI: style, menu availability, window size, the
        /// airline selector, the tray icon and the API services. It runs from the constructor and
        /// after each preferences window closes, so each step sets state directly from settings
        /// instead of toggling it.
        /// </summary>
        public void setApplicationState()
        {
            resetDefaultStyle();

            gbxAirline.Visible = false;

            // The tray JoinFS item is shown whenever the feature is enabled, but it stays disabled
            // unless live_enabled is also set (see below).
            fsHubWorldJoinFSToolStripMenuItem.Visible = JoinFSHelper.FeatureIsEnabled();
            myAchievementsToolStripMenuItem.Visible = !Settings.Default.dsiable_achievements_menu_item;
            landingLogsToolStripMenuItem.Enabled = false;
            weatherReportToolStripMenuItem.Enabled = false;
            chartsToolStripMenuItem.Enabled = false;

            // Services, live traffic and the tray JoinFS item start unavailable or disabled here
            // and are turned back on below only when their settings allow.
            servicesToolStripMenuItem.Available = false;
            liveTrafficToolStripMenuItem.Enabled = false;
            fsHubWorldJoinFSToolStripMenuItem.Enabled = false;

            liveTrafficToolStripMenuItem.Available = Settings.Default.live_enabled;

            // Main window size
            this.Size = new Size(this.Width, 195);

            // Default layout
            gbxPerformance.Location = new Point(8, 28);
            gbxPerformance.Width = 474;

            if (VELBELIX.Properties.Settings.Default.dark_mode_enabled == true)
            {
                // Set only when dark mode is on; this method never assigns a different renderer.
                this.MainMenuStrip.Renderer = new DarkRenderer();
            }

            // Start and Stop are enabled opposite to each other according to api_services_running.
            if (Settings.Default.live_enabled && Settings.Default.api_services_enabled)
            {
                servicesToolStripMenuItem.Available = true;
                chartsToolStripMenuItem.Enabled = true;
                startToolStripMenuItem.Enabled = (!api_services_running);
                stopToolStripMenuItem.Enabled = (api_services_running);
            }

            if (Settings.Default.live_enabled == true && JoinFSHelper.FeatureIsEnabled() == true)
            {
                liveTrafficToolStripMenuItem.Enabled = true;
                fsHubWorldJoinFSToolStripMenuItem.Enabled = true;
            }

            if (Settings.Default.drpc_disabled == true)
            {
                disableDiscordIntegrationToolStripMenuItem.Checked = true;
            }

            if (Settings.Default.helicopter_support == false)
            {
                disableHelicopterSupportExperiementalToolStripMenuItem.Checked = true;
            }

            // The virtual-airline block enlarges the window to 250 px and rebuilds the airline
            // list from the disk cache: the no-airline placeholder first, then one entry per
            // cached token with its display text.
            if (Settings.Default.va_enabled)
            {
                gbxAirline.Visible = true;

                // Increase height for VA stuff
                this.Size = new Size(this.Width, 250);

                // Add airlines from cache
                AirlineCache airlineWriter = new AirlineCache();
                Dictionary<string, string> airlines = airlineWriter.ReadFromDisk();

                cbxPilotOrg.Items.Clear();
                cbxPilotOrg.Items.Add(new AirlineComboBoxItem(null, Common.NO_VA_MENU_NAME));

                foreach (KeyValuePair<string, string> kvp in airlines)
                {
                    cbxPilotOrg.Items.Add(new AirlineComboBoxItem(kvp.Key, kvp.Value)); // token, display
                }

                // Select the value from disk
                if (Settings.Default.airline_active.ToString() == "")
                {
                    // An empty saved selection picks the placeholder and clears the active
                    // airline.
                    cbxPilotOrg.SelectedIndex = 0;
                    activeAirline = null;
                }
                else
                {
                    // The saved display text must match an entry exactly; if it does not,
                    // FindStringExact returns -1 and nothing is selected. Assigning SelectedIndex
                    // raises SelectedIndexChanged when the index changes, so
                    // cbxPilotOrg_SelectedIndexChanged also runs, saves the selection again and
                    // applies the styling.
                    cbxPilotOrg.SelectedIndex = cbxPilotOrg.FindStringExact(Settings.Default.airline_active);
                    string abbr = Settings.Default.airline_active;

                    if (abbr != null)
                    {
                        // The abbreviation is taken from between the first "[" and the last "]":
                        // "[ABC] Example Air" gives start 1, end 4 and abbreviation "ABC".
                        int start_pos = abbr.IndexOf("[") + 1;
                        int end_pos = abbr.LastIndexOf("]");
                        string abbr_value = (abbr.Substring(start_pos, end_pos - start_pos));

                        activeAirline = airlineCache.Get(abbr_value);
                    }
                }
            }

            // Shows the API base URL in a red banner whenever it differs from the production URL.
            if (Common.BASE_URL != Common.PROD_BASE_URL)
            {
                lblBaseUrlOverride.Text = "[API]: " + Common.BASE_URL;
                lblBaseUrlOverride.Visible = true;
            }

            // New Flight under File is available only in debug mode; the Advanced menu's forced
            // new flight does the same thing after a confirmation.
            newFlightToolStripMenuItem.Available = DEBUG_ENABLED;
            landingLogsToolStripMenuItem.Enabled = Settings.Default.log_landings_to_csv;
            weatherReportToolStripMenuItem.Enabled = Settings.Default.live_enabled;
            clearAirlineCacheToolStripMenuItem.Enabled = Settings.Default.live_enabled;
            
            TopMost = Settings.Default.app_topmost;

            // Menu Items

            bool show_full_menu = Settings.Default.live_enabled;

            // Every item that needs the online account follows live_enabled. The two landing-log
            // items follow CSV logging instead.
            flightPlanoptionalToolStripMenuItem.Enabled = show_full_menu;
            myProfileToolStripMenuItem.Enabled = show_full_menu;
            myAchievementsToolStripMenuItem.Enabled = show_full_menu;
            flightLogToolStripMenuItem.Enabled = show_full_menu;
            gPSTrackerToolStripMenuItem.Enabled = show_full_menu;
            chartsToolStripMenuItem.Enabled = show_full_menu;
            landingRateLogsToolStripMenuItem.Enabled = Settings.Default.log_landings_to_csv;
            weatherReportToolStripMenuItem1.Enabled = show_full_menu;
            toolStripMenuItem1.Enabled = show_full_menu;

            // Tray icon (only shown if start with systray option is checked)
            if (!Settings.Default.app_auto_start)
            {
                trayIcon.Visible = false;
            }
            else
            {
                trayIcon.Visible = true;
            }

            // Null during the constructor's call, because the manager is created afterwards.
            if (aircraftManager != null)
            {
                aircraftManager.updateActiveAircraft(blackbox.data.getAircraftName());
            }

            // If data connector was running but user unlinked FsHub wipe settings restart just incase they relink again later
            if (Settings.Default.live_enabled == false && Settings.Default.live_email == "" && api_services_running == true)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "Stopping API services as FsHub has been unlinked!");
                stopApiServices();
            }
        }

        /// <summary>
        /// Focuses and restores a PreferencesForm that is already open instead of opening a second
        /// one. On close, the settings are reapplied.
        /// </summary>
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is PreferencesForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            PreferencesForm f = new PreferencesForm();
            f.FormClosed += PreferencesFormClosed;
            f.Show();
        }

        /// <summary>
        /// Any preference change is picked up by running setApplicationState again.
        /// </summary>
        private void PreferencesFormClosed(object sender, FormClosedEventArgs e)
        {
            setApplicationState();
        }

        private void websiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://landing-monitor.example/");
        }

        /// <summary>
        /// Unlike checkAutoUpdates, a manual check always reports its result and words the prompt
        /// by how important the update is. Only a WebException is handled, with a connectivity
        /// message.
        /// </summary>
        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Check for latest version
                UpdateVersionInfo update = ws.checkLatestUpdates(Common.VERSION);

                if (update.updateAvailable == false)
                {
                    MessageBox.Show("Already up-to-date!\n\nCongratulations, you are currently running the latest stable version (" + update.latestVersionNumber + ") of VELBELIX.", "VELBELIX Version Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    string updateText = "There is an optional (but recommended) version of VELBELIX available (" + update.latestVersionNumber + ").\n\nWould you like to download and install it now?";

                    if (update.alertOfImportantUpdate)
                    {
                        updateText = "There is a new (and important) version of VELBELIX available (" + update.latestVersionNumber + ").\n\nWould you like to download and install it now?";
                    }

                    DialogResult dr = MessageBox.Show(updateText, "VELBELIX Version Check", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    switch (dr)
                    {
                        case (DialogResult.Yes):
                        {
                            Process.Start(update.latestVersionUrl);
                        }
                            break;
                    }
                }
            }
            catch (System.Net.WebException)
            {
                MessageBox.Show("Unable to connect to the internet at the moment, please check connectivity and try again.", "Connection issues!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hides the window to the tray; the tray double-click, the tray Show item and the hotkey
        /// bring it back.
        /// </summary>
        public void hideMainClientWindow()
        {
            this.logger.Line(DebugLogger.TYPE_APP, "Hiding client window to System Tray.");
            this.Hide();
            this.Visible = false;
        }

        /// <summary>
        /// Restores the window together with its normal state and its taskbar entry.
        /// </summary>
        public void showMainClientWindow()
        {
            this.Show();
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// Tray menu version. It opens a new PreferencesForm without looking for an open one, and
        /// it also reapplies settings on close.
        /// </summary>
        private void preferencesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            PreferencesForm f = new PreferencesForm();
            f.FormClosed += PreferencesFormClosed;
            f.Show();
        }

        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            showMainClientWindow();
        }

        /// <summary>
        /// With app_auto_start on, the window hides right after first showing, so the app runs from
        /// the tray; otherwise it stays shown normally.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (VELBELIX.Properties.Settings.Default.app_auto_start)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "Starting VELBELIX in \"BlackBox\" mode");
                this.hideMainClientWindow();
            }
            else
            {
                showMainClientWindow();
                this.logger.Line(DebugLogger.TYPE_APP, "Starting VELBELIX in \"Standard\" mode");
            }
        }

        /// <summary>
        /// Tray Exit: disposes the presence client, closes out an open flight, then ends the
        /// message loop with Application.ExitThread.
        /// </summary>
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {

            if (discordRPClient != null && discordRPClient.isStarted())
            {
                discordRPClient.CloseConnectionAndDispose();
                discordRPClient = null;
            }

            this.logger.Line(DebugLogger.TYPE_APP, "Closing VELBELIX client (user clicked in the the system tray context menu) ");

            if (flight_guid.ToString() != MainForm.BLANK_GUID)
            {
                this.sendPosition(flight_guid.ToString(), true);
                this.ws.postFlightReset(new GpsResetData
                {
                    guid = flight_guid.ToString()
                });
            }

            Application.ExitThread();
        }

        /// <summary>
        /// Decides whether the window may close. With app_auto_start off and the simulator
        /// connected, a pending touch-and-go report, or an armed landing with live_enabled on, asks
        /// for confirmation; only Yes allows the close, while No and Cancel keep the window open.
        /// With app_auto_start on, closing always hides to the tray instead. The window position is
        /// saved first in every case.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            saveWindowPosition();

            bool accepted = false;

            // Are we minimsing to the systray (prevent close)
            if ((Settings.Default.app_auto_start == false) && blackbox.connected == true)
            {
                // A buffered report means delayedLandingLoop has not sent it yet.
                if (delayedSendBuffer != null)
                {
                    e.Cancel = true;

                    DialogResult dr = MessageBox.Show("VELBELIX prevented you from closing the application as there is still an outstanding flight report to be sent to FsHub (this could take up to a maximum of 30 seconds)!\r\n\r\nWould you like to force quit VELBELIX now (but risk your flight report not being uploaded)?", "Flight report pending", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                    if (dr == DialogResult.Yes)
                    {
                        accepted = true;
                        e.Cancel = false;
                    }
                }

                // Skipped when the first prompt was already answered Yes.
                if ((capture_landing == true) && Settings.Default.live_enabled && !accepted)
                {
                    e.Cancel = true;

                    DialogResult dr = MessageBox.Show("VELBELIX has detected that you may still be in-flight, if you close the client now your flight will not be logged at FsHub!\r\n\r\nAre you sure you want to close the VELBELIX client?", "Flight report pending", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                    if (dr == DialogResult.Yes)
                    {
                        accepted = true;
                        e.Cancel = false;
                    }
                }
            }

            // Are we minimsing to the systray (prevent close)
            if (Settings.Default.app_auto_start == true)
            {
                // This overrides any Yes given above: the window is hidden and the close is
                // cancelled.
                this.hideMainClientWindow();
                e.Cancel = true;
            }
            else
            {
                if (discordRPClient != null && discordRPClient.isStarted())
                {
                    // The presence client is disposed here only when the user answered Yes to one
                    // of the prompts.
                    if (accepted == true)
                    {
                        discordRPClient.CloseConnectionAndDispose();
                        discordRPClient = null;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the normal-state location. When the window is maximised or minimised, Location is
        /// not the normal position, so RestoreBounds is used; MainForm_OnLoad restores the saved
        /// value.
        /// </summary>
        private void saveWindowPosition()
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                // Use the RestoreBounds as the current values will be 0, 0 and the size of the screen  
                Settings.Default.window_location = RestoreBounds.Location;
            }
            else if (this.WindowState == FormWindowState.Normal)
            {
                Settings.Default.window_location = Location;
            }
            else
            {
                Settings.Default.window_location = RestoreBounds.Location;
            }

            Settings.Default.Save();
        }

        /// <summary>
        /// Stops the flight timer only while airborne, so airborne pause time is left out of flight
        /// time: a 10-minute pause in a 60-minute flight reports 50 minutes. If the pause ends with
        /// the aircraft on the ground, is_paused stays true and the timer stays stopped.
        /// </summary>
        private void checkSimulatorIsPaused()
        {
            if (blackbox.data.getIsPaused())
            {
                if (!is_paused && !blackbox.data.getOnGround())
                {
                    is_paused = true;

                    this.logger.Line(DebugLogger.TYPE_APP, "Flight is now paused!");

                    this.time_flight.Stop();
                }
            }
            else
            {
                if (is_paused && !blackbox.data.getOnGround())
                {
                    this.time_flight.Start();

                    this.logger.Line(DebugLogger.TYPE_APP, "Flight is now un-paused!");
                    is_paused = false;
                }
            }
        }

        /// <summary>
        /// Picks the position interval, checking brackets in order. Above 20000 ft (the
        /// GPS_TICK_DEFAULT value reused as feet) it uses 30 s; rolling on the ground, 10 s;
        /// stopped, or above 100 ft AGL and below 20000 ft, 20 s. Each change first sends a
        /// position so there is no gap; for example, climbing through 20000 ft with a 20 s interval
        /// sends one report and switches to 30 s.
        /// </summary>
        private void tweakGpsTimer()
        {
            if (blackbox.data.getAltAsl().toFeet() > GPS_TICK_DEFAULT && gpsLoop.Interval != GPS_TICK_ABOVE20K)
            {
                sendPosition("", false);
                this.gpsLoop.Interval = GPS_TICK_ABOVE20K;
            }
            else if (blackbox.data.getOnGround() == true && blackbox.data.getSpdGs() > 0 && gpsLoop.Interval != GPS_TICK_GROUNDMOVE)
            {
                this.sendPosition("", false);
                this.gpsLoop.Interval = GPS_TICK_GROUNDMOVE;
            }
            else if ((blackbox.data.getSpdGs() == 0 || (blackbox.data.getAltAgl().toFeet() > 100 && blackbox.data.getAltAsl().toFeet() < GPS_TICK_DEFAULT)) && gpsLoop.Interval != GPS_TICK_DEFAULT)
            {
                this.sendPosition("", false);
                this.gpsLoop.Interval = GPS_TICK_DEFAULT;
            }
        }

        /// <summary>
        /// Replaces an unset guid setting with a new random guid and saves it, so the client keeps
        /// one identity across launches.
        /// </summary>
        private void checkClientGuid()
        {
            if (Settings.Default.guid.ToString() == MainForm.BLANK_GUID)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "New client installation detected!");
                Settings.Default.guid = Guid.NewGuid();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Each click opens a new AboutForm.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm frm = new AboutForm(Common.VERSION);
            frm.Show();
        }

        /// <summary>
        /// The site links here combine Common.BASE_URL with a page path, so a base URL override
        /// also redirects them.
        /// </summary>
        private void liveLandingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Common.BASE_URL + Common.LIVE_URI);
        }

        private void gPSTrackerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Common.BASE_URL + Common.GPS_URI);
        }

        private void myProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Common.BASE_URL + Common.PROFILE_URI);
        }

        private void flightLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Common.BASE_URL + Common.LOGBOOK_URI);
        }

        /// <summary>
        /// Re-syncs the airline list: fetch from ws, write the entity cache, download logos, clear
        /// the active selection, then rebuild the combo box and the disk list. The button is
        /// disabled during the work, and both controls are enabled again afterwards whether it
        /// succeeded or failed with a WebException; other exceptions are not caught.
        /// </summary>
        private void btnLoadOrgs_Click(object sender, EventArgs e)
        {
            this.logger.Line(DebugLogger.TYPE_APP, "Retrieving virtual airline orgs from FsHub");

            btnLoadOrgs.Enabled = false;

            try
            {
                // Write AirlineCache
                airlineCache.Write(this.ws.getAirlines());

                // Store the cache object in local memory for debug outputs
                Dictionary<string, AirlineEntity> airlines = airlineCache.All();
                // Stores the dictionary's ToString() result in the airline_cache setting.
                Settings.Default.airline_cache = airlines.ToString();

                // Download VA logos
                AirlineIconDownloader iconDownloader = new AirlineIconDownloader(logger);

                iconDownloader.DownloadAll(airlines);

                // Select the place holder
                Settings.Default.airline_active = "";
                // Clearing the saved selection means the user has to choose an airline again after
                // a sync.
                Settings.Default.airline_token = null;
                activeAirline = null;
                Settings.Default.Save();

                // Update the combo box
                cbxPilotOrg.Items.Clear();
                cbxPilotOrg.Enabled = false;
                btnLoadOrgs.Enabled = false;

                // Reset and populate combo box items
                cbxPilotOrg.Items.Clear();
                cbxPilotOrg.Items.Add(new AirlineComboBoxItem(null, Common.NO_VA_MENU_NAME));

                // AirlineCache will populate the combo items
                AirlineCache airlineWriter = new AirlineCache();

                foreach (KeyValuePair<string, AirlineEntity> kvp in airlines)
                {
                    // For abbr "ABC" and name "Example Air" this builds "[ABC] Example Air".
                    // setApplicationState and cbxPilotOrg_SelectedIndexChanged parse the
                    // abbreviation back out of this text.
                    string airlineDescription = "[" + kvp.Value.abbr + "] " + kvp.Value.name;
                    airlineWriter.Add(kvp.Value.token, airlineDescription);
                    cbxPilotOrg.Items.Add(new AirlineComboBoxItem(kvp.Value.token, airlineDescription));
                }

                // Persists the token-to-description pairs that setApplicationState reads on later
                // launches.
                airlineWriter.ToDisk();

                // Opens the drop-down so the user can choose straight away.
                cbxPilotOrg.DroppedDown = true;

                this.btnLoadOrgs.Enabled = true;
            }
            catch (WebException webEx)
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Unable to retrieve the list of user airlines when attempting to load them");
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, webEx.Message);

                MessageBox.Show(this, "We could not retreieve your airlines, please check you have a valid Pilot Token and that you are connected to the internet.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.cbxPilotOrg.Enabled = true;
            this.btnLoadOrgs.Enabled = true;
        }

        /// <summary>
        /// Index 0 is the no-airline placeholder: it saves an empty selection and token and
        /// restores the default style. Any other index saves the display text and token, resolves
        /// the airline by its bracketed abbreviation and applies its branding. A running API server
        /// is then restarted, because a server only receives activeAirline when it is created.
        /// </summary>
        private void cbxPilotOrg_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Set the VA id now based on user selection so we can detect when file load is not as expected (and for saving to disk as well)
            string abbrText = "";
            string selectedTokenValue = "";

            // Cleared first, so a failed lookup below cannot leave the previous airline active.
            activeAirline = null;

            if (cbxPilotOrg.SelectedIndex > 0)
            {
                abbrText = ((AirlineComboBoxItem)cbxPilotOrg.SelectedItem).ToString();
                selectedTokenValue = ((AirlineComboBoxItem)cbxPilotOrg.SelectedItem).token.ToString();

                if (abbrText != null)
                {
                    int start_pos = abbrText.IndexOf("[") + 1;
                    int end_pos = abbrText.LastIndexOf("]");
                    string abbr_value = (abbrText.Substring(start_pos, end_pos - start_pos));

                    activeAirline = airlineCache.Get(abbr_value);
                }
            }

            this.logger.Line(DebugLogger.TYPE_APP, "Active airline set to: " + abbrText);

            // Saved before styling, so the catch below can still keep or clear these values if
            // styling fails.
            Settings.Default.airline_active = abbrText;
            Settings.Default.airline_token = selectedTokenValue;
            Settings.Default.Save();

            if (cbxPilotOrg.SelectedIndex > 0)
            {
                int start_pos = abbrText.IndexOf("[") + 1;
                int end_pos = abbrText.LastIndexOf("]");
                string abbr_value = (abbrText.Substring(start_pos, end_pos - start_pos));

                try
                {
                    activeAirline = airlineCache.Get(abbr_value);

                    styleFormForSelectedVirtualAirline(activeAirline);
                    
                }
                catch (Exception exc)
                {
                    // A message containing "#" keeps the saved selection and falls back to the
                    // default style. Any other failure is logged, clears the saved airline and
                    // token, and resets the style.
                    if (exc.Message.Contains("#")){
                        Settings.Default.airline_active = abbrText;
                        Settings.Default.airline_token = selectedTokenValue;
                        resetDefaultStyle();
                    }
                    else{
                        this.logger.Line(DebugLogger.TYPE_EXCEPTION,
                                        "The selected airline did not exist in the airline cache or does not have configured airline branding, if you think you should see custom sytlying for this VA please sync your airlines again and try again! " +
                                        exc.Message);

                        Settings.Default.airline_active = "";
                        Settings.Default.airline_token = "";
                        Settings.Default.Save();

                        resetDefaultStyle();
                    }
                }

                // Lookup Virtual Airline Object
                activeAirline = airlineCache.Get(abbr_value);
            }
            else
            {
                resetDefaultStyle();
            }

            // Stopping then starting rebuilds the server with the newly chosen activeAirline.
            if (api_services_running)
            {
                stopApiServices();
                startApiServices();
            }
        }

        /// <summary>
        /// Applies text colour to the labels and group boxes. With system set, the readout boxes
        /// get system background and border colours instead of the given colour; otherwise they
        /// take the colour for their text and border. The status label background is reset in both
        /// cases.
        /// </summary>
        private void setForegroundColour(Color colour, bool system = false)
        {
            label1.ForeColor = colour;
            label2.ForeColor = colour;
            label3.ForeColor = colour;
            label4.ForeColor = colour;
            label5.ForeColor = colour;
            label6.ForeColor = colour;
            label7.ForeColor = colour;
            label8.ForeColor = colour;
            lblBank.ForeColor = colour;
            lblDegrees.ForeColor = colour;
            lblDegrees2.ForeColor = colour;
            lblDegrees3.ForeColor = colour;
            lblKts.ForeColor = colour;
            lblPitch.ForeColor = colour;
            slblStatus.BackColor = SystemColors.Control;

            if (system == true)
            {
                btnLoadOrgs.ForeColor = SystemColors.ControlText;
                gbxAirline.ForeColor = SystemColors.ControlText;
                gbxPerformance.ForeColor = SystemColors.ControlText;
                txtFPM.BackColor = SystemColors.Control;
                txtFPM.BorderColor = SystemColors.ControlText;
                txtBank.BackColor = SystemColors.Control;
                txtBank.BorderColor = SystemColors.ControlText;
                txtGforce.BackColor = SystemColors.Control;
                txtGforce.BorderColor = SystemColors.ControlText;
                txtKIAS.BackColor = SystemColors.Control;
                txtKIAS.BorderColor = SystemColors.ControlText;
                txtPitch.BackColor = SystemColors.Control;
                txtPitch.BorderColor = SystemColors.ControlText;
                txtRating.BackColor = SystemColors.Control;
                txtRating.BorderColor = SystemColors.ControlText;
                txtWindDir.BackColor = SystemColors.Control;
                txtWindDir.BorderColor = SystemColors.ControlText;
                txtWindSpd.BackColor = SystemColors.Control;
                txtWindSpd.BorderColor = SystemColors.ControlText;
            }
            else
            {
                btnLoadOrgs.ForeColor = colour;
                gbxAirline.ForeColor = colour;
                gbxPerformance.ForeColor = colour;
                txtFPM.ForeColor = colour;
                txtFPM.BorderColor = colour;
                txtBank.ForeColor = colour;
                txtBank.BorderColor = colour;
                txtGforce.ForeColor = colour;
                txtGforce.BorderColor = colour;
                txtKIAS.ForeColor = colour;
                txtKIAS.BorderColor = colour;
                txtPitch.ForeColor = colour;
                txtPitch.BorderColor = colour;
                txtRating.ForeColor = colour;
                txtRating.BorderColor = colour;
                txtWindDir.ForeColor = colour;
                txtWindDir.BorderColor = colour;
                txtWindSpd.ForeColor = colour;
                txtWindSpd.BorderColor = colour;
            }
        }

        /// <summary>
        /// Sets the form background. With system set, the readout boxes get black text and a 3D
        /// border, and their background comes from setForegroundColour; otherwise the button and
        /// boxes take the colour as their background. Callers always call both methods, so each box
        /// ends up with both halves.
        /// </summary>
        private void setBackgroundColor(Color colour, bool system = false)
        {
            this.BackColor = colour;

            if (system == true)
            {
                btnLoadOrgs.BackColor = SystemColors.Control;
                txtFPM.ForeColor = Color.Black;
                txtFPM.BorderStyle = BorderStyle.Fixed3D;
                txtBank.ForeColor = Color.Black;
                txtBank.BorderStyle = BorderStyle.Fixed3D;
                txtGforce.ForeColor = Color.Black;
                txtGforce.BorderStyle = BorderStyle.Fixed3D;
                txtKIAS.ForeColor = Color.Black;
                txtKIAS.BorderStyle = BorderStyle.Fixed3D;
                txtPitch.ForeColor = Color.Black;
                txtPitch.BorderStyle = BorderStyle.Fixed3D;
                txtRating.ForeColor = Color.Black;
                txtRating.BorderStyle = BorderStyle.Fixed3D;
                txtWindDir.ForeColor = Color.Black;
                txtWindDir.BorderStyle = BorderStyle.Fixed3D;
                txtWindSpd.ForeColor = Color.Black;
                txtWindSpd.BorderStyle = BorderStyle.Fixed3D;
            }
            else
            {
                btnLoadOrgs.BackColor = colour;
                txtFPM.BackColor = colour;
                txtBank.BackColor = colour;
                txtGforce.BackColor = colour;
                txtKIAS.BackColor = colour;
                txtPitch.BackColor = colour;
                txtRating.BackColor = colour;
                txtWindDir.BackColor = colour;
                txtWindSpd.BackColor = colour;
            }
        }

        /// <summary>
        /// Light mode uses system colours. Dark mode uses fixed dark greys with dim text and also
        /// darkens the menu and status strips. In both modes the layout returns to a 504 px width
        /// with the group boxes at x = 8 and the logo hidden.
        /// </summary>
        private void resetDefaultStyle()
        {
            if (VELBELIX.Properties.Settings.Default.dark_mode_enabled == false)
            {
                setBackgroundColor(SystemColors.Control, true);
                setForegroundColour(Color.Black, true);
            }
            else
            {
                setBackgroundColor(Color.FromArgb(46, 45, 44));
                setForegroundColour(Color.DimGray);

                this.MainMenuStrip.BackColor = Color.FromArgb(31, 30, 30);
                this.MainMenuStrip.ForeColor = Color.DimGray;

                this.statusStrip1.BackColor = Color.FromArgb(31, 30, 30);
                this.statusStrip1.ForeColor = Color.DimGray;
            }

            Width = 504;

            gbxPerformance.Location = new Point(8, 82);
            gbxPerformance.Width = 474;

            gbxAirline.Location = new Point(8, 30);
            gbxAirline.Width = 474;

            pcbAirlineLogo.Hide();
        }

        /// <summary>
        /// Colours come from the airline's hex strings with "#" added in front, so "1A2B3C" becomes
        /// #1A2B3C; an invalid value throws from ColorTranslator and is handled in the caller's
        /// catch. The form widens to 600 px and both boxes move to x = 115 to make room for the
        /// logo.
        /// </summary>
        private void styleFormForSelectedVirtualAirline(AirlineEntity airline)
        {
            setBackgroundColor(ColorTranslator.FromHtml("#" + airline.background));
            setForegroundColour(ColorTranslator.FromHtml("#" + airline.foreground));

            Width = 600;

            gbxPerformance.Width = 462;
            gbxPerformance.Location = new Point(115, 82);

            gbxAirline.Width = 462;
            gbxAirline.Location = new Point(115, 30);

            try
            {
                // The earlier airline's logo is released, so its cache file is not held open.
                pcbAirlineLogo.Image?.Dispose();
                pcbAirlineLogo.Image = null;
                pcbAirlineLogo.Show();

                if (airline.iconUrl != string.Empty)
                {
                    // The logo is read from <abbr>.png in Common.DISK_CACHE_PATH. When the airline
                    // has no icon URL, the bundled default logo is used instead.
                    pcbAirlineLogo.Image = new System.Drawing.Bitmap(Path.Combine(Common.DISK_CACHE_PATH, airline.abbr + ".png"));
                }
                else
                {
                    this.logger.Line(DebugLogger.TYPE_EXCEPTION, "No airline icon configured by the VA owner for the selected airline [" + airline.abbr + "], using the default VELBELIX icon file instead, you can try \"syncing\" your list of airline again incase it was uploaded recently!");
                    pcbAirlineLogo.Image = new System.Drawing.Bitmap(Path.Combine(Common.BASE_VELBELIX_INSTALL_PATH, "default-va-logo.png"));
                }
            }
            catch (ArgumentException)
            {
                // A missing or unreadable image file makes the Bitmap constructor throw
                // ArgumentException. It is logged and the logo box stays visible but empty, with
                // the widened layout.
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not load the VA icon from disk cache, resetting GUI to default, user should click the SYNC button again which should resolve this issue!");
            }
        }

        /// <summary>
        /// Fires 30 seconds after the buffered landing. If the aircraft is on the ground, the
        /// buffered report is sent and the flight is armed for the next takeoff. If it is airborne
        /// again after a touch-and-go, the wait restarts and the report stays buffered until a tick
        /// finds it on the ground.
        /// </summary>
        private void delayedLandingLoop_Tick(object sender, EventArgs e)
        {
            if (blackbox.data.getOnGround())
            {
                this.time_flight.Stop();

                delayedLandingLoop.Stop();

                sendLanding(delayedSendBuffer);

                delayedSendBuffer = null;
                capture_takeoff = true;
                capture_landing = false;
                captureTouchAndGo = false;
            }
            else
            {
                delayedLandingLoop.Stop();
                delayedLandingLoop.Start();
            }
        }

        /// <summary>
        /// One-shot: plays the arrival announcement only if the aircraft is still on the ground and
        /// has taken off during this flight, honouring the light-aircraft mute, and then stops.
        /// </summary>
        private void arrivalAnnoucementTimer_Tick(object sender, EventArgs e)
        {
            if (blackbox.data.getOnGround() && has_taken_off)
            {
                if (VELBELIX.Properties.Settings.Default.sim_sfx_disable_light == false || (VELBELIX.Properties.Settings.Default.sim_sfx_disable_light == true && isLightAircraft() != true))
                {
                    if (aircraftManager.activeAircraft.IsDefault)
                    {
                        SfxPlayer.Play("sfx\\arrival\\active.wav", true, ""); // No reverb on default sounds!
                    }
                    else
                    {
                        SfxPlayer.Play("velbelix_land_arrival.wav", false, aircraftManager.activeAircraft.AircraftLabel);
                    }
                }

                arrivalAnnoucementTimer.Interval = 180;
                arrivalAnnoucementTimer.Stop();
            }
            else
            {
                arrivalAnnoucementTimer.Stop();
            }
        }

        /// <summary>
        /// One-shot: plays the cabin safety announcement after the random delay, honouring the
        /// light-aircraft mute, then stops. mainLoop_Tick sets a new interval before the next
        /// start.
        /// </summary>
        private void pushbackDelayTimer_Tick(object sender, EventArgs e)
        {
            if (VELBELIX.Properties.Settings.Default.sim_sfx_disable_light == false || (VELBELIX.Properties.Settings.Default.sim_sfx_disable_light == true && isLightAircraft() != true))
            {
                if (aircraftManager.activeAircraft.IsDefault)
                {
                    SfxPlayer.Play("sfx\\pushback\\active.wav", true, ""); // No reverb on default sounds!
                }
                else
                {
                    SfxPlayer.Play("velbelix_board_safety.wav", false, aircraftManager.activeAircraft.AircraftLabel);
                }
            }

            pushbackDelayTimer.Interval = 1000000;
            pushbackDelayTimer.Stop();
        }

        private void forumsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://fshub.io/a/4/boc819brga");
        }

        private void discordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://fshub.io/a/5/olgqz4l3lv");
        }

        /// <summary>
        /// Focuses and restores an IssueReport that is already open, or otherwise opens a new one.
        /// </summary>
        private void reportABugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is IssueReport)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            IssueReport f = new IssueReport(logger,simulator);
            f.Show();
        }

        /// <summary>
        /// Runs on every application exit. JoinFS is force-quit only when a connect mode is set,
        /// the feature is usable and the client is available: always if auto-disconnect is not
        /// disabled, and only in connect mode 3 if it is. An open flight is then closed out with a
        /// final position and a reset.
        /// </summary>
        private void OnApplicationExit(object sender, EventArgs e)
        {
            // Disconnect from JoinFS
            if (joinFsClient != null && VELBELIX.Properties.Settings.Default.jfs_connect_mode > 0 && JoinFSHelper.FeatureCanBeUsed() == true && joinFsClient.isClientAvailable())
            {
                // Auto Connect Initiated Quit
                if (VELBELIX.Properties.Settings.Default.jfs_disable_auto_disconnect == true && VELBELIX.Properties.Settings.Default.jfs_connect_mode == 3)
                {
                    joinFsClient.ForceQuit();
                }

                // Manual Connect Mode Close Client Always
                if (VELBELIX.Properties.Settings.Default.jfs_disable_auto_disconnect == false)
                {
                    joinFsClient.ForceQuit();
                }
            }

            // Is flight active, send a reset point so FsHub knows it crashed / closed
            if (flight_guid.ToString() != MainForm.BLANK_GUID)
            {
                this.sendPosition(flight_guid.ToString(), true);
                this.ws.postFlightReset(new GpsResetData
                {
                    guid = flight_guid.ToString()
                });
            }

            this.logger.Line(DebugLogger.TYPE_APP, "********** VELBELIX CLIENT APP TERMINATED **********");
        }

        /// <summary>
        /// The menu version focuses an open RouteForm; the tray version below always opens a new
        /// one.
        /// </summary>
        private void flightPlanoptionalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is RouteForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            RouteForm f = new RouteForm(logger,simulator);
            f.Show();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            RouteForm f = new RouteForm(logger,simulator);
            f.Show();
        }

        private void showVELBELIXClientToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showMainClientWindow();
        }

        /// <summary>
        /// Restores the location that saveWindowPosition stored when the form last closed.
        /// </summary>
        private void MainForm_OnLoad(object sender, EventArgs e)
        {
            // Load the window last position
            Location = Settings.Default.window_location;
        }

        /// <summary>
        /// Opens the configured screenshot folder in Explorer, or explains that none is set.
        /// </summary>
        private void screenshotsFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Settings.Default.screenshot_path != "")
            {
                System.Diagnostics.Process.Start("explorer.exe", Settings.Default.screenshot_path);
            }
            else
            {
                MessageBox.Show("No screenshot path has been set, you must first configure your screenshot directory in the \"Edit > Preferences\" window!", "Screenshot Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shared by the File menu item and the tray landing-log item; reuses an open
        /// LandingsLogForm.
        /// </summary>
        private void landingLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is LandingsLogForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            LandingsLogForm f = new LandingsLogForm(logger);
            f.Show();
        }

        private void preferencesToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is WebServerPreferencesForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            WebServerPreferencesForm f = new WebServerPreferencesForm();
            f.Show();
        }

        /// <summary>
        /// Opens the local web EFB page on the loopback address, using the port in the ws_http_port
        /// setting.
        /// </summary>
        private void openWebEFBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://127.0.0.1:" + Settings.Default.ws_http_port.ToString() + "/plugins/");
        }

        /// <summary>
        /// Same path the constructor gives the logger, opened in Notepad.
        /// </summary>
        private void debugLogToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string localAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client");

            string logPath = Path.Combine(localAppData, "debug");

            Process.Start("notepad.exe", Path.Combine(logPath, "debug.log"));
        }

        /// <summary>
        /// After a Yes, clears every saved airline setting and resets the style. It then deletes
        /// each file in the disk cache, logging and skipping any that cannot be deleted, removes
        /// subfolders recursively, and restarts the application. A missing cache folder raises
        /// DirectoryNotFoundException, which is an IOException, so it is logged too and the restart
        /// still happens.
        /// </summary>
        private void clearAirlineCacheToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show(" This will reset your list of synced virtual airlines (if you are using this feature)!\r\rDO NOT DO THIS IF YOU ARE CURRENTLY AIRBORNE as you may lose flight data if you are flying online using FsHub!\r\rAfter this process is completed VELBELIX will automatically restart itself!\r\rAre you sure you want to delete the VELBELIX airline cache now?", "VELBELIX Airline Cache", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
           
            if (res == DialogResult.Yes)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "User started VELBELIX client cache reset.");

                // Reset all AIRLINE persisted settings
                Settings.Default.airline_active = null;
                Settings.Default.airline_cache = null;
                Settings.Default.airline_token = null;
                Settings.Default.active_airline = null;
                Settings.Default.Save();
                resetDefaultStyle();

                try 
                {
                    //Loop for the deletion of files
                    DirectoryInfo myDir = new DirectoryInfo(Common.DISK_CACHE_PATH);
                
                    foreach (FileInfo fi in myDir.GetFiles())
                    {
                        try
                        {
                            fi.Delete();
                        }
                        catch (System.IO.IOException exp)
                        {
                            this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Skipped the cache file " + fi.Name + ", it could not be deleted: " + exp.Message);
                        }
                    }
                    foreach (DirectoryInfo di in myDir.GetDirectories())
                    {
                         di.Delete(true);
                    }
                }
                catch (System.IO.IOException exp)
                {
                    this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Unable to totally clear the cache, but should be ok (likely to be the current active VA icon file), Exception was: " + exp.Message);
                }
                resetDefaultStyle();

                this.logger.Line(DebugLogger.TYPE_APP, "VELBELIX airline cache reset completed, now restarting VELBELIX client...");
                Application.Restart();
            }
            else if (res == DialogResult.No)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "User aborted VELBELIX airline cache reset.");
            }
        }

        /// <summary>
        /// Menus and the running flag are updated before the server is built. The server receives
        /// the blackbox, logger, aircraft manager, and the activeAirline and pilotStatus references
        /// as they are at this moment.
        /// </summary>
        private void startApiServices()
        {
            startToolStripMenuItem.Enabled = false;
            stopToolStripMenuItem.Enabled = true;
            openWebEFBToolStripMenuItem.Enabled = true;
            api_services_running = true;

            apiServer = new VELBELIX.ApiServer.Server(blackbox, logger, aircraftManager, this.activeAirline, this.pilotStatus);
            apiServer.Start();
        }

        /// <summary>
        /// Stops the server only when its cancellation source has not already been cancelled. If no
        /// server was ever started, apiServer is null, the access throws, and the catch logs it
        /// while leaving the flags unchanged.
        /// </summary>
        private void stopApiServices()
        {
            try
            {
                if (!apiServer.tcs.IsCancellationRequested)
                {
                    apiServer.Stop();
                    startToolStripMenuItem.Enabled = true;
                    stopToolStripMenuItem.Enabled = false;
                    openWebEFBToolStripMenuItem.Enabled = false;
                    api_services_running = false;
                }
            }
            catch (Exception)
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "REST services failed to stop, services not appear to have previously been running!");
            }
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            stopApiServices();
        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            startApiServices();
        }

        /// <summary>
        /// Creates the charts folder on first use so that Explorer has a folder to open.
        /// </summary>
        private void openFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if( !Directory.Exists(Common.CHARTS_CACHE_PATH) )
            {
                this.logger.Line(DebugLogger.TYPE_APP, "Charts directory does not exist so creating it now...");
                Directory.CreateDirectory(Common.CHARTS_CACHE_PATH);
                this.logger.Line(DebugLogger.TYPE_APP, "Charts directory created successfully!");
            }

            Process.Start("explorer.exe", VELBELIX.Common.CHARTS_CACHE_PATH);
        }

        private void syncFromFsHubToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is ChartSyncerForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            ChartSyncerForm f = new ChartSyncerForm(logger);
            f.Show();
        }

        /// <summary>
        /// Shared by the Map menu item and the tray weather item; reuses an open WeatherReportForm.
        /// </summary>
        private void weatherReportToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is WeatherReportForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            WeatherReportForm f = new WeatherReportForm();
            f.Show();
        }

        /// <summary>
        /// Rebuilds the server, the same way an airline change does.
        /// </summary>
        private void restartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            stopApiServices();
            startApiServices();
        }

        private void aircraftManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Blocked while connected with a landing armed and no takeoff armed, which is the
            // flags' airborne state.
            if (blackbox.connected && !capture_takeoff && capture_landing)
            {
                MessageBox.Show("Access to the aircraft manager panel is disabled when your aircraft is airborne!\r\rPlease try again once your aicraft is on the ground or your simulator is closed.", "Aircraft is airborne!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            foreach (Form frm in Application.OpenForms)
            {
                if (frm is AircraftManagerForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            AircraftManagerForm f = new AircraftManagerForm(aircraftManager, aircraftManager.activeAircraft.AircraftLabel, this);
            f.Show();
        }

        /// <summary>
        /// Confirmed version of newFlightGuid for the Advanced menu.
        /// </summary>
        private void forceNewFlightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("VELBELIX does a great job of automatically detecting your current flight phase, but in the event you would like or need to force (initialise) a new flight you can do it now if you wish.\r\rThis is only really useful if you are using FsHub for flight recording purposes.\r\rIt is strongly advised NOT to do this if you are mid-flight as you will lose flight tracking information!\r\r Are you sure you would like to continue?", "Confirm new flight?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                this.logger.Line(DebugLogger.TYPE_APP, "A new flight was manually initiated by the user.");
                newFlightGuid();
            }
        }

        private void documentationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://fshub.io/a/10/qoj2n8co8g");
        }

        /// <summary>
        /// Records the read news id, so checkLatestNews keeps the item hidden on later launches
        /// until a newer id arrives.
        /// </summary>
        private void latestNewsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.read_news = latestNews.id;
            Settings.Default.Save();
            latestNewsToolStripMenuItem.Visible = false;
            Process.Start(latestNews.url);
        }

        /// <summary>
        /// Toggles drpc_disabled and the check mark together and saves the setting.
        /// </summary>
        private void disableDiscordIntegrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string resultText = "disabled";

            if (VELBELIX.Properties.Settings.Default.drpc_disabled)
            {
                VELBELIX.Properties.Settings.Default.drpc_disabled = false;
                VELBELIX.Properties.Settings.Default.Save();
                disableDiscordIntegrationToolStripMenuItem.Checked = false;
                resultText = "enabled";
               
            }
            else
            {
                VELBELIX.Properties.Settings.Default.drpc_disabled = true;
                VELBELIX.Properties.Settings.Default.Save();
                disableDiscordIntegrationToolStripMenuItem.Checked = true;
            }

            MessageBox.Show("Discord integration has now been " + resultText + ".\r\rPlease restart VELBELIX client for the change to take affect.", "VELBELIX Restart Required!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void myAchievementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(Common.BASE_URL + Common.ACHIEVEMENTS_URI);
        }

        private void liveTrafficToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the jfs_nickname setting only while a JoinFS client exists and the feature is
        /// usable; otherwise it returns an empty string.
        /// </summary>
        private string getJfsnString()
        {
            if (joinFsClient == null || JoinFSHelper.FeatureCanBeUsed() == false)
            {
                return "";
            }

            return VELBELIX.Properties.Settings.Default.jfs_nickname.ToString();
        }

        private void preferencesToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is VELBELIX.JoinFs.PreferencesForm)
                {
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    frm.Focus();
                    return;
                }
            }

            VELBELIX.JoinFs.PreferencesForm f = new VELBELIX.JoinFs.PreferencesForm(logger);
            f.Show();
        }

        /// <summary>
        /// Reuses the existing integration or creates one, then connects.
        /// </summary>
        private void StartAndConnectFsHubWorld()
        {
            this.logger.Line(DebugLogger.TYPE_APP, "Manually connecting to the Fshub World (JoinFS) hub");

            if (joinFsClient == null)
            {
                joinFsClient = new JoinFsIntegration(logger);
            }

            joinFsClient.CheckAndConnect();
        }

        /// <summary>
        /// Disconnects and drops the reference, so getJfsnString and the exit paths see no client
        /// afterwards.
        /// </summary>
        private void StopAndDisconnectFsHubWorld()
        {
            this.logger.Line(DebugLogger.TYPE_APP, "Manually disconnecting from FsHub World and closing the JoinFS client.");

            if (joinFsClient != null)
            {
                joinFsClient.CheckAndDisconnect();
                joinFsClient = null;
            }
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartAndConnectFsHubWorld();
        }

        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopAndDisconnectFsHubWorld();
        }

        private void connectToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            StartAndConnectFsHubWorld();
        }

        private void disconnectToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            StopAndDisconnectFsHubWorld();
        }

        private void CheckForCurrentJoinFSRunningStatus(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Runs when the pointer enters either JoinFS menu. By default, connect is enabled and
        /// disconnect disabled. If the feature is unusable, both are disabled. If the client
        /// process is running from jfs_exe_path, only disconnect is enabled. A failure while
        /// checking the process is logged and the defaults stay in place.
        /// </summary>
        private void CheckForJoinFSStatus(object sender, EventArgs e)
        {
            this.connectToolStripMenuItem.Enabled = true;
            this.connectToolStripMenuItem1.Enabled = true;
            this.disconnectToolStripMenuItem.Enabled = false;
            this.disconnectToolStripMenuItem1.Enabled = false;

            if ( !VELBELIX.JoinFs.JoinFSHelper.FeatureCanBeUsed() )
            {
                this.connectToolStripMenuItem.Enabled = false;
                this.connectToolStripMenuItem1.Enabled = false;
                return;
            }
            
            try{
                if (joinFsClient != null && JoinFSHelper.FeatureCanBeUsed() == true && joinFsClient.CheckIsRunningByProcessFilePath(Settings.Default.jfs_exe_path) == true)
                {
                    this.connectToolStripMenuItem.Enabled = false;
                    this.connectToolStripMenuItem1.Enabled = false;
                    this.disconnectToolStripMenuItem.Enabled = true;
                    this.disconnectToolStripMenuItem1.Enabled = true;
                }
                else
                {
                    this.connectToolStripMenuItem.Enabled = true;
                    this.connectToolStripMenuItem1.Enabled = true;
                    this.disconnectToolStripMenuItem.Enabled = false;
                    this.disconnectToolStripMenuItem1.Enabled = false;
                }
            }
            catch(Exception){
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not determine process running state for JoinFS.");
            }
            
        }

        /// <summary>
        /// The item's check mark means support is off, so it is checked when helicopter_support
        /// becomes false and cleared when it becomes true.
        /// </summary>
        private void disableHelicopterSupportExperiementalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string resultText = "enabled";

            if (VELBELIX.Properties.Settings.Default.helicopter_support)
            {
                VELBELIX.Properties.Settings.Default.helicopter_support = false;
                VELBELIX.Properties.Settings.Default.Save();
                disableHelicopterSupportExperiementalToolStripMenuItem.Checked = true;
                resultText = "disabled";

            }
            else
            {
                VELBELIX.Properties.Settings.Default.helicopter_support = true;
                VELBELIX.Properties.Settings.Default.Save();
                disableHelicopterSupportExperiementalToolStripMenuItem.Checked = false;
            }

            MessageBox.Show("Helicopter support has now been " + resultText + ".\r\rPlease restart VELBELIX client for the change to take affect.", "VELBELIX Restart Required!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Without tray mode, the hotkey toggles between minimised and restored. In tray mode, it
        /// toggles between hidden and shown.
        /// </summary>
        private void hook_KeyPressed(object sender, KeyPressedEventArgs e)
        {                        
            if (!VELBELIX.Properties.Settings.Default.app_auto_start)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                    return;
                }

                this.WindowState = FormWindowState.Minimized;
            }
            else
            {
                if (this.Visible == false)
                {
                    showMainClientWindow();
                    return;
                }

                this.hideMainClientWindow();
            }
        }

        private void gettingStartedGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://fshub.io/a/77/lrmgetst");
        }

        /// <summary>
        /// Builds an 8-character id from the 62 letters and digits, for example "aZ3k9QpX". The
        /// recorder's log path is named after it, the start and stop items swap, and recording of
        /// flight data emits is turned on.
        /// </summary>
        private void startRecordingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

            var stringChars = new char[8];
            var random = new Random();

            for (int i = 0; i < stringChars.Length; i++)
            {
                stringChars[i] = chars[random.Next(chars.Length)];
            }

            this.logger.flightRecorderId = new String(stringChars);

            this.ws.flightRecorder.setNewLoggerPath(this.logger.flightRecorderId);

            startRecordingToolStripMenuItem.Visible = false;
            stopRecordToolStripMenuItem.Visible = true;

            this.logger.recordFlightDataEmits = true;
        }

        private void stopRecordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Emits are turned off before the path changes, so nothing more is written to the old
            // recording.
            this.logger.recordFlightDataEmits = false;

            // Unlock the share so that we can upload without having issues
            this.ws.flightRecorder.setNewLoggerPath("\\");
            
            startRecordingToolStripMenuItem.Visible = true;
            stopRecordToolStripMenuItem.Visible = false;
        }

        private void openRecordingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens Explorer with the folder named by the current flightRecorderId selected, under
            // AppData\VELBELIX Client\recordings.
            Process.Start("explorer.exe", "/select," + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELBELIX Client", "recordings", this.logger.flightRecorderId));
        }
    }
}
