using System.Drawing;
using System.Windows.Forms;

namespace VELBELIX
{
    /// <summary>
    /// A text box whose border is drawn in BorderColor (the airline and dark styles set it).
    /// </summary>
    public class StyleableTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;

        private Color borderColor = Color.Blue;

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == WM_PAINT && BorderStyle != BorderStyle.None)
            {
                using (Graphics g = Graphics.FromHwnd(Handle))
                using (Pen pen = new Pen(borderColor))
                {
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
