using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using VELBELIX.SimulatorVersonDetect;
using Xunit;

namespace VELBELIX.Tests
{
    public class IssueReportTests
    {
        private static JArray reports(string server)
        {
            return new JArray(JArray.Parse(new WebClient().DownloadString(server + "_stand-in/requests")).Where(r => (string)r["path"] == "/api/v3/issue/report"));
        }

        [Fact]
        public void SendsTheReportWithTheLogAndSimulator()
        {
            string server = StandIns.Server();
            var logger = new DebugLogger(Path.Combine(Path.GetTempPath(), "issue-" + Guid.NewGuid().ToString("N")));
            logger.Line("A", "log line to report");
            var simulator = new SimulatorProcess { FlightSim = "MSFS", ConnectionMethod = "FSUIPC" };
            using (var form = new IssueReport(logger, simulator))
            {
                StandIns.Field<TextBox>(form, "txtEmail").Text = "ada@example.com";
                // Without a description the form refuses to send, and the server sees no report.
                Assert.NotNull(StandIns.Call(form, "send"));
                Assert.Empty(reports(server));

                StandIns.Field<TextBox>(form, "txtDescription").Text = "The landing was not scored.";
                Assert.Null(StandIns.Call(form, "send"));
                var body = reports(server).Single()["body"];
                Assert.Equal("ada@example.com", (string)body["email"]);
                Assert.Equal("The landing was not scored.", (string)body["desc"]);
                // The log field carries the logger's lines together with the simulator's name and
                // connection method.
                Assert.Contains("log line to report", (string)body["log"]);
                Assert.Contains("MSFS", (string)body["log"]);
                Assert.Contains("FSUIPC", (string)body["log"]);
            }
        }
    }
}
