using System.Windows.Forms;

namespace VELBELIX
{
    public class PreferencesForm : Form
    {
        public PreferencesForm() { throw new System.NotImplementedException(); }
    }
}
