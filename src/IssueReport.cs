using System.Windows.Forms;
using VELBELIX.SimulatorVersonDetect;

namespace VELBELIX
{
    public class IssueReport : Form
    {
        public IssueReport(DebugLogger logger, SimulatorProcess simulator) { throw new System.NotImplementedException(); }
    }
}
