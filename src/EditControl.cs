using System;
using System.Windows.Forms;

namespace FlightDataLogger
{
    /// <summary>
    /// With confirm set it only asks whether to change the MCP's serial number. Otherwise it edits
    /// the number: two 7-bit groups (1 to 16383), or four on a version 2 unit (1 to 268435455).
    /// </summary>
    public partial class EditControl : Form
    {
        public EditControl(bool confirm, int serialNumber, bool version2)
        {
            InitializeComponent();
            if (confirm)
            {
                serialNumberUpDown.Visible = false;
                messageLabel.Text = "This will change the serial number stored in the MCP.\nDo you want to continue?";
            }
            else
            {
                serialNumberUpDown.Maximum = version2 ? 268435455 : 16383;
                serialNumberUpDown.Value = Math.Max(serialNumberUpDown.Minimum, Math.Min(serialNumberUpDown.Maximum, serialNumber));
                messageLabel.Text = "Serial number:";
            }
        }

        public int SerialNumber { get { return (int)serialNumberUpDown.Value; } }
    }
}
