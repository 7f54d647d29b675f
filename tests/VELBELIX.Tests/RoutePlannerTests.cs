using System;
using System.IO;
using System.Windows.Forms;
using VELBELIX.Properties;
using VELBELIX.RoutePlanner;
using VELBELIX.SimulatorVersonDetect;
using Xunit;

namespace VELBELIX.Tests
{
    public class RoutePlannerTests
    {
        /// <summary>
        /// One logger writes to a single temp folder shared by every test in the class.
        /// </summary>
        private static readonly DebugLogger logger = new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-route-tests"));

        /// <summary>
        /// Links the pilot with the given e-mail on the server stand-in (as Preferences does) and keeps the token.
        /// </summary>
        private static void pilot(string email, string airlineToken = "")
        {
            StandIns.Server();
            // A null email stands for a pilot who never linked: only the token is cleared, and
            // live_enabled is left as it was.
            if (email != null)
                StandIns.LinkPilot(email);
            else
                Settings.Default.live_token = "";
            Settings.Default.airline_token = airlineToken;
        }

        private static RouteForm open()
        {
            var form = new RouteForm(logger, new SimulatorProcess());
            form.Show();
            return form;
        }

        [Fact]
        public void SetsAPlanAndShowsItBackUntilReset()
        {
            pilot("ada@example.com");
            using (var form = open())
            {
                StandIns.Field<TextBox>(form, "txtCallSign").Text = "VLX9";
                StandIns.Field<TextBox>(form, "txtCruiseLevel").Text = "340";
                StandIns.Field<TextBox>(form, "txtRouting").Text = "EGLL BPK DVR ABB LFPG";
                StandIns.Field<TextBox>(form, "txtDepTime").Text = "0800";
                // The plan is set in one window, which is then closed, so the second window must
                // get the plan back rather than from its own text boxes.
                StandIns.Call(form, "btnSetPlan_Click", form, EventArgs.Empty);
            }
            using (var form = open())
            {
                Assert.Equal("Call sign: VLX9", StandIns.Field<Label>(form, "lblCallSign").Text);
                Assert.Equal("Departure: EGLL 0800", StandIns.Field<Label>(form, "lblDeparture").Text);
                Assert.StartsWith("Arrival: LFPG", StandIns.Field<Label>(form, "lblArrival").Text);
                var legs = StandIns.Field<DataGridView>(form, "dgvLegs");
                // The five routing entries give five legs, with DVR third at index 2.
                Assert.Equal(5, legs.Rows.Count);
                Assert.Equal("DVR", legs.Rows[2].Cells[0].Value);

                StandIns.Call(form, "btnReset_Click", form, EventArgs.Empty);
                Assert.Equal(0, legs.Rows.Count);
                Assert.Equal("Call sign: ", StandIns.Field<Label>(form, "lblCallSign").Text);
            }
            // After reset, a fresh sync with the server returns no PlanId, so reset clears the
            // plan on the server as well as in the window.
            Assert.Null(new WebServices(logger, new SimulatorProcess()).syncRouteWithEldaVik().PlanId);
        }

        [Theory]
        [InlineData("ada@example.com", "SimBrief flight plan imported.")]
        [InlineData(null, "you must set your SimBrief alias")]
        [InlineData("cy@example.com", "username does not appear to be valid")]
        [InlineData("bo@example.com", "you have not created any flight plans")]
        public void SimBriefImportFillsTheBuilderOrShowsWhySheCannot(string email, string status)
        {
            pilot(email);
            using (var form = open())
            {
                StandIns.Call(form, "btnSimBrief_Click", form, EventArgs.Empty);
                Assert.Contains(status, StandIns.Field<Label>(form, "lblStatus").Text);
                Assert.Equal(email == "ada@example.com" ? "EGLL BPK DVR ABB LFPG" : "", StandIns.Field<TextBox>(form, "txtRouting").Text);
            }
        }

        [Fact]
        public void SimBriefImportWithTheServiceUnreachableSaysSo()
        {
            pilot("ada@example.com");
            // With the API pointed at a closed port the SimBrief call cannot connect, and the
            // status must tell the pilot to check the connection.
            StandIns.WithServiceUnreachable(() =>
            {
                using (var form = open())
                {
                    StandIns.Call(form, "btnSimBrief_Click", form, EventArgs.Empty);
                    Assert.Contains("check your internet connection", StandIns.Field<Label>(form, "lblStatus").Text);
                }
            });
        }

        [Fact]
        public void CompanyRoutesOfTheActiveAirlineFillTheBuilder()
        {
            // The airline token selects a company whose two routes fill the combo box when the
            // window opens.
            pilot("ada@example.com", "vlx-7f3a91c2");
            using (var form = open())
            {
                var routes = StandIns.Field<ComboBox>(form, "cbxCompanyRoutes");
                Assert.Equal(2, routes.Items.Count);
                // Selecting a route fills the call sign and routing through the combo box's
                // selection change, with no button press.
                routes.SelectedIndex = 1;
                Assert.Equal("VLX202", StandIns.Field<TextBox>(form, "txtCallSign").Text);
                Assert.Equal("EHAM SPY DVR BPK EGLL", StandIns.Field<TextBox>(form, "txtRouting").Text);
            }
            // Linking again without an airline token gives no company routes, so the combo box is
            // disabled.
            pilot("ada@example.com");
            using (var form = open())
                Assert.False(StandIns.Field<ComboBox>(form, "cbxCompanyRoutes").Enabled);
        }
    }
}
