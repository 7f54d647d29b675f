using System.Windows.Forms;

namespace VELBELIX.JoinFs
{
    public class PreferencesForm : Form
    {
        public PreferencesForm(DebugLogger logger) { throw new System.NotImplementedException(); }
    }
}
