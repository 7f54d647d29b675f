using System.IO;
using System.Windows.Forms;
using VELBELIX.LandingCsvRecorder;
using Xunit;

namespace VELBELIX.Tests
{
    public class LandingLogTests
    {
        private static DebugLogger Logger()
        {
            return new DebugLogger(Path.Combine(Path.GetTempPath(), "velbelix-tests-log"));
        }

        [Fact]
        public void ValuesWithCommasAndQuotesReadBackWhole()
        {
            File.Delete(CsvWriter.FilePath);
            using (var form = new LandingsLogForm(Logger()))
            {
                Assert.StartsWith("No landings", StandIns.Field<ListView>(form, "list").Items[0].Text);
            }

            new CsvWriter().writeLandingToFile("Smith, \"Ace\" Jet", "G-ABCD", "-120", "1,10", "Remarkable", "140", "2.5", "0", "Sim Jet");
            using (var form = new LandingsLogForm(Logger()))
            {
                var list = StandIns.Field<ListView>(form, "list");
                Assert.Equal(10, list.Columns.Count);
                Assert.Single(list.Items);
                Assert.Equal("Smith, \"Ace\" Jet", list.Items[0].SubItems[1].Text);
                Assert.Equal("1,10", list.Items[0].SubItems[4].Text);
                Assert.Equal("Sim Jet", list.Items[0].SubItems[9].Text);
            }
        }
    }
}
