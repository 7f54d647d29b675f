using System.Windows.Forms;

namespace VELBELIX.DebugOutput
{
    public class DebugOutputForm : Form
    {
        public void UpdateStatus(DebugTransferObject dto) { }
    }
}
