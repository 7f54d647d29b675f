using System;
using System.Drawing;
using System.Windows.Forms;
using VELBELIX.SimulatorVersonDetect;

namespace VELBELIX
{
    /// <summary>
    /// Help > Report a bug: sends the pilot's e-mail and description to EldaVik, with the current
    /// debug log and the detected simulator as the debug text.
    /// </summary>
    public class IssueReport : Form
    {
        private DebugLogger logger;
        private SimulatorProcess simulator;
        private TextBox txtEmail = new TextBox { Location = new Point(100, 12), Width = 300 };
        private TextBox txtDescription = new TextBox { Location = new Point(100, 42), Size = new Size(300, 160), Multiline = true, ScrollBars = ScrollBars.Vertical };

        public IssueReport(DebugLogger logger, SimulatorProcess simulator)
        {
            this.logger = logger;
            this.simulator = simulator;

            Text = "Report an issue";
            ClientSize = new Size(416, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Controls.Add(new Label { Text = "E-mail:", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(txtEmail);
            Controls.Add(new Label { Text = "Description:", Location = new Point(12, 45), AutoSize = true });
            Controls.Add(txtDescription);
            Button btnSend = new Button { Text = "Send", Location = new Point(325, 212) };
            btnSend.Click += btnSend_Click;
            Controls.Add(btnSend);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            string error = send();
            if (error != null)
            {
                MessageBox.Show(this, error, "Report an issue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MessageBox.Show(this, "Thank you, your report has been sent.", "Report an issue", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }

        /// <summary>
        /// Sends the report. Returns the refusal text, or null once it has been sent.
        /// </summary>
        private string send()
        {
            if (txtEmail.Text.Trim() == "" || txtDescription.Text.Trim() == "")
            {
                return "Please enter your e-mail address and a description of the issue.";
            }
            Entities.IssueReport issue = new Entities.IssueReport
            {
                email = txtEmail.Text.Trim(),
                description = txtDescription.Text,
                debug = "Simulator: " + simulator.FlightSim + "\r\nConnection: " + simulator.ConnectionMethod + "\r\n\r\n" + logger.ReadCurrentLogFile()
            };
            this.logger.Line(DebugLogger.TYPE_APP, "Sending an issue report.");
            new WebServices(logger, simulator).postIssueReport(issue);
            return null;
        }
    }
}
