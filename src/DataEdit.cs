using System;
using System.Windows.Forms;

namespace FlightDataLogger
{
    /// <summary>
    /// Asks for a new name for a signal or a tab. OK stays disabled while the name is empty.
    /// </summary>
    public partial class DataEdit : Form
    {
        public DataEdit()
        {
            InitializeComponent();
        }

        public string SignalName { get { return nameTextBox.Text; } }

        public DialogResult Show(string name)
        {
            nameTextBox.Text = name;
            return ShowDialog();
        }

        private void nameTextBox_TextChanged(object sender, EventArgs e)
        {
            okButton.Enabled = nameTextBox.Text.Length > 0;
        }
    }
}
