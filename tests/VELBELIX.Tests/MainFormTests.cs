/*
 * Checks that the main window, started with no simulator offsets file, has the expected title and,
 * after one main-loop tick, shows a red, clickable Disconnected status with a help tooltip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace VELBELIX.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpensTheMainWindowDisconnected()
        {
            // The variable is process-wide, so clearing it removes any offsets file an earlier
            // test left set.
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                // Invoking the timer handler directly runs one tick synchronously, so the status
                // reflects one connection attempt.
                StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                Assert.Equal("VELBELIX Client", form.Text);
                var status = (ToolStripStatusLabel)StandIns.Field<StatusStrip>(form, "statusStrip1").Items[0];
                Assert.Equal("Disconnected!", status.Text);
                Assert.Equal(Color.Red, status.ForeColor);
                Assert.True(status.IsLink);
                Assert.Equal("Click to get help!", status.ToolTipText);
            }
        }
    }
}
