using System.Windows.Forms;
using VELBELIX.SimulatorVersonDetect;

namespace VELBELIX.RoutePlanner
{
    public class RouteForm : Form
    {
        public RouteForm(DebugLogger logger, SimulatorProcess simulator) { throw new System.NotImplementedException(); }
    }
}
