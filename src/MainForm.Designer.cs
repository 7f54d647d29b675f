namespace VELBELIX
{
    public partial class MainForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer gpsLoop;
        private System.Windows.Forms.Timer mainLoop;
        private System.Windows.Forms.MenuStrip msMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel slblStatus;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem myProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem websiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newFlightToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private System.Windows.Forms.ContextMenuStrip cxtTray;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
        private System.Windows.Forms.ToolStripMenuItem mapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gPSTrackerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem liveLandingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flightLogToolStripMenuItem;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip ttDownloadAirlines;
        private System.Windows.Forms.GroupBox gbxPerformance;
        private System.Windows.Forms.Label label6;
        private StyleableTextBox txtRating;
        private System.Windows.Forms.Label label5;
        private StyleableTextBox txtKIAS;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDegrees3;
        private System.Windows.Forms.Label lblDegrees2;
        private System.Windows.Forms.Label lblBank;
        private System.Windows.Forms.Label lblPitch;
        private System.Windows.Forms.Label lblKts;
        private System.Windows.Forms.Label lblDegrees;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbxAirline;
        private System.Windows.Forms.Label txtActive;
        private System.Windows.Forms.Button btnLoadOrgs;
        private System.Windows.Forms.ComboBox cbxPilotOrg;
        private System.Windows.Forms.Label lblBaseUrlOverride;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Timer delayedLandingLoop;
        private System.Windows.Forms.Timer arrivalAnnoucementTimer;
        private System.Windows.Forms.Timer pushbackDelayTimer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem forumsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem discordToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem reportABugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flightPlanoptionalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showVELBELIXClientToolStripMenuItem;
        private System.Windows.Forms.PictureBox pcbAirlineLogo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem landingLogsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem screenshotsFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem servicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openWebEFBToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem RestServicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem debugLogToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem clearAirlineCacheToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncFromFsHubToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem weatherReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem landingRateLogsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem weatherReportToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem aircraftManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forceNewFlightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem documentationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem latestNewsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableDiscordIntegrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem myAchievementsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem liveTrafficToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem fsHubWorldJoinFSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem disableHelicopterSupportExperiementalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gettingStartedGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem startRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopRecordToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openRecordingsToolStripMenuItem;
        private StyleableTextBox txtBank = new StyleableTextBox();
        private StyleableTextBox txtPitch = new StyleableTextBox();
        private StyleableTextBox txtWindDir = new StyleableTextBox();
        private StyleableTextBox txtWindSpd = new StyleableTextBox();
        private StyleableTextBox txtFPM = new StyleableTextBox();
        private StyleableTextBox txtGforce = new StyleableTextBox();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.gpsLoop = new System.Windows.Forms.Timer(this.components);
            this.mainLoop = new System.Windows.Forms.Timer(this.components);
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newFlightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.myProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flightLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.myAchievementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.screenshotsFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.landingLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aircraftManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.liveTrafficToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weatherReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flightPlanoptionalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncFromFsHubToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.liveLandingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gPSTrackerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.servicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openWebEFBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.RestServicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportABugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.gettingStartedGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.websiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forumsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.discordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugLogToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAirlineCacheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forceNewFlightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.disableDiscordIntegrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableHelicopterSupportExperiementalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.startRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopRecordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openRecordingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.latestNewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.slblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.cxtTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showVELBELIXClientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.landingRateLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weatherReportToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.fsHubWorldJoinFSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.label4 = new System.Windows.Forms.Label();
            this.ttDownloadAirlines = new System.Windows.Forms.ToolTip(this.components);
            this.gbxPerformance = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtGforce = new StyleableTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtRating = new StyleableTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtKIAS = new StyleableTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDegrees3 = new System.Windows.Forms.Label();
            this.lblDegrees2 = new System.Windows.Forms.Label();
            this.txtBank = new StyleableTextBox();
            this.txtPitch = new StyleableTextBox();
            this.lblBank = new System.Windows.Forms.Label();
            this.lblPitch = new System.Windows.Forms.Label();
            this.lblKts = new System.Windows.Forms.Label();
            this.lblDegrees = new System.Windows.Forms.Label();
            this.txtWindDir = new StyleableTextBox();
            this.txtWindSpd = new StyleableTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFPM = new StyleableTextBox();
            this.lblBaseUrlOverride = new System.Windows.Forms.Label();
            this.gbxAirline = new System.Windows.Forms.GroupBox();
            this.txtActive = new System.Windows.Forms.Label();
            this.btnLoadOrgs = new System.Windows.Forms.Button();
            this.cbxPilotOrg = new System.Windows.Forms.ComboBox();
            this.delayedLandingLoop = new System.Windows.Forms.Timer(this.components);
            this.arrivalAnnoucementTimer = new System.Windows.Forms.Timer(this.components);
            this.pushbackDelayTimer = new System.Windows.Forms.Timer(this.components);
            this.pcbAirlineLogo = new System.Windows.Forms.PictureBox();
            this.msMain.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.cxtTray.SuspendLayout();
            this.gbxPerformance.SuspendLayout();
            this.gbxAirline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbAirlineLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // gpsLoop
            // 
            this.gpsLoop.Enabled = true;
            this.gpsLoop.Interval = 30000;
            this.gpsLoop.Tick += new System.EventHandler(this.gpsLoop_Tick);
            // 
            // mainLoop
            // 
            this.mainLoop.Enabled = true;
            this.mainLoop.Interval = 1000;
            this.mainLoop.Tick += new System.EventHandler(this.mainLoop_Tick);
            // 
            // msMain
            // 
            this.msMain.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.msMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.mapToolStripMenuItem,
            this.servicesToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.latestNewsToolStripMenuItem});
            resources.ApplyResources(this.msMain, "msMain");
            this.msMain.Name = "msMain";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newFlightToolStripMenuItem,
            this.myProfileToolStripMenuItem,
            this.flightLogToolStripMenuItem,
            this.myAchievementsToolStripMenuItem,
            this.screenshotsFolderToolStripMenuItem,
            this.landingLogsToolStripMenuItem,
            this.toolStripSeparator4,
            this.checkForUpdatesToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // newFlightToolStripMenuItem
            // 
            this.newFlightToolStripMenuItem.Name = "newFlightToolStripMenuItem";
            resources.ApplyResources(this.newFlightToolStripMenuItem, "newFlightToolStripMenuItem");
            this.newFlightToolStripMenuItem.Click += new System.EventHandler(this.newFlightToolStripMenuItem_Click);
            // 
            // myProfileToolStripMenuItem
            // 
            resources.ApplyResources(this.myProfileToolStripMenuItem, "myProfileToolStripMenuItem");
            this.myProfileToolStripMenuItem.Name = "myProfileToolStripMenuItem";
            this.myProfileToolStripMenuItem.Click += new System.EventHandler(this.myProfileToolStripMenuItem_Click);
            // 
            // flightLogToolStripMenuItem
            // 
            resources.ApplyResources(this.flightLogToolStripMenuItem, "flightLogToolStripMenuItem");
            this.flightLogToolStripMenuItem.Name = "flightLogToolStripMenuItem";
            this.flightLogToolStripMenuItem.Click += new System.EventHandler(this.flightLogToolStripMenuItem_Click);
            // 
            // myAchievementsToolStripMenuItem
            // 
            this.myAchievementsToolStripMenuItem.Name = "myAchievementsToolStripMenuItem";
            resources.ApplyResources(this.myAchievementsToolStripMenuItem, "myAchievementsToolStripMenuItem");
            this.myAchievementsToolStripMenuItem.Click += new System.EventHandler(this.myAchievementsToolStripMenuItem_Click);
            // 
            // screenshotsFolderToolStripMenuItem
            // 
            this.screenshotsFolderToolStripMenuItem.Name = "screenshotsFolderToolStripMenuItem";
            resources.ApplyResources(this.screenshotsFolderToolStripMenuItem, "screenshotsFolderToolStripMenuItem");
            this.screenshotsFolderToolStripMenuItem.Click += new System.EventHandler(this.screenshotsFolderToolStripMenuItem_Click);
            // 
            // landingLogsToolStripMenuItem
            // 
            resources.ApplyResources(this.landingLogsToolStripMenuItem, "landingLogsToolStripMenuItem");
            this.landingLogsToolStripMenuItem.Name = "landingLogsToolStripMenuItem";
            this.landingLogsToolStripMenuItem.Click += new System.EventHandler(this.landingLogsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            resources.ApplyResources(this.checkForUpdatesToolStripMenuItem, "checkForUpdatesToolStripMenuItem");
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aircraftManagerToolStripMenuItem,
            this.liveTrafficToolStripMenuItem,
            this.toolStripSeparator5,
            this.preferencesToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // aircraftManagerToolStripMenuItem
            // 
            this.aircraftManagerToolStripMenuItem.Name = "aircraftManagerToolStripMenuItem";
            resources.ApplyResources(this.aircraftManagerToolStripMenuItem, "aircraftManagerToolStripMenuItem");
            this.aircraftManagerToolStripMenuItem.Click += new System.EventHandler(this.aircraftManagerToolStripMenuItem_Click);
            // 
            // liveTrafficToolStripMenuItem
            // 
            this.liveTrafficToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem,
            this.disconnectToolStripMenuItem,
            this.toolStripSeparator9,
            this.preferencesToolStripMenuItem3});
            this.liveTrafficToolStripMenuItem.Name = "liveTrafficToolStripMenuItem";
            resources.ApplyResources(this.liveTrafficToolStripMenuItem, "liveTrafficToolStripMenuItem");
            this.liveTrafficToolStripMenuItem.MouseEnter += new System.EventHandler(this.CheckForJoinFSStatus);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            resources.ApplyResources(this.connectToolStripMenuItem, "connectToolStripMenuItem");
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // disconnectToolStripMenuItem
            // 
            this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
            resources.ApplyResources(this.disconnectToolStripMenuItem, "disconnectToolStripMenuItem");
            this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // preferencesToolStripMenuItem3
            // 
            this.preferencesToolStripMenuItem3.Name = "preferencesToolStripMenuItem3";
            resources.ApplyResources(this.preferencesToolStripMenuItem3, "preferencesToolStripMenuItem3");
            this.preferencesToolStripMenuItem3.Click += new System.EventHandler(this.preferencesToolStripMenuItem3_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            resources.ApplyResources(this.preferencesToolStripMenuItem, "preferencesToolStripMenuItem");
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // mapToolStripMenuItem
            // 
            this.mapToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.weatherReportToolStripMenuItem,
            this.flightPlanoptionalToolStripMenuItem,
            this.chartsToolStripMenuItem,
            this.toolStripSeparator6,
            this.liveLandingsToolStripMenuItem,
            this.gPSTrackerToolStripMenuItem});
            this.mapToolStripMenuItem.Name = "mapToolStripMenuItem";
            resources.ApplyResources(this.mapToolStripMenuItem, "mapToolStripMenuItem");
            // 
            // weatherReportToolStripMenuItem
            // 
            resources.ApplyResources(this.weatherReportToolStripMenuItem, "weatherReportToolStripMenuItem");
            this.weatherReportToolStripMenuItem.Name = "weatherReportToolStripMenuItem";
            this.weatherReportToolStripMenuItem.Click += new System.EventHandler(this.weatherReportToolStripMenuItem_Click_1);
            // 
            // flightPlanoptionalToolStripMenuItem
            // 
            this.flightPlanoptionalToolStripMenuItem.Name = "flightPlanoptionalToolStripMenuItem";
            resources.ApplyResources(this.flightPlanoptionalToolStripMenuItem, "flightPlanoptionalToolStripMenuItem");
            this.flightPlanoptionalToolStripMenuItem.Click += new System.EventHandler(this.flightPlanoptionalToolStripMenuItem_Click);
            // 
            // chartsToolStripMenuItem
            // 
            this.chartsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFolderToolStripMenuItem,
            this.syncFromFsHubToolStripMenuItem});
            this.chartsToolStripMenuItem.Name = "chartsToolStripMenuItem";
            resources.ApplyResources(this.chartsToolStripMenuItem, "chartsToolStripMenuItem");
            // 
            // openFolderToolStripMenuItem
            // 
            this.openFolderToolStripMenuItem.Name = "openFolderToolStripMenuItem";
            resources.ApplyResources(this.openFolderToolStripMenuItem, "openFolderToolStripMenuItem");
            this.openFolderToolStripMenuItem.Click += new System.EventHandler(this.openFolderToolStripMenuItem_Click);
            // 
            // syncFromFsHubToolStripMenuItem
            // 
            this.syncFromFsHubToolStripMenuItem.Name = "syncFromFsHubToolStripMenuItem";
            resources.ApplyResources(this.syncFromFsHubToolStripMenuItem, "syncFromFsHubToolStripMenuItem");
            this.syncFromFsHubToolStripMenuItem.Click += new System.EventHandler(this.syncFromFsHubToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // liveLandingsToolStripMenuItem
            // 
            this.liveLandingsToolStripMenuItem.Name = "liveLandingsToolStripMenuItem";
            resources.ApplyResources(this.liveLandingsToolStripMenuItem, "liveLandingsToolStripMenuItem");
            this.liveLandingsToolStripMenuItem.Click += new System.EventHandler(this.liveLandingsToolStripMenuItem_Click);
            // 
            // gPSTrackerToolStripMenuItem
            // 
            resources.ApplyResources(this.gPSTrackerToolStripMenuItem, "gPSTrackerToolStripMenuItem");
            this.gPSTrackerToolStripMenuItem.Name = "gPSTrackerToolStripMenuItem";
            this.gPSTrackerToolStripMenuItem.Click += new System.EventHandler(this.gPSTrackerToolStripMenuItem_Click);
            // 
            // servicesToolStripMenuItem
            // 
            this.servicesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openWebEFBToolStripMenuItem,
            this.preferencesToolStripMenuItem2,
            this.toolStripSeparator8,
            this.RestServicesToolStripMenuItem});
            this.servicesToolStripMenuItem.Name = "servicesToolStripMenuItem";
            resources.ApplyResources(this.servicesToolStripMenuItem, "servicesToolStripMenuItem");
            // 
            // openWebEFBToolStripMenuItem
            // 
            resources.ApplyResources(this.openWebEFBToolStripMenuItem, "openWebEFBToolStripMenuItem");
            this.openWebEFBToolStripMenuItem.Name = "openWebEFBToolStripMenuItem";
            this.openWebEFBToolStripMenuItem.Click += new System.EventHandler(this.openWebEFBToolStripMenuItem_Click);
            // 
            // preferencesToolStripMenuItem2
            // 
            this.preferencesToolStripMenuItem2.Name = "preferencesToolStripMenuItem2";
            resources.ApplyResources(this.preferencesToolStripMenuItem2, "preferencesToolStripMenuItem2");
            this.preferencesToolStripMenuItem2.Click += new System.EventHandler(this.preferencesToolStripMenuItem2_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // RestServicesToolStripMenuItem
            // 
            this.RestServicesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.restartToolStripMenuItem});
            this.RestServicesToolStripMenuItem.Name = "RestServicesToolStripMenuItem";
            resources.ApplyResources(this.RestServicesToolStripMenuItem, "RestServicesToolStripMenuItem");
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            resources.ApplyResources(this.startToolStripMenuItem, "startToolStripMenuItem");
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            resources.ApplyResources(this.stopToolStripMenuItem, "stopToolStripMenuItem");
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // restartToolStripMenuItem
            // 
            this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
            resources.ApplyResources(this.restartToolStripMenuItem, "restartToolStripMenuItem");
            this.restartToolStripMenuItem.Click += new System.EventHandler(this.restartToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.reportABugToolStripMenuItem,
            this.toolStripSeparator2,
            this.gettingStartedGuideToolStripMenuItem,
            this.documentationToolStripMenuItem,
            this.websiteToolStripMenuItem,
            this.forumsToolStripMenuItem,
            this.discordToolStripMenuItem,
            this.toolStripSeparator3,
            this.advancedToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // reportABugToolStripMenuItem
            // 
            this.reportABugToolStripMenuItem.Name = "reportABugToolStripMenuItem";
            resources.ApplyResources(this.reportABugToolStripMenuItem, "reportABugToolStripMenuItem");
            this.reportABugToolStripMenuItem.Click += new System.EventHandler(this.reportABugToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // gettingStartedGuideToolStripMenuItem
            // 
            this.gettingStartedGuideToolStripMenuItem.Name = "gettingStartedGuideToolStripMenuItem";
            resources.ApplyResources(this.gettingStartedGuideToolStripMenuItem, "gettingStartedGuideToolStripMenuItem");
            this.gettingStartedGuideToolStripMenuItem.Click += new System.EventHandler(this.gettingStartedGuideToolStripMenuItem_Click);
            // 
            // documentationToolStripMenuItem
            // 
            this.documentationToolStripMenuItem.Name = "documentationToolStripMenuItem";
            resources.ApplyResources(this.documentationToolStripMenuItem, "documentationToolStripMenuItem");
            this.documentationToolStripMenuItem.Click += new System.EventHandler(this.documentationToolStripMenuItem_Click);
            // 
            // websiteToolStripMenuItem
            // 
            this.websiteToolStripMenuItem.Name = "websiteToolStripMenuItem";
            resources.ApplyResources(this.websiteToolStripMenuItem, "websiteToolStripMenuItem");
            this.websiteToolStripMenuItem.Click += new System.EventHandler(this.websiteToolStripMenuItem_Click);
            // 
            // forumsToolStripMenuItem
            // 
            this.forumsToolStripMenuItem.Name = "forumsToolStripMenuItem";
            resources.ApplyResources(this.forumsToolStripMenuItem, "forumsToolStripMenuItem");
            this.forumsToolStripMenuItem.Click += new System.EventHandler(this.forumsToolStripMenuItem_Click);
            // 
            // discordToolStripMenuItem
            // 
            this.discordToolStripMenuItem.Name = "discordToolStripMenuItem";
            resources.ApplyResources(this.discordToolStripMenuItem, "discordToolStripMenuItem");
            this.discordToolStripMenuItem.Click += new System.EventHandler(this.discordToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // advancedToolStripMenuItem
            // 
            this.advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.debugLogToolStripMenuItem1,
            this.clearAirlineCacheToolStripMenuItem,
            this.forceNewFlightToolStripMenuItem,
            this.toolStripSeparator7,
            this.disableDiscordIntegrationToolStripMenuItem,
            this.disableHelicopterSupportExperiementalToolStripMenuItem,
            this.toolStripSeparator10,
            this.startRecordingToolStripMenuItem,
            this.stopRecordToolStripMenuItem,
            this.openRecordingsToolStripMenuItem});
            this.advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
            resources.ApplyResources(this.advancedToolStripMenuItem, "advancedToolStripMenuItem");
            // 
            // debugLogToolStripMenuItem1
            // 
            this.debugLogToolStripMenuItem1.Name = "debugLogToolStripMenuItem1";
            resources.ApplyResources(this.debugLogToolStripMenuItem1, "debugLogToolStripMenuItem1");
            this.debugLogToolStripMenuItem1.Click += new System.EventHandler(this.debugLogToolStripMenuItem1_Click);
            // 
            // clearAirlineCacheToolStripMenuItem
            // 
            this.clearAirlineCacheToolStripMenuItem.Name = "clearAirlineCacheToolStripMenuItem";
            resources.ApplyResources(this.clearAirlineCacheToolStripMenuItem, "clearAirlineCacheToolStripMenuItem");
            this.clearAirlineCacheToolStripMenuItem.Click += new System.EventHandler(this.clearAirlineCacheToolStripMenuItem_Click);
            // 
            // forceNewFlightToolStripMenuItem
            // 
            this.forceNewFlightToolStripMenuItem.Name = "forceNewFlightToolStripMenuItem";
            resources.ApplyResources(this.forceNewFlightToolStripMenuItem, "forceNewFlightToolStripMenuItem");
            this.forceNewFlightToolStripMenuItem.Click += new System.EventHandler(this.forceNewFlightToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // disableDiscordIntegrationToolStripMenuItem
            // 
            this.disableDiscordIntegrationToolStripMenuItem.Name = "disableDiscordIntegrationToolStripMenuItem";
            resources.ApplyResources(this.disableDiscordIntegrationToolStripMenuItem, "disableDiscordIntegrationToolStripMenuItem");
            this.disableDiscordIntegrationToolStripMenuItem.Click += new System.EventHandler(this.disableDiscordIntegrationToolStripMenuItem_Click);
            // 
            // disableHelicopterSupportExperiementalToolStripMenuItem
            // 
            this.disableHelicopterSupportExperiementalToolStripMenuItem.Name = "disableHelicopterSupportExperiementalToolStripMenuItem";
            resources.ApplyResources(this.disableHelicopterSupportExperiementalToolStripMenuItem, "disableHelicopterSupportExperiementalToolStripMenuItem");
            this.disableHelicopterSupportExperiementalToolStripMenuItem.Click += new System.EventHandler(this.disableHelicopterSupportExperiementalToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // startRecordingToolStripMenuItem
            // 
            this.startRecordingToolStripMenuItem.Name = "startRecordingToolStripMenuItem";
            resources.ApplyResources(this.startRecordingToolStripMenuItem, "startRecordingToolStripMenuItem");
            this.startRecordingToolStripMenuItem.Click += new System.EventHandler(this.startRecordingToolStripMenuItem_Click);
            // 
            // stopRecordToolStripMenuItem
            // 
            this.stopRecordToolStripMenuItem.Image = global::VELBELIX.Properties.Resources.stop;
            this.stopRecordToolStripMenuItem.Name = "stopRecordToolStripMenuItem";
            resources.ApplyResources(this.stopRecordToolStripMenuItem, "stopRecordToolStripMenuItem");
            this.stopRecordToolStripMenuItem.Click += new System.EventHandler(this.stopRecordToolStripMenuItem_Click);
            // 
            // openRecordingsToolStripMenuItem
            // 
            this.openRecordingsToolStripMenuItem.Name = "openRecordingsToolStripMenuItem";
            resources.ApplyResources(this.openRecordingsToolStripMenuItem, "openRecordingsToolStripMenuItem");
            this.openRecordingsToolStripMenuItem.Click += new System.EventHandler(this.openRecordingsToolStripMenuItem_Click);
            // 
            // latestNewsToolStripMenuItem
            // 
            resources.ApplyResources(this.latestNewsToolStripMenuItem, "latestNewsToolStripMenuItem");
            this.latestNewsToolStripMenuItem.ForeColor = System.Drawing.Color.Salmon;
            this.latestNewsToolStripMenuItem.Name = "latestNewsToolStripMenuItem";
            this.latestNewsToolStripMenuItem.Click += new System.EventHandler(this.latestNewsToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slblStatus,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4,
            this.toolStripStatusLabel5});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // slblStatus
            // 
            this.slblStatus.Name = "slblStatus";
            resources.ApplyResources(this.slblStatus, "slblStatus");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            resources.ApplyResources(this.toolStripStatusLabel5, "toolStripStatusLabel5");
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.cxtTray;
            resources.ApplyResources(this.trayIcon, "trayIcon");
            this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseDoubleClick);
            // 
            // cxtTray
            // 
            this.cxtTray.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cxtTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showVELBELIXClientToolStripMenuItem,
            this.landingRateLogsToolStripMenuItem,
            this.weatherReportToolStripMenuItem1,
            this.toolStripMenuItem1,
            this.fsHubWorldJoinFSToolStripMenuItem,
            this.preferencesToolStripMenuItem1,
            this.exitToolStripMenuItem1});
            this.cxtTray.Name = "cxtTray";
            resources.ApplyResources(this.cxtTray, "cxtTray");
            // 
            // showVELBELIXClientToolStripMenuItem
            // 
            this.showVELBELIXClientToolStripMenuItem.Name = "showVELBELIXClientToolStripMenuItem";
            resources.ApplyResources(this.showVELBELIXClientToolStripMenuItem, "showVELBELIXClientToolStripMenuItem");
            this.showVELBELIXClientToolStripMenuItem.Click += new System.EventHandler(this.showVELBELIXClientToolStripMenuItem_Click);
            // 
            // landingRateLogsToolStripMenuItem
            // 
            resources.ApplyResources(this.landingRateLogsToolStripMenuItem, "landingRateLogsToolStripMenuItem");
            this.landingRateLogsToolStripMenuItem.Name = "landingRateLogsToolStripMenuItem";
            this.landingRateLogsToolStripMenuItem.Click += new System.EventHandler(this.landingLogsToolStripMenuItem_Click);
            // 
            // weatherReportToolStripMenuItem1
            // 
            resources.ApplyResources(this.weatherReportToolStripMenuItem1, "weatherReportToolStripMenuItem1");
            this.weatherReportToolStripMenuItem1.Name = "weatherReportToolStripMenuItem1";
            this.weatherReportToolStripMenuItem1.Click += new System.EventHandler(this.weatherReportToolStripMenuItem_Click_1);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // fsHubWorldJoinFSToolStripMenuItem
            // 
            this.fsHubWorldJoinFSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem1,
            this.disconnectToolStripMenuItem1});
            this.fsHubWorldJoinFSToolStripMenuItem.Name = "fsHubWorldJoinFSToolStripMenuItem";
            resources.ApplyResources(this.fsHubWorldJoinFSToolStripMenuItem, "fsHubWorldJoinFSToolStripMenuItem");
            this.fsHubWorldJoinFSToolStripMenuItem.MouseEnter += new System.EventHandler(this.CheckForJoinFSStatus);
            // 
            // connectToolStripMenuItem1
            // 
            this.connectToolStripMenuItem1.Name = "connectToolStripMenuItem1";
            resources.ApplyResources(this.connectToolStripMenuItem1, "connectToolStripMenuItem1");
            this.connectToolStripMenuItem1.Click += new System.EventHandler(this.connectToolStripMenuItem1_Click);
            // 
            // disconnectToolStripMenuItem1
            // 
            this.disconnectToolStripMenuItem1.Name = "disconnectToolStripMenuItem1";
            resources.ApplyResources(this.disconnectToolStripMenuItem1, "disconnectToolStripMenuItem1");
            this.disconnectToolStripMenuItem1.Click += new System.EventHandler(this.disconnectToolStripMenuItem1_Click);
            // 
            // preferencesToolStripMenuItem1
            // 
            this.preferencesToolStripMenuItem1.Name = "preferencesToolStripMenuItem1";
            resources.ApplyResources(this.preferencesToolStripMenuItem1, "preferencesToolStripMenuItem1");
            this.preferencesToolStripMenuItem1.Click += new System.EventHandler(this.preferencesToolStripMenuItem1_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            resources.ApplyResources(this.exitToolStripMenuItem1, "exitToolStripMenuItem1");
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // gbxPerformance
            // 
            this.gbxPerformance.Controls.Add(this.label8);
            this.gbxPerformance.Controls.Add(this.label7);
            this.gbxPerformance.Controls.Add(this.txtGforce);
            this.gbxPerformance.Controls.Add(this.label6);
            this.gbxPerformance.Controls.Add(this.txtRating);
            this.gbxPerformance.Controls.Add(this.label5);
            this.gbxPerformance.Controls.Add(this.txtKIAS);
            this.gbxPerformance.Controls.Add(this.label3);
            this.gbxPerformance.Controls.Add(this.lblDegrees3);
            this.gbxPerformance.Controls.Add(this.lblDegrees2);
            this.gbxPerformance.Controls.Add(this.txtBank);
            this.gbxPerformance.Controls.Add(this.txtPitch);
            this.gbxPerformance.Controls.Add(this.lblBank);
            this.gbxPerformance.Controls.Add(this.lblPitch);
            this.gbxPerformance.Controls.Add(this.lblKts);
            this.gbxPerformance.Controls.Add(this.lblDegrees);
            this.gbxPerformance.Controls.Add(this.txtWindDir);
            this.gbxPerformance.Controls.Add(this.txtWindSpd);
            this.gbxPerformance.Controls.Add(this.label2);
            this.gbxPerformance.Controls.Add(this.label1);
            this.gbxPerformance.Controls.Add(this.txtFPM);
            resources.ApplyResources(this.gbxPerformance, "gbxPerformance");
            this.gbxPerformance.Name = "gbxPerformance";
            this.gbxPerformance.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // txtGforce
            // 
            this.txtGforce.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtGforce, "txtGforce");
            this.txtGforce.Name = "txtGforce";
            this.txtGforce.ReadOnly = true;
            this.txtGforce.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtRating
            // 
            this.txtRating.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtRating, "txtRating");
            this.txtRating.Name = "txtRating";
            this.txtRating.ReadOnly = true;
            this.txtRating.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtKIAS
            // 
            this.txtKIAS.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtKIAS, "txtKIAS");
            this.txtKIAS.Name = "txtKIAS";
            this.txtKIAS.ReadOnly = true;
            this.txtKIAS.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblDegrees3
            // 
            resources.ApplyResources(this.lblDegrees3, "lblDegrees3");
            this.lblDegrees3.Name = "lblDegrees3";
            // 
            // lblDegrees2
            // 
            resources.ApplyResources(this.lblDegrees2, "lblDegrees2");
            this.lblDegrees2.Name = "lblDegrees2";
            // 
            // txtBank
            // 
            this.txtBank.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtBank, "txtBank");
            this.txtBank.Name = "txtBank";
            this.txtBank.ReadOnly = true;
            this.txtBank.TabStop = false;
            // 
            // txtPitch
            // 
            this.txtPitch.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtPitch, "txtPitch");
            this.txtPitch.Name = "txtPitch";
            this.txtPitch.ReadOnly = true;
            this.txtPitch.TabStop = false;
            // 
            // lblBank
            // 
            resources.ApplyResources(this.lblBank, "lblBank");
            this.lblBank.Name = "lblBank";
            // 
            // lblPitch
            // 
            resources.ApplyResources(this.lblPitch, "lblPitch");
            this.lblPitch.Name = "lblPitch";
            // 
            // lblKts
            // 
            resources.ApplyResources(this.lblKts, "lblKts");
            this.lblKts.Name = "lblKts";
            // 
            // lblDegrees
            // 
            resources.ApplyResources(this.lblDegrees, "lblDegrees");
            this.lblDegrees.Name = "lblDegrees";
            // 
            // txtWindDir
            // 
            this.txtWindDir.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtWindDir, "txtWindDir");
            this.txtWindDir.Name = "txtWindDir";
            this.txtWindDir.ReadOnly = true;
            this.txtWindDir.TabStop = false;
            // 
            // txtWindSpd
            // 
            this.txtWindSpd.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtWindSpd, "txtWindSpd");
            this.txtWindSpd.Name = "txtWindSpd";
            this.txtWindSpd.ReadOnly = true;
            this.txtWindSpd.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtFPM
            // 
            this.txtFPM.BackColor = System.Drawing.SystemColors.Control;
            this.txtFPM.BorderColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.txtFPM, "txtFPM");
            this.txtFPM.Name = "txtFPM";
            this.txtFPM.ReadOnly = true;
            this.txtFPM.TabStop = false;
            // 
            // lblBaseUrlOverride
            // 
            resources.ApplyResources(this.lblBaseUrlOverride, "lblBaseUrlOverride");
            this.lblBaseUrlOverride.BackColor = System.Drawing.Color.Maroon;
            this.lblBaseUrlOverride.ForeColor = System.Drawing.Color.White;
            this.lblBaseUrlOverride.Name = "lblBaseUrlOverride";
            // 
            // gbxAirline
            // 
            resources.ApplyResources(this.gbxAirline, "gbxAirline");
            this.gbxAirline.Controls.Add(this.txtActive);
            this.gbxAirline.Controls.Add(this.btnLoadOrgs);
            this.gbxAirline.Controls.Add(this.cbxPilotOrg);
            this.gbxAirline.Name = "gbxAirline";
            this.gbxAirline.TabStop = false;
            // 
            // txtActive
            // 
            resources.ApplyResources(this.txtActive, "txtActive");
            this.txtActive.Name = "txtActive";
            // 
            // btnLoadOrgs
            // 
            resources.ApplyResources(this.btnLoadOrgs, "btnLoadOrgs");
            this.btnLoadOrgs.Name = "btnLoadOrgs";
            this.btnLoadOrgs.UseVisualStyleBackColor = true;
            this.btnLoadOrgs.Click += new System.EventHandler(this.btnLoadOrgs_Click);
            // 
            // cbxPilotOrg
            // 
            this.cbxPilotOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPilotOrg.FormattingEnabled = true;
            resources.ApplyResources(this.cbxPilotOrg, "cbxPilotOrg");
            this.cbxPilotOrg.Name = "cbxPilotOrg";
            this.cbxPilotOrg.SelectedIndexChanged += new System.EventHandler(this.cbxPilotOrg_SelectedIndexChanged);
            // 
            // delayedLandingLoop
            // 
            this.delayedLandingLoop.Interval = 30000;
            this.delayedLandingLoop.Tick += new System.EventHandler(this.delayedLandingLoop_Tick);
            // 
            // arrivalAnnoucementTimer
            // 
            this.arrivalAnnoucementTimer.Interval = 45000;
            this.arrivalAnnoucementTimer.Tick += new System.EventHandler(this.arrivalAnnoucementTimer_Tick);
            // 
            // pushbackDelayTimer
            // 
            this.pushbackDelayTimer.Interval = 100000;
            this.pushbackDelayTimer.Tick += new System.EventHandler(this.pushbackDelayTimer_Tick);
            // 
            // pcbAirlineLogo
            // 
            resources.ApplyResources(this.pcbAirlineLogo, "pcbAirlineLogo");
            this.pcbAirlineLogo.Name = "pcbAirlineLogo";
            this.pcbAirlineLogo.TabStop = false;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxAirline);
            this.Controls.Add(this.gbxPerformance);
            this.Controls.Add(this.lblBaseUrlOverride);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.msMain);
            this.Controls.Add(this.pcbAirlineLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.msMain;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_OnLoad);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.cxtTray.ResumeLayout(false);
            this.gbxPerformance.ResumeLayout(false);
            this.gbxPerformance.PerformLayout();
            this.gbxAirline.ResumeLayout(false);
            this.gbxAirline.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbAirlineLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
