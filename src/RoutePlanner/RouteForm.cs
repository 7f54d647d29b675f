/*
 * A Windows Forms dialog that shows the pilot's current flight plan from the web service and lets
 * them build, import and submit a new one. On load it fetches the plan and, when an airline token
 * is set, the company routes for the drop-down. The builder fields are filled either by a SimBrief
 * import, which also keeps the candidate's sbrid in a field, or by choosing a company route, which
 * clears that sbrid. "Set flight plan" packs the fields and the kept sbrid into a
 * RouteBuilderEntity, posts its short-keyed JSON and redisplays the plan the service returns.
 * Reset asks the service to drop the plan and then reloads it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Timers;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELBELIX.Properties;
using VELBELIX.SimulatorVersonDetect;

namespace VELBELIX.RoutePlanner
{
    /// <summary>
    /// Entry of the company-route drop-down. The selection handler casts the selected item to this
    /// type, so the list must hold only RouteMenu objects. DisplayMember and ValueMember refer to
    /// Text and Value by name, and Value is the id passed to getCompanyRoute.
    /// </summary>
    internal class RouteMenu
    {
        public string Text { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// Carries the builder's text values unchanged and renders them as JSON in two key schemes that
    /// hold the same seven values.
    /// </summary>
    public class RouteBuilderEntity
    {
        public string CallSign;
        public string CruiseLevel;
        public string Routing;
        public string Overrides;
        public string DepTime;
        public string ArrTime;
        public string Sbrid;

        /// <summary>
        /// PascalCase key form; here Overrides goes out under "WaypointOverrides" and CallSign
        /// under "FlightNo".
        /// </summary>
        public JObject ToJson()
        {
            return new JObject(
                new JProperty("FlightNo", CallSign),
                new JProperty("CruiseLevel", CruiseLevel),
                new JProperty("Routing", Routing),
                new JProperty("WaypointOverrides", Overrides),
                new JProperty("Sbrid", Sbrid),
                new JProperty("DepTime", DepTime),
                new JProperty("ArrTime", ArrTime)
            );
        }

        /// <summary>
        /// Short-key form that btnSetPlan_Click posts. A null field, such as Sbrid after a
        /// company-route import, becomes a JSON null value rather than being left out.
        /// </summary>
        public JObject ToFsHubJsonRequest()
        {
            return new JObject(
                new JProperty("fno", CallSign),
                new JProperty("crz", CruiseLevel),
                new JProperty("routing", Routing),
                new JProperty("overrides", Overrides),
                new JProperty("sbrid", Sbrid),
                new JProperty("dep_time", DepTime),
                new JProperty("arr_time", ArrTime)
            );
        }
    }
}

namespace VELBELIX.RoutePlanner
{
    /// <summary>
    /// The route planner: shows the pilot's flight plan on the EldaVik service, and builds, imports (SimBrief or a
    /// company route of the active airline) and resets it.
    /// </summary>
    public class RouteForm : Form
    {
        private DebugLogger logger;
        private WebServices webServices;
        /// <summary>
        /// SimBrief id of the last imported plan. It is set by a SimBrief import, reset to null by
        /// a company-route import, and sent with the next "Set flight plan".
        /// </summary>
        private string sbrid;

        private Label lblCallSign, lblCruise, lblDeparture, lblArrival, lblDistance, lblStatus;
        private TextBox txtRoute;
        private DataGridView dgvLegs;
        private TextBox txtCallSign, txtCruiseLevel, txtDepTime, txtArrTime, txtRouting, txtOverrides;
        private ComboBox cbxCompanyRoutes;

        public RouteForm(DebugLogger logger, SimulatorProcess simulator)
        {
            this.logger = logger;
            // The form creates its own WebServices from the same logger and simulator, and all
            // service calls in the form go through it.
            this.webServices = new WebServices(logger, simulator);

            Text = "Route Planner";
            ClientSize = new Size(760, 720);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;

            // Current flight plan
            GroupBox gbxCurrent = new GroupBox() { Text = "Current flight plan", Location = new Point(10, 10), Size = new Size(740, 330) };
            lblCallSign = new Label() { Location = new Point(10, 22), AutoSize = true };
            lblCruise = new Label() { Location = new Point(250, 22), AutoSize = true };
            lblDistance = new Label() { Location = new Point(490, 22), AutoSize = true };
            lblDeparture = new Label() { Location = new Point(10, 44), AutoSize = true };
            lblArrival = new Label() { Location = new Point(250, 44), AutoSize = true };
            txtRoute = new TextBox() { Location = new Point(10, 68), Size = new Size(720, 40), Multiline = true, ReadOnly = true };
            dgvLegs = new DataGridView() { Location = new Point(10, 114), Size = new Size(720, 175), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            // Column order must match the argument order of Rows.Add in showPlan, because rows are
            // added positionally.
            foreach (string column in new[] { "Ident", "Freq", "Dist", "Rdist", "GPS", "Coords", "Remarks" })
                dgvLegs.Columns.Add(column, column);
            Button btnReset = new Button() { Text = "Reset flight plan", Location = new Point(600, 295), Size = new Size(130, 26) };
            btnReset.Click += btnReset_Click;
            gbxCurrent.Controls.AddRange(new Control[] { lblCallSign, lblCruise, lblDistance, lblDeparture, lblArrival, txtRoute, dgvLegs, btnReset });

            // Builder
            GroupBox gbxBuilder = new GroupBox() { Text = "Flight plan builder", Location = new Point(10, 350), Size = new Size(740, 280) };
            txtCallSign = field(gbxBuilder, "Call sign", 10, 22, 120);
            txtCruiseLevel = field(gbxBuilder, "Cruise level", 190, 22, 80);
            txtDepTime = field(gbxBuilder, "Departure time", 330, 22, 80);
            txtArrTime = field(gbxBuilder, "Arrival time", 490, 22, 80);
            txtRouting = field(gbxBuilder, "Routing (e.g. EGLL DVR UL9 KONAN LFPG)", 10, 70, 720);
            txtRouting.Multiline = true;
            txtRouting.Height = 60;
            txtOverrides = field(gbxBuilder, "Waypoint overrides", 10, 154, 720);
            gbxBuilder.Controls.Add(new Label() { Text = "Company routes", Location = new Point(10, 206), AutoSize = true });
            cbxCompanyRoutes = new ComboBox() { Location = new Point(10, 226), Size = new Size(300, 24), DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Text", ValueMember = "Value" };
            cbxCompanyRoutes.SelectedIndexChanged += cbxCompanyRoutes_SelectedIndexChanged;
            Button btnSimBrief = new Button() { Text = "Import from SimBrief", Location = new Point(400, 224), Size = new Size(160, 26) };
            btnSimBrief.Click += btnSimBrief_Click;
            Button btnSetPlan = new Button() { Text = "Set flight plan", Location = new Point(570, 224), Size = new Size(160, 26) };
            btnSetPlan.Click += btnSetPlan_Click;
            gbxBuilder.Controls.AddRange(new Control[] { cbxCompanyRoutes, btnSimBrief, btnSetPlan });

            lblStatus = new Label() { Location = new Point(10, 636), Size = new Size(740, 50) };
            Controls.AddRange(new Control[] { gbxCurrent, gbxBuilder, lblStatus });
            // Horizontal position of the next help link. The links are laid out left to right, 170
            // pixels apart on the bottom row.
            int x = 10;
            foreach (string[] link in new[] { new[] { "What is this?", Common.LINK_PLANNER_WHAT_IS_THIS }, new[] { "How do I use this?", Common.LINK_PLANNER_HOW_DO_I_USE_THIS },
                new[] { "Why track times?", Common.LINK_PLANNER_WHY_TRACK_TIMES }, new[] { "Open the online route planner", Common.ROUTE_PLANNER_URL } })
            {
                LinkLabel lnk = new LinkLabel() { Text = link[0], Tag = link[1], Location = new Point(x, 692), AutoSize = true };
                // The link's Tag holds the target string from the pair, and clicking passes it to
                // Process.Start.
                lnk.LinkClicked += (s, e) => Process.Start((string)((LinkLabel)s).Tag);
                Controls.Add(lnk);
                x += 170;
            }

            // Service calls are deferred to Load, so the plan and routes are fetched when the form
            // is shown, not when it is constructed.
            Load += RouteForm_Load;
        }

        /// <summary>
        /// A caption with a text box under it, added to the group.
        /// </summary>
        private TextBox field(GroupBox group, string caption, int x, int y, int width)
        {
            group.Controls.Add(new Label() { Text = caption, Location = new Point(x, y), AutoSize = true });
            TextBox box = new TextBox() { Location = new Point(x, y + 20), Width = width };
            group.Controls.Add(box);
            return box;
        }

        private void RouteForm_Load(object sender, EventArgs e)
        {
            // The current plan is shown first and does not depend on the airline token.
            showPlan(webServices.syncRouteWithEldaVik());

            // An empty airline token disables the drop-down and skips fetching company routes
            // entirely.
            cbxCompanyRoutes.Enabled = Settings.Default.airline_token != "";
            if (!cbxCompanyRoutes.Enabled)
                return;
            // Any failure here is only logged. The drop-down then stays enabled but empty, and the
            // plan above is still shown.
            try
            {
                AirlineRoutes airlineRoutes = webServices.syncAirlineRoutesFor(Settings.Default.airline_token);
                // Adding items leaves nothing selected, so SelectedIndexChanged does not fire
                // until the user picks a route.
                cbxCompanyRoutes.Items.AddRange(airlineRoutes.routes.ToArray());
            }
            catch (Exception ex)
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not load the company routes of the active airline: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows a plan from the service; an unset plan shows empty.
        /// </summary>
        private void showPlan(FlightPlanEntity plan)
        {
            // Each label gets a fixed caption plus the raw value. For example, Distance 212 and
            // TrackDistance 230 show as "Distance: 212 (track 230)".
            lblCallSign.Text = "Call sign: " + plan.CallSign;
            lblCruise.Text = "Cruise: " + plan.CruiseLevel;
            lblDeparture.Text = "Departure: " + plan.DepIcao + " " + plan.DepTime;
            lblArrival.Text = "Arrival: " + plan.ArrIcao + " " + plan.ArrTime;
            lblDistance.Text = "Distance: " + plan.Distance + " (track " + plan.TrackDistance + ")";
            txtRoute.Text = plan.RouteDescription;
            // Rows are cleared first so that calling this again after a set or reset replaces the
            // legs instead of appending to them.
            dgvLegs.Rows.Clear();
            foreach (Leg leg in plan.RouteLog)
                dgvLegs.Rows.Add(leg.Ident, leg.Freq, leg.Dist, leg.Rdist, leg.Gps, leg.Coords, leg.Remarks);
        }

        /// <summary>
        /// Copies five imported values into the builder. The Waypoint overrides box is not touched
        /// and keeps whatever text it had.
        /// </summary>
        private void fillBuilder(string callSign, string cruiseLevel, string routing, string depTime, string arrTime)
        {
            txtCallSign.Text = callSign;
            txtCruiseLevel.Text = cruiseLevel;
            txtRouting.Text = routing;
            txtDepTime.Text = depTime;
            txtArrTime.Text = arrTime;
        }

        /// <summary>
        /// Submits the builder exactly as typed and shows the plan the service returns, so the
        /// upper panel reflects what the service accepted.
        /// </summary>
        private void btnSetPlan_Click(object sender, EventArgs e)
        {
            RouteBuilderEntity builder = new RouteBuilderEntity()
            {
                CallSign = txtCallSign.Text,
                CruiseLevel = txtCruiseLevel.Text,
                Routing = txtRouting.Text,
                Overrides = txtOverrides.Text,
                DepTime = txtDepTime.Text,
                ArrTime = txtArrTime.Text,
                Sbrid = sbrid
            };
            // Only a WebException is handled here. It is logged, and the status line asks the user
            // to check the plan.
            try
            {
                showPlan(webServices.postFlightPlanBuilder(builder.ToFsHubJsonRequest()));
                lblStatus.Text = "Flight plan set.";
            }
            catch (WebException ex)
            {
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not set the flight plan: " + ex.Message);
                lblStatus.Text = "The flight plan could not be set, please check it and try again.";
            }
        }

        /// <summary>
        /// Fills the builder from the user's SimBrief plan through the service. The plan is not
        /// submitted until "Set flight plan" is pressed.
        /// </summary>
        private void btnSimBrief_Click(object sender, EventArgs e)
        {
            try
            {
                FlightPlanCandidateEntity candidate = webServices.importSimBriefDirect();
                fillBuilder(candidate.CallSign, candidate.CruiseLevel, candidate.RouteDescription, candidate.DepTime, candidate.ArrTime);
                // The sbrid is stored only after a successful import, so a failed import keeps the
                // previous value.
                sbrid = candidate.Sbrid;
                lblStatus.Text = "SimBrief flight plan imported.";
            }
            catch (RoutePlannerServiceException ex)
            {
                // Service errors arrive as RoutePlannerServiceException. Carriage returns in the
                // message are turned into line feeds so that the status label breaks lines.
                lblStatus.Text = ex.Message.Replace("\r", "\n");
            }
        }

        private void cbxCompanyRoutes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is the RouteMenu the user picked. Its Value selects the route and its
            // Text is echoed in the status line.
            RouteMenu route = (RouteMenu)cbxCompanyRoutes.SelectedItem;
            try
            {
                AirlineRouteImport imp = webServices.getCompanyRoute(route.Value);
                fillBuilder(imp.CallSign, imp.CruiseLevel, imp.RouteDescription, imp.DepTime, imp.ArrTime);
                // Clears the SimBrief id so that a later submit does not send a company route with
                // the sbrid of an earlier SimBrief import.
                sbrid = null;
                lblStatus.Text = "Company route " + route.Text + " imported.";
            }
            catch (WebException ex)
            {
                // On failure only the log records it. The builder fields and the status line keep
                // their previous contents.
                this.logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not load company route " + route.Value + ": " + ex.Message);
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // A true result from getResetFlight selects the "could not be reset" text and false
            // selects "Flight plan reset".
            lblStatus.Text = webServices.getResetFlight() ? "The flight plan could not be reset." : "Flight plan reset.";
            // The plan is reloaded whatever the reset result, so the panel always shows what the
            // service currently holds.
            showPlan(webServices.syncRouteWithEldaVik());
        }
    }
}
