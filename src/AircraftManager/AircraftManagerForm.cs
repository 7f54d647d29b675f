/*
 * Shows the active profile in a fixed dialog for the simulator aircraft title passed in. On Save
 * it builds a fresh profile from the controls, writes it through AircraftManager and reloads it as
 * the active one. Controls are laid out top to bottom by a running y offset that addRow and the
 * limits loop move down. With no aircraft loaded, Open and Save are disabled because there is no
 * folder to open or save to.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using VELBELIX.LandingRateCalculator;

namespace VELBELIX.AircraftManager
{
    /// <summary>
    /// Edits the profile of the aircraft loaded in the simulator: its name, tail, ICAO code and
    /// score limits. Its sounds are the velbelix_*.wav files the pilot puts in its folder.
    /// </summary>
    public class AircraftManagerForm : Form
    {
        private AircraftManager manager;
        private string aircraftLabel;
        private TextBox txtName = new TextBox();
        private TextBox txtTail = new TextBox();
        private TextBox txtIcao = new TextBox();
        private NumericUpDown[] fpmLimits = new NumericUpDown[7];
        private NumericUpDown[] gforceLimits = new NumericUpDown[7];
        private CheckBox chkGforceOverrides = new CheckBox();
        private TextBox txtFolder = new TextBox();

        public AircraftManagerForm(AircraftManager manager, string aircraftLabel, MainForm mainForm)
        {
            this.manager = manager;
            this.aircraftLabel = aircraftLabel ?? "";
            // Fields are prefilled from whatever profile is active, which is the default profile
            // when the title has no saved one.
            AircraftProfile profile = manager.activeAircraft;

            this.Text = "Aircraft Manager";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(480, 500);

            int y = 12;
            addLabel(this.aircraftLabel == "" ? "No aircraft is loaded in the simulator." : "Simulator aircraft: " + this.aircraftLabel, 12, y, 456);
            y += 30;
            addRow("Name", txtName, profile.AircraftCustomName, ref y);
            addRow("Tail number", txtTail, profile.AircraftTail, ref y);
            addRow("ICAO code", txtIcao, profile.AircraftIcao, ref y);

            y += 6;
            addLabel("Score", 12, y, 150);
            addLabel("Up to fpm", 170, y, 100);
            addLabel("Up to g", 290, y, 100);
            y += 22;
            // One row per band, seven in all, matching the seven entries of the profile's limit
            // arrays.
            for (int i = 0; i < 7; i++)
            {
                addLabel(ScoreCalculator.ratings[i], 12, y + 3, 150);
                // NumericUpDown throws when Value lies outside 0..Maximum. The dialog only opens
                // when saved fpm limits stay within 0-10000 and g limits within 0-10.
                fpmLimits[i] = new NumericUpDown { Left = 170, Top = y, Width = 100, Maximum = 10000, Value = profile.ScoreFPMLimits[i] };
                // The g column steps by 0.05 and shows two decimals. The stored double is
                // converted to decimal to fit the control.
                gforceLimits[i] = new NumericUpDown { Left = 290, Top = y, Width = 100, Maximum = 10, DecimalPlaces = 2, Increment = 0.05M, Value = (decimal)profile.ScoreGForceLimits[i] };
                this.Controls.Add(fpmLimits[i]);
                this.Controls.Add(gforceLimits[i]);
                y += 28;
            }
            chkGforceOverrides.Text = "Score landings by g-force instead of rate of descent";
            chkGforceOverrides.Checked = profile.ScoreGForceOverridesFPMScore;
            chkGforceOverrides.SetBounds(12, y, 456, 24);
            this.Controls.Add(chkGforceOverrides);
            y += 34;

            addLabel("Sound folder (velbelix_*.wav files):", 12, y, 456);
            y += 22;
            txtFolder.ReadOnly = true;
            // Shows the folder without creating it; btnOpen_Click creates it on demand.
            txtFolder.Text = this.aircraftLabel == "" ? "" : AircraftManager.folderFor(this.aircraftLabel);
            txtFolder.SetBounds(12, y, 360, 24);
            this.Controls.Add(txtFolder);
            Button btnOpen = new Button { Text = "Open", Left = 380, Top = y - 1, Width = 88, Enabled = this.aircraftLabel != "" };
            btnOpen.Click += btnOpen_Click;
            this.Controls.Add(btnOpen);
            y += 40;

            Button btnSave = new Button { Text = "Save", Left = 380, Top = y, Width = 88, Enabled = this.aircraftLabel != "" };
            btnSave.Click += btnSave_Click;
            this.Controls.Add(btnSave);
            this.AcceptButton = btnSave;
        }

        private void addLabel(string text, int x, int y, int width)
        {
            this.Controls.Add(new Label { Text = text, Left = x, Top = y, Width = width });
        }

        /// <summary>
        /// Takes y by ref so each row moves the caller's offset down 30 pixels. The label is nudged
        /// 3 pixels down to line up with the text box.
        /// </summary>
        private void addRow(string caption, TextBox box, string value, ref int y)
        {
            addLabel(caption, 12, y + 3, 150);
            box.Text = value;
            box.SetBounds(170, y, 298, 24);
            this.Controls.Add(box);
            y += 30;
        }

        /// <summary>
        /// Creates the aircraft's sound folder and opens it for the pilot.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Creating the folder first lets Process.Start open one the pilot has not made yet. An
            // existing folder is left as it is.
            Directory.CreateDirectory(txtFolder.Text);
            Process.Start(txtFolder.Text);
        }

        /// <summary>
        /// Saves the profile and makes it the active one at once.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Starts from a new profile, so the Sfx flags and IsDefault are not copied from the
            // active one; updateActiveAircraft rebuilds them.
            AircraftProfile profile = new AircraftProfile();
            profile.AircraftLabel = aircraftLabel;
            profile.AircraftCustomName = txtName.Text;
            profile.AircraftTail = txtTail.Text;
            profile.AircraftIcao = txtIcao.Text;
            profile.ScoreGForceOverridesFPMScore = chkGforceOverrides.Checked;
            for (int i = 0; i < 7; i++)
            {
                profile.ScoreFPMLimits[i] = (int)fpmLimits[i].Value;
                profile.ScoreGForceLimits[i] = (double)gforceLimits[i].Value;
            }
            manager.saveProfile(profile);
            // Must follow saveProfile. updateActiveAircraft reads profile.json back from disk and
            // rescans the .wav files, so it picks up the file just written.
            manager.updateActiveAircraft(aircraftLabel);
            this.Close();
        }
    }
}
