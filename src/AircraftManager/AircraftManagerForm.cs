using System.Windows.Forms;

namespace VELBELIX.AircraftManager
{
    public class AircraftManagerForm : Form
    {
        public AircraftManagerForm(AircraftManager manager, string aircraftLabel, MainForm mainForm) { throw new System.NotImplementedException(); }
    }
}
