using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VELBELIX.DebugOutput
{
    /// <summary>
    /// Debug window (TELNETRA_DEBUG_MODE=1): one row per DebugTransferObject property, refreshed
    /// by MainForm every second.
    /// </summary>
    public class DebugOutputForm : Form
    {
        private ListView lstStatus = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public DebugOutputForm()
        {
            Text = "VELBELIX Debug Output";
            Size = new Size(360, 600);
            lstStatus.Columns.Add("Field", 150);
            lstStatus.Columns.Add("Value", 180);
            foreach (PropertyInfo property in typeof(DebugTransferObject).GetProperties())
            {
                lstStatus.Items.Add(property.Name).SubItems.Add("");
            }
            Controls.Add(lstStatus);
        }

        public void UpdateStatus(DebugTransferObject dto)
        {
            PropertyInfo[] properties = typeof(DebugTransferObject).GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                lstStatus.Items[i].SubItems[1].Text = (properties[i].GetValue(dto) ?? "").ToString();
            }
        }
    }
}
