using System.Windows.Forms;

namespace VELBELIX
{
    public class AboutForm : Form
    {
        public AboutForm(string version) { throw new System.NotImplementedException(); }
    }
}
