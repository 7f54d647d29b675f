using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELBELIX.Charts;
using Xunit;

namespace VELBELIX.Tests
{
    public class ChartSyncTests
    {
        /// <summary>
        /// Runs the form's sync and pumps the window's messages until it ends; returns the status line.
        /// </summary>
        private static string sync(ChartSyncerForm form)
        {
            var task = (Task)StandIns.Call(form, "syncCharts");
            // syncCharts is private and returns a Task, so it is invoked by reflection and cast.
            // The sync's awaits may resume on this thread, so blocking without pumping messages
            // could hang.
            while (!task.IsCompleted) { Application.DoEvents(); Thread.Sleep(10); }
            // Rethrows any exception the sync ended with, so a faulted sync fails the test instead
            // of passing unseen.
            task.GetAwaiter().GetResult();
            return StandIns.Field<Label>(form, "lblStatus").Text;
        }

        [Fact]
        public void SyncDownloadsTheMissingChartsUnderTheHandlersNamesAndSkipsThoseOnDisk()
        {
            StandIns.LinkPilot();
            // An empty cache makes all three charts count as fetched on the first sync.
            if (Directory.Exists(Common.CHARTS_CACHE_PATH)) Directory.Delete(Common.CHARTS_CACHE_PATH, true);

            using (var form = new ChartSyncerForm(new DebugLogger(Path.GetTempPath())))
            {
                form.Show();
                Assert.Equal("Fetched 3, skipped 0, failed 0.", sync(form));
                var files = Directory.GetFiles(Common.CHARTS_CACHE_PATH).Select(Path.GetFileName).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { "EGLL-1-ILS 27L.pdf", "EHAM-3-RNP 18R.pdf", "LFPG-2-ILS 26L.pdf" }, files);
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(Common.CHARTS_CACHE_PATH, files[0])));

                // Removing one file makes only that chart fetched again; the two still on disk
                // count as skipped.
                File.Delete(Path.Combine(Common.CHARTS_CACHE_PATH, files[1]));
                Assert.Equal("Fetched 1, skipped 2, failed 0.", sync(form));
                // Rows are sorted by their first column so the order is fixed; sub-item 2 holds
                // each chart's state.
                Assert.Equal(new[] { "On disk", "Downloaded", "On disk" }, StandIns.Field<ListView>(form, "lvCharts").Items.Cast<ListViewItem>().OrderBy(i => i.Text).Select(i => i.SubItems[2].Text));
            }
        }

        [Fact]
        public void AChartThatCannotBeWrittenIsNotDownloaded()
        {
            // /dev/full: every write fails as on a full disk.
            Assert.False(ChartConnectorClient.DownloadFile(new Uri(StandIns.Server() + "files/charts/EGLL-1.pdf"), "/dev/full"));
        }

        [Fact]
        public void AnUnreachableServiceIsShownAndSyncStaysUsable()
        {
            StandIns.WithServiceUnreachable(() =>
            {
                using (var form = new ChartSyncerForm(new DebugLogger(Path.GetTempPath())))
                {
                    form.Show();
                    Assert.StartsWith("Could not retrieve your chart list", sync(form));
                    // After a failed sync the button must be enabled again so the user can retry.
                    Assert.True(StandIns.Field<Button>(form, "btnSync").Enabled);
                }
            });
        }
    }
}
