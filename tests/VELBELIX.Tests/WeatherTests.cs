using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELBELIX.WeatherReports;
using Xunit;

namespace VELBELIX.Tests
{
    public class WeatherTests
    {
        /// <summary>
        /// Types the code, runs the form's Get and pumps the window's messages until it ends.
        /// </summary>
        private static WeatherReportForm get(string icao)
        {
            StandIns.Server();
            var form = new WeatherReportForm();
            form.Show();
            StandIns.Field<TextBox>(form, "txtIcao").Text = icao;
            var task = (Task)StandIns.Call(form, "getReport");
            // getReport is started on the UI thread, so its awaited continuations are posted to
            // the form's message loop and run only while DoEvents pumps; blocking on the task
            // without pumping would hang.
            while (!task.IsCompleted) { Application.DoEvents(); Thread.Sleep(10); }
            // GetResult rethrows any exception the task ended with, so a failure inside getReport
            // fails the test.
            task.GetAwaiter().GetResult();
            return form;
        }

        [Fact]
        public void GetShowsTheAirportsMetarAndTaf()
        {
            using (var form = get("egll"))
            {
                Assert.Equal("EGLL 131950Z AUTO 24012KT 9999 FEW035 09/05 Q1014", StandIns.Field<TextBox>(form, "txtMetar").Text);
                Assert.Equal("TAF EGLL 131658Z 1318/1424 23012KT 9999 SCT035 BECMG 1402/1405 25018G28KT", StandIns.Field<TextBox>(form, "txtTaf").Text);
            }
        }

        [Theory]
        [InlineData("ZZZZ", "No weather report was found for ZZZZ.")]
        [InlineData("", "Please enter a four character ICAO code.")]
        [InlineData("EG-L", "Please enter a four character ICAO code.")]
        public void AnUnknownOrMalformedCodeShowsNoReport(string icao, string status)
        {
            using (var form = get(icao))
            {
                Assert.Equal(status, StandIns.Field<Label>(form, "lblStatus").Text);
                Assert.Equal("", StandIns.Field<TextBox>(form, "txtMetar").Text);
            }
        }
    }
}
