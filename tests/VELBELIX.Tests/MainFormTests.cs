using System;
using System.Windows.Forms;
using Xunit;

namespace VELBELIX.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpensTheMainWindowDisconnected()
        {
            Environment.SetEnvironmentVariable("FSUIPC_STANDIN_FILE", null);
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                StandIns.Call(form, "mainLoop_Tick", form, EventArgs.Empty);
                Assert.Equal("VELBELIX Client", form.Text);
                Assert.Equal("Disconnected!", StandIns.Field<StatusStrip>(form, "statusStrip1").Items[0].Text);
            }
        }
    }
}
