/*
 * Shows the program's name and version in a fixed-size dialog; OK or Enter closes it.
 */
using System;
using System.Windows.Forms;

namespace FlightDataLogger
{
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
