using System.Drawing;
using System.Windows.Forms;

namespace VELBELIX
{
    public class StyleableTextBox : TextBox
    {
        public Color BorderColor { get; set; }
    }
}
