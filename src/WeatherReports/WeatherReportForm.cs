/*
 * Builds a small fixed dialog where an airport code is typed; pressing Get or Enter fetches a JSON
 * object through WxgProxy.WeatherReportClient, and its metar and taf strings fill two read-only
 * boxes. Both boxes are cleared on every request, Get is disabled while the fetch runs, and a
 * status label reports the outcome, including a refused code.
 */
using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace VELBELIX.WeatherReports
{
    /// <summary>
    /// Shows the current METAR and TAF of an airport from the weather data service, at the address
    /// the web server's weather handler uses.
    /// </summary>
    public class WeatherReportForm : Form
    {
        private TextBox txtIcao = new TextBox();
        private Button btnGet = new Button();
        private TextBox txtMetar = new TextBox();
        private TextBox txtTaf = new TextBox();
        private Label lblStatus = new Label();

        public WeatherReportForm()
        {
            Text = "Weather Report";
            ClientSize = new Size(460, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;

            var lblIcao = new Label { Text = "Airport ICAO:", Location = new Point(10, 14), AutoSize = true };
            txtIcao.Location = new Point(100, 10);
            txtIcao.Width = 80;
            txtIcao.MaxLength = 4;
            // Upper casing applies to typed text; getReport still trims and upper-cases before
            // checking, so the check sees the same form whatever reaches the box.
            txtIcao.CharacterCasing = CharacterCasing.Upper;
            btnGet.Text = "Get";
            btnGet.Location = new Point(190, 9);
            btnGet.Click += btnGet_Click;
            // Enter in the dialog triggers the same click as Get.
            AcceptButton = btnGet;

            var lblMetar = new Label { Text = "METAR", Location = new Point(10, 45), AutoSize = true };
            txtMetar.Location = new Point(10, 63);
            txtMetar.Size = new Size(440, 60);
            txtMetar.Multiline = true;
            txtMetar.ReadOnly = true;

            var lblTaf = new Label { Text = "TAF", Location = new Point(10, 130), AutoSize = true };
            txtTaf.Location = new Point(10, 148);
            txtTaf.Size = new Size(440, 110);
            txtTaf.Multiline = true;
            txtTaf.ReadOnly = true;
            txtTaf.ScrollBars = ScrollBars.Vertical;

            lblStatus.Location = new Point(10, 268);
            lblStatus.Size = new Size(440, 20);

            Controls.AddRange(new Control[] { lblIcao, txtIcao, btnGet, lblMetar, txtMetar, lblTaf, txtTaf, lblStatus });
        }

        /// <summary>
        /// async void is the event-handler form; the await resumes on the UI thread, so getReport
        /// can set controls after the fetch.
        /// </summary>
        private async void btnGet_Click(object sender, EventArgs e)
        {
            await getReport();
        }

        /// <summary>
        /// Refuses a code that is not four letters or digits without asking the service; a 404 means
        /// the service has no report for that airport.
        /// </summary>
        private async Task getReport()
        {
            string icao = txtIcao.Text.Trim().ToUpper();
            txtMetar.Text = "";
            txtTaf.Text = "";
            // Example: "egll" becomes "EGLL" and passes, while "EGL" or "EG-L" fails; nothing is
            // sent and the boxes stay empty.
            if (!Regex.IsMatch(icao, "^[A-Z0-9]{4}$"))
            {
                lblStatus.Text = "Please enter a four character ICAO code.";
                return;
            }

            btnGet.Enabled = false;
            lblStatus.Text = "Fetching the weather report for " + icao + "...";
            try
            {
                var wx = await WxgProxy.WeatherReportClient.GetResponse<JObject>("https://wxg.fshub.io/m/" + icao + "/wxl");
                // A missing key and a JSON null both cast to null. Only when both are absent is
                // there no report; otherwise the missing one gets its own placeholder text.
                if ((string)wx["metar"] == null && (string)wx["taf"] == null)
                {
                    lblStatus.Text = "No weather report was found for " + icao + ".";
                }
                else
                {
                    txtMetar.Text = (string)wx["metar"] ?? "No METAR available.";
                    txtTaf.Text = (string)wx["taf"] ?? "No TAF available.";
                    lblStatus.Text = "Weather report for " + icao + ".";
                }
            }
            catch (WebException ex)
            {
                // Only WebException is caught here. A 404 is reported like an empty answer, and
                // any other status or network failure shows the exception message.
                var response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    lblStatus.Text = "No weather report was found for " + icao + ".";
                }
                else
                {
                    lblStatus.Text = "Could not retrieve the weather report: " + ex.Message;
                }
            }
            // Re-enabled after a completed fetch and after a caught WebException.
            btnGet.Enabled = true;
        }
    }
}
