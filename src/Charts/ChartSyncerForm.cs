using System.Windows.Forms;

namespace VELBELIX.Charts
{
    public class ChartSyncerForm : Form
    {
        public ChartSyncerForm(DebugLogger logger) { throw new System.NotImplementedException(); }
    }
}
