/*
 * Fills a read-only list window from the landings CSV: the first row read back becomes the column
 * headers, and the remaining rows are added in reverse order so the last appended landing is at
 * the top. When the file does not exist, one placeholder column and row are shown and nothing is
 * logged.
 */
using System.IO;
using System.Windows.Forms;

namespace VELBELIX.LandingCsvRecorder
{
    /// <summary>
    /// Lists the landings logged to the landing stats CSV, newest first.
    /// </summary>
    public class LandingsLogForm : Form
    {
        private DebugLogger logger;
        private ListView list = new ListView();

        public LandingsLogForm(DebugLogger logger)
        {
            this.logger = logger;
            this.Text = "Landing Logs";
            this.Width = 900;
            this.Height = 450;
            this.StartPosition = FormStartPosition.CenterScreen;

            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.GridLines = true;
            this.Controls.Add(list);

            if (!File.Exists(CsvWriter.FilePath))
            {
                list.Columns.Add("Landings", 860);
                list.Items.Add("No landings are logged yet.");
                return;
            }

            var rows = CsvWriter.readRows();
            foreach (string column in rows[0])
            {
                list.Columns.Add(column);
            }
            // Counting down to 1 skips row 0, the header; with a header and two landings, row 2 is
            // added, then row 1.
            for (int i = rows.Count - 1; i > 0; i--)
            {
                list.Items.Add(new ListViewItem(rows[i]));
            }
            list.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            foreach (ColumnHeader column in list.Columns)
            {
                // Sizing by content alone can leave a column narrower than its header, so each
                // column is widened to at least the header's text width plus 16 pixels.
                column.Width = System.Math.Max(column.Width, TextRenderer.MeasureText(column.Text, list.Font).Width + 16);
            }
            this.logger.Line(DebugLogger.TYPE_APP, "Landing logs window lists " + (rows.Count - 1) + " landings from [" + CsvWriter.FilePath + "].");
        }
    }
}
