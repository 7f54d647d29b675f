using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELBELIX.Charts
{
    /// <summary>
    /// Lists the pilot's charts from the EldaVik API and downloads the ones not yet in
    /// Common.CHARTS_CACHE_PATH as "&lt;ICAO&gt;-&lt;id&gt;-&lt;name&gt;.&lt;ext&gt;", the form the web server's chart
    /// handlers split on '-'.
    /// </summary>
    public class ChartSyncerForm : Form
    {
        private DebugLogger logger;
        private Button btnSync = new Button();
        private ListView lvCharts = new ListView();
        private ProgressBar pbSync = new ProgressBar();
        private Label lblStatus = new Label();
        private LinkLabel lnkLearnMore = new LinkLabel();

        public ChartSyncerForm(DebugLogger logger)
        {
            this.logger = logger;

            Text = "Chart Syncer";
            ClientSize = new Size(460, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;

            lvCharts.View = View.Details;
            lvCharts.FullRowSelect = true;
            lvCharts.Location = new Point(10, 10);
            lvCharts.Size = new Size(440, 220);
            lvCharts.Columns.Add("ICAO", 60);
            lvCharts.Columns.Add("Name", 250);
            lvCharts.Columns.Add("State", 110);

            pbSync.Location = new Point(10, 240);
            pbSync.Size = new Size(440, 18);

            lblStatus.Location = new Point(10, 265);
            lblStatus.Size = new Size(440, 20);
            lblStatus.Text = "Press Sync to download your charts.";

            btnSync.Text = "Sync";
            btnSync.Location = new Point(375, 295);
            btnSync.Click += btnSync_Click;

            lnkLearnMore.Text = "Learn more about charts";
            lnkLearnMore.Location = new Point(10, 299);
            lnkLearnMore.AutoSize = true;
            lnkLearnMore.LinkClicked += (s, e) => Process.Start(Common.CHARTS_LEARN_MORE_URI);

            Controls.AddRange(new Control[] { lvCharts, pbSync, lblStatus, btnSync, lnkLearnMore });
        }

        private async void btnSync_Click(object sender, EventArgs e)
        {
            await syncCharts();
        }

        /// <summary>
        /// Fetches the list, then downloads each missing chart on a worker thread, updating its row
        /// and the progress bar; charts already on disk are skipped.
        /// </summary>
        private async Task syncCharts()
        {
            btnSync.Enabled = false;
            lvCharts.Items.Clear();
            pbSync.Value = 0;
            lblStatus.Text = "Fetching your chart list...";
            try
            {
                ChartConnectorClient.createChartsFolderIfNotExists(logger);
                JArray charts = await ChartConnectorClient.GetResponse<JArray>();

                foreach (JObject chart in charts)
                {
                    string path = Path.Combine(Common.CHARTS_CACHE_PATH, fileName(chart));
                    var item = new ListViewItem(new[] { (string)chart["icao"], (string)chart["name"], File.Exists(path) ? "On disk" : "Missing" });
                    item.Tag = path;
                    lvCharts.Items.Add(item);
                }

                int fetched = 0, skipped = 0, failed = 0;
                pbSync.Maximum = Math.Max(charts.Count, 1);
                for (int i = 0; i < charts.Count; i++)
                {
                    ListViewItem item = lvCharts.Items[i];
                    string path = (string)item.Tag;
                    if (File.Exists(path))
                    {
                        skipped++;
                    }
                    else
                    {
                        item.SubItems[2].Text = "Downloading...";
                        var uri = new Uri((string)charts[i]["file"]);
                        try
                        {
                            if (await Task.Run(() => ChartConnectorClient.DownloadFile(uri, path)))
                            {
                                item.SubItems[2].Text = "Downloaded";
                                fetched++;
                            }
                            else
                            {
                                // A chart cut short while writing is not kept, so the next sync fetches it again.
                                File.Delete(path);
                                item.SubItems[2].Text = "Failed";
                                failed++;
                            }
                        }
                        catch (AggregateException ex)
                        {
                            logger.Line(DebugLogger.TYPE_EXCEPTION, "Chart download failed for " + uri + ": " + ex.InnerException.Message);
                            item.SubItems[2].Text = "Failed";
                            failed++;
                        }
                    }
                    pbSync.Value = i + 1;
                }

                logger.Line(DebugLogger.TYPE_APP, "Chart sync done: " + fetched + " fetched, " + skipped + " skipped, " + failed + " failed");
                lblStatus.Text = "Fetched " + fetched + ", skipped " + skipped + ", failed " + failed + ".";
            }
            catch (WebException ex)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "Could not retrieve the chart list: " + ex.Message);
                lblStatus.Text = "Could not retrieve your chart list: " + ex.Message;
            }
            catch (JsonException ex)
            {
                logger.Line(DebugLogger.TYPE_EXCEPTION, "The chart service refused the list: " + ex.Message);
                lblStatus.Text = "The chart service did not return a chart list, check your pilot token.";
            }
            btnSync.Enabled = true;
        }

        /// <summary>
        /// "&lt;ICAO&gt;-&lt;id&gt;-&lt;name&gt;.&lt;ext&gt;" with the extension of the file address; '-' and characters a
        /// file name cannot hold become '_' in the name so the handlers' split stays at three parts.
        /// </summary>
        private static string fileName(JObject chart)
        {
            string name = (string)chart["name"];
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            name = name.Replace('-', '_').Replace('\\', '_');
            string ext = Path.GetExtension(new Uri((string)chart["file"]).AbsolutePath);
            return (string)chart["icao"] + "-" + (string)chart["id"] + "-" + name + ext;
        }
    }
}
