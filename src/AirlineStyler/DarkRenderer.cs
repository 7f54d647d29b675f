using System.Windows.Forms;

namespace VELBELIX.AirlineStyler
{
    public class DarkRenderer : ToolStripProfessionalRenderer
    {
    }
}
