/*
 * Builds a fixed-size About dialog that shows the version the caller passes in and three links to
 * addresses held in Common, each opened outside the client when clicked.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace VELBELIX
{
    /// <summary>
    /// Help > About: the version the client runs and the product's links.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm(string version)
        {
            Text = "About VELBELIX Client";
            ClientSize = new Size(300, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Controls.Add(new Label { Text = "VELBELIX Client", Location = new Point(12, 12), AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            Controls.Add(new Label { Text = "Version " + version, Location = new Point(12, 36), AutoSize = true });
            // Links sit 24 pixels apart from y=64, so the last one at 112 still fits inside the
            // 140-pixel-high client area.
            addLink("Documentation", Common.VELBELIX_DOCUMENTATION_URI, 64);
            addLink("Getting started guide", Common.VELBELIX_GETTING_STARTED_GUIDE, 88);
            addLink("Website", Common.VELBELIX_CLIENT_BASE_URL, 112);
        }

        private void addLink(string text, string url, int top)
        {
            LinkLabel link = new LinkLabel { Text = text, Location = new Point(12, top), AutoSize = true };
            // The lambda captures this call's url, so each link opens its own address.
            link.LinkClicked += (s, e) => Process.Start(url);
            Controls.Add(link);
        }
    }
}
