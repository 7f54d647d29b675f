using System.Windows.Forms;

namespace VELBELIX.LandingCsvRecorder
{
    public class LandingsLogForm : Form
    {
        public LandingsLogForm(DebugLogger logger) { throw new System.NotImplementedException(); }
    }
}
