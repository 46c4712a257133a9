using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace FlightDataLogger
{
    /// <summary>
    /// Lists the serial ports under a heading row; COM is the name of the chosen one.
    /// </summary>
    public partial class COMList : Form
    {
        public COMList()
        {
            InitializeComponent();
            // Rows with a picture are the selectable ports; the picture itself is blank.
            Image portImage = new Bitmap(16, 16);
            portListBox.Items.Add(new ListBoxImItem("COM Ports"));
            foreach (string portName in SerialPort.GetPortNames())
                portListBox.Items.Add(new ListBoxImItem(portName, portImage));
            if (portListBox.Items.Count > 1)
                portListBox.CSelectedIndex = 0;
        }

        public string COM
        {
            get { return portListBox.SelectedItem == null ? null : ((ListBoxImItem)portListBox.SelectedItem).Text; }
        }
    }
}
