/*
 * Connects over a serial port at 9600 baud to a device that reports 59 on/off signals, shows them
 * on charts, and saves, loads and exports them. The first tab holds chartControl1, which is fed
 * live by MainForm_DataReceived. That handler runs on the serial event thread, collects 16-byte
 * frames that begin with 0xAA and, through Invoke, has DecodeData append each frame on the UI
 * thread. A dump request fills the 32768-byte dump array from the same handler; the array is then
 * rotated and ParseEEPROMDump turns its 16-byte records into a new tab. Flags such as
 * comInitialized, performingDump, requestedVersion and serialNumber are volatile because the UI
 * thread, the serial thread, COMStatusThread and a retry thread all read or write them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;

namespace FlightDataLogger
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Signal count used for every chart built here. With 8 bits per byte, signals 0..58 occupy
        /// bytes 0..7 of a dump record, or bytes 1..8 of a live frame.
        /// </summary>
        private const int NUM_SIGNALS = 59;

        /// <summary>
        /// Holds one 16-byte frame. Live data is assembled here byte by byte, and DecodeData reads
        /// signal bits from bytes 1..8 and the 24-bit time from bytes 9..11.
        /// </summary>
        private byte[] buffer = new byte[16];
        /// <summary>
        /// Raw dump image. It is 32768 bytes, but the record logic works on the first 32752 bytes,
        /// which is 2047 records of 16 bytes.
        /// </summary>
        private byte[] dump = new byte[32768];
		/// <summary>
		/// Restarted on each data event. MainForm_DataReceived uses it to spot a gap of more than
		/// 500 ms, and comTimeoutTimer_Tick uses it to spot a stall of more than 4 s during a dump.
		/// </summary>
		private Stopwatch lastDataReceived = new Stopwatch();

        // Extra -------------------------------------------------------
        private volatile bool comInitialized = false;
        /// <summary>
        /// While true, incoming bytes are copied into dump rather than assembled into live frames.
        /// </summary>
        private volatile bool performingDump = false;
        /// <summary>
        /// Set once a dump has been parsed or abandoned, so a late dumpTimeoutTimer tick does
        /// nothing.
        /// </summary>
        private volatile bool dumpComplete = false;
        /// <summary>
        /// COMStatusThread, started by the constructor.
        /// </summary>
        private Thread comThread;
        /// <summary>
        /// Index of the tab that was last right-clicked. The tab context menu handlers act on this
        /// tab, not on the selected one.
        /// </summary>
        private int selectedTab = 0;

        /// <summary>
        /// Thread that keeps requesting the serial number after probing finds no unit. It is
        /// aborted when a serial-number reply arrives or a new probe starts.
        /// </summary>
        private Thread serialNumberThread;
        /// <summary>
        /// Counters that number new tabs as "EEPROM n" and "Snapshot n".
        /// </summary>
        private int dumpCount = 0;
        private int snapshotCount = 0;

        // General Vars ------------------------------------------------
        private int bytes = 0;
        /// <summary>
        /// Zero means no serial-number reply has been seen yet. Probing loops poll this value while
        /// the serial thread sets it.
        /// </summary>
        private volatile int serialNumber = 0;
        /// <summary>
        /// Next write position in dump during a dump.
        /// </summary>
        private int dumpLocation = 0;
        /// <summary>
        /// Last percentage sent to UpdateProgress, so the progress bar is updated only when the
        /// integer percent changes.
        /// </summary>
        private int percent = 0;
        private List<double> time = new List<double>();
        /// <summary>
        /// Reset before each dump; nothing in this class reads it.
        /// </summary>
        private int totalBytes = 0;
        /// <summary>
        /// Bytes counted at the last data event that this handler has not consumed. After more than
        /// 500 ms of silence, that many bytes are read and thrown away.
        /// </summary>
        private int lastBytes = 0;
        /// <summary>
        /// Set when byte j+4 of a serial-number reply is 0xFE. It is passed to EditControl.
        /// </summary>
        private volatile bool version2 = false;
        /// <summary>
        /// Set when a single-byte reply arrives while the version is pending. It decides whether
        /// 0xFD or 0xFF starts the dump.
        /// </summary>
        private volatile bool rev_1p1 = false;
        /// <summary>
        /// True from the 0xFC request until either the one-byte reply or the 2 s timer tick starts
        /// the dump.
        /// </summary>
        private volatile bool requestedVersion = false;
        /// <summary>
        /// Absolute 24-bit time of the last live frame that DecodeData appended. DecodeData uses it
        /// to work out how many samples the next frame covers.
        /// </summary>
        private int lastTime = 0;

        /// <summary>
        /// Caps a whole dump at 56 s.
        /// </summary>
        private System.Windows.Forms.Timer dumpTimeoutTimer;
        /// <summary>
        /// First waits 2 s for the version reply; after that it checks every 5 s for stalled dump
        /// data.
        /// </summary>
        private System.Windows.Forms.Timer comTimeoutTimer;

        /// <summary>
        /// Creates the live chart with 59 one-sample signals named TEST, RESET, DIM and then
        /// TEST[1]..TEST[56]. It then starts the thread that watches the port connection.
        /// </summary>
        public MainForm()
        {
			// Basic setup ---------------------------------------------
            InitializeComponent();
            // Charts made later in CreateNewChartInTab share this same context menu.
            chartControl1.MenuStrip = contextMenuStrip1;
			

            for (int i = 0; i < NUM_SIGNALS; i++)
            {
                string name;
                if (i == 2)
                    name = "DIM";
                else if (i == 1)
                    name = "RESET";
                else if (i == 0)
                    name = "TEST";

                else name = String.Format("TEST[{0}]", i - 2);
                // Index 0 is TEST, 1 is RESET and 2 is DIM; from index 3 on, the name is
                // TEST[i-2], so index 3 gives TEST[1] and index 58 gives TEST[56].
                chartControl1.AddData(new ChartData(name, new bool[1]), true);
            }
            chartControl1.Clear();
            // The thread is a foreground thread, so the process stays alive until formClosing ends
            // its loop, up to one second after the form starts closing.
            comThread = new Thread(COMStatusThread);
            comThread.Start();
        }

        #region Context Menu Options
        /// <summary>
        /// Renames the plot that is selected on the current tab's chart, then repaints.
        /// </summary>
        private void editNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works on the chart in the selected tab. The plot is the one that was selected on
            // that chart before its context menu opened.
            var chart = GetSelectedChart();
            if (chart == null || chart.SelectedPlot == null)
                return;
            var dataEdit = new DataEdit();
            dataEdit.StartPosition = FormStartPosition.CenterParent;
            var result = dataEdit.Show(chart.SelectedPlot.Name);
            if (result == DialogResult.OK)
            {
                chart.SelectedPlot.Name = dataEdit.SignalName;
                chart.Invalidate();
            }
        }

        /// <summary>
        /// Recolors the selected plot, starting the color dialog from its current color.
        /// </summary>
        private void editColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chart = GetSelectedChart();
            if (chart == null || chart.SelectedPlot == null)
                return;
            var dlg = new ColorDialog();
            dlg.Color = chart.SelectedPlot.Color;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                chart.SelectedPlot.Color = dlg.Color;
                chart.Invalidate();
            }
        }

        /// <summary>
        /// Writes the selected plot as CSV, limited to the part of the time axis that is in view.
        /// Only the rows around a change are written, so the file stays short.
        /// </summary>
        private void exportDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chart = GetSelectedChart();
            if (chart == null || chart.SelectedPlot == null)
                return;
            var dialog = new SaveFileDialog();
            dialog.Filter = "CSV File (*.csv)|*.csv;";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            using (var writer = new StreamWriter(dialog.FileName))
            {
                // The header holds the plot name, the serial number last read from the device and
                // the local time of the export.
                writer.WriteLine("Dump of {0} from S/N {1} at {2}", chart.SelectedPlot.Name, serialNumber, DateTime.Now);
                writer.WriteLine("time (s),value");
                var data = chart.SelectedPlot.Data;
                // The visible X range becomes sample indices by doubling. For example, X from 10.3
                // to 20.1 gives start = floor(20.6) = 20 and end = ceil(40.2) = 41. end is capped
                // at Time.Length and is 0 when the chart has no time array, so nothing is written.
                var start = (int)Math.Max(0, Math.Floor(chart.GetMinX() * 2));
                var end = (int)Math.Min(chart.Time == null ? 0 : chart.Time.Length, Math.Ceiling(chart.GetMaxX() * 2));
                for (var i = start; i < end; i++)
                {
                    // Writes a row only where the value changes, time resets to 0 or the range
                    // ends. The row before each change is also written, so the CSV shows a step
                    // rather than a slope.
                    if (i == start || data[i] != data[i-1] || i == end - 1 || chart.Time[i] == 0)
                    {
                        // Writes the previous sample first, so each change appears as two rows
                        // with the old and new value. Short-circuit evaluation means data[i-1] is
                        // never read when i is start.
                        if (i != start)
                        {
                            writer.Write(String.Format("{0},", chart.Time[i-1]));
                            writer.WriteLine(String.Format("{0}", data[i-1] ? "1" : "0"));
                        }
                        writer.Write(String.Format("{0},", chart.Time[i]));
                        writer.WriteLine(String.Format("{0}", data[i] ? "1" : "0"));
                    }
                }
            }
        }

        /// <summary>
        /// Starts a raw dump at once with 0xFD. It skips the 0xFC version request and the timeout
        /// timers that InitiateEEPROMDump sets up.
        /// </summary>
        private void testDumpEEPROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!comInitialized && !InitializeCOM())
                return;
            // The live chart's signals are removed here. InitializeCOM re-adds the 59 defaults
            // when it finds the chart empty.
            chartControl1.Data.Clear();
            chartControl1.Time = null;
            performingDump = true;
            dumpLocation = 0;
            COMWrapper.Instance.WriteCustom(new byte[] { 0xFD });
        }

        /// <summary>
        /// Loads a dump saved as text, with one decimal byte value per line. It rotates the image
        /// like a live dump, writes the result to test.txt in the working directory, and parses it
        /// into a new tab.
        /// </summary>
        private void openEEPROMDumpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var list = new List<byte>();
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            using (var reader = new StreamReader(dialog.FileName))
            {
                while (!reader.EndOfStream)
                {
                    // byte.Parse throws on a line that is not an integer from 0 to 255. Nothing
                    // here catches that exception, so a bad line stops the load.
                    list.Add(byte.Parse(reader.ReadLine()));
                }
            }

            // A file longer than 32768 lines overruns dump. A shorter file leaves the bytes after
            // it as they were.
            for (var i = 0; i < list.Count; i++)
                dump[i] = list[i];

            int start = 0;
            int end = 0;
            // Finds the first 16-byte record whose last byte is 0xFF. The scan stops before 32752,
            // which is 2047 records.
            for (int i = 0; i < 32752; i += 16)
            {
                if (dump[i + 15] == 0xFF)
                {
                    start = i;
                    break;
                }
            }

            // If the record after the empty one holds data, the log has wrapped around. The oldest
            // record is then the one just after the empty record, so end points there.
            if (start + 16 < 32752 && dump[start+16+15] != 0xFF)
            {
                end = start + 16;
            }

            var newDump = new byte[dump.Length];
            // With no wrap, only the bytes before the empty record are kept. With a wrap, all
            // 32752 bytes are copied starting at end. For example, if start is 160 and record 11
            // holds data, end is 176 and newDump[0] = dump[176]. The empty record then lands at
            // offset 32736, where parsing stops.
            int length = end == 0 ? start : 32752;
            for (int i = 0; i < dump.Length; i++)
            {
                // Filling with 0xFF first makes every record after the copied data look empty to
                // ParseEEPROMDump.
                newDump[i] = 0xFF;
            }
            for (int i = 0; i < length; i++)
            {
                newDump[i] = dump[(i+end)%32752];
            }
            dump = newDump;
            
            using (var writer = new StreamWriter("test.txt"))
            {
                for (int i = 0; i < newDump.Length; i++)
                {
                    writer.WriteLine(newDump[i]);
                }
            }
            ParseEEPROMDump();
        }
        #endregion

        #region Test Functions
        private void testChartToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lets the user pick a port from COMList and opens it at 9600 baud without probing for a
        /// serial number. It then clears the live chart's data and time.
        /// </summary>
        private void testCOMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!comInitialized)
            {
                var comSelect = new COMList();
                comSelect.ShowDialog();
                COMWrapper.Instance.InitCOM(comSelect.COM, 9600);
				comInitialized = true;
                COMWrapper.Instance.GetPort().DataReceived += new SerialDataReceivedEventHandler(MainForm_DataReceived);
                toolStripStatusLabel1.Text = String.Format("Connected to {0}", comSelect.COM);
            }
            chartControl1.Data.Clear();
            chartControl1.Time = null;
        }

        /// <summary>
        /// Holds RTS high for 3 s. Thread.Sleep runs on the UI thread, so the window does not
        /// respond during that time.
        /// </summary>
        private void testRTSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!comInitialized && !InitializeCOM())
                return;
            COMWrapper.Instance.GetPort().RtsEnable = true;
            Thread.Sleep(3000);
            COMWrapper.Instance.GetPort().RtsEnable = false;
        }

        #region Serial Number and Port Handlers
        /// <summary>
        /// Sends 0x05, 'c' and 0xFA as three single bytes, 500 ms apart, on the UI thread.
        /// </summary>
        private void writeSerialNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!comInitialized && !InitializeCOM())
                return;
            COMWrapper.Instance.WriteCustom(new byte[] { 0x05 });
            Thread.Sleep(500);
            COMWrapper.Instance.WriteCustom(new byte[] { (byte)'c' });
            Thread.Sleep(500);
            COMWrapper.Instance.WriteCustom(new byte[] { 0xFA });
        }

        /// <summary>
        /// Only sends the request. The reply is handled in MainForm_DataReceived, which sets
        /// serialNumber and the status label.
        /// </summary>
        private void readSerialNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!comInitialized && !InitializeCOM())
                return;
            COMWrapper.Instance.WriteCustom(new byte[] { 0xFB });
        }

        /// <summary>
        /// Exports every signal of the current chart as CSV, one column per signal, limited to the
        /// visible range. A row is written wherever any signal changes or the time resets.
        /// </summary>
        private void exportAsCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chart = GetSelectedChart();
            if (chart == null)
                return;
            var dialog = new SaveFileDialog();
            dialog.Filter = "CSV File (*.csv)|*.csv;";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            using (var writer = new StreamWriter(dialog.FileName))
            {
                writer.WriteLine("Dump from S/N {0} at {1}", serialNumber, DateTime.Now);
                writer.Write("time (s),");
                for (var i = 0; i < chart.Data.Count; i++)
                {
                    writer.Write(chart.Data[i].Name);
                    if (i < chart.Data.Count - 1)
                        writer.Write(",");
                }
                writer.WriteLine();
                // Uses the same doubling of visible X into sample indices as the single-plot
                // export.
                var start = (int)Math.Max(0, Math.Floor(chart.GetMinX() * 2));
                var end = (int)Math.Min(chart.Time == null ? 0 : chart.Time.Length, Math.Ceiling(chart.GetMaxX() * 2));
                for (var i = start; i < end; i++)
                {
                    // Rows are always written for the first and last index and wherever time is 0.
                    // Otherwise the loop below compares each signal with the previous sample and
                    // stops at the first difference.
                    var doLine = i == start || i == end - 1 || chart.Time[i] == 0;
                    for (var j = 0; j < chart.Data.Count && doLine == false; j++)
                    {
                        if (chart.Data[j].Data[i] != chart.Data[j].Data[i-1])
                            doLine = true;
                    }
                    if (doLine)
                    {
                        // The row before a change is repeated so that each signal reads as a step
                        // in the CSV.
                        if (i != start)
                        {
                            writer.Write("{0},", chart.Time[i-1]);
                            for (var j = 0; j < chart.Data.Count; j++)
                            {
                                writer.Write(chart.Data[j].Data[i-1] ? "1" : "0");
                                if (j < chart.Data.Count - 1)
                                    writer.Write(",");
                            }
                            writer.WriteLine();
                        }
                        writer.Write("{0},", chart.Time[i]);
                        for (var j = 0; j < chart.Data.Count; j++)
                        {
                            writer.Write(chart.Data[j].Data[i] ? "1" : "0");
                            if (j < chart.Data.Count - 1)
                                writer.Write(",");
                        }
                        writer.WriteLine();
                    }
                }
            }
        }
        #endregion

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Open / Save Menu Handlers
        /// <summary>
        /// Saves each signal's color and name. The file holds an Int32 count, then for each signal
        /// one byte each for R, G and B and a length-prefixed BinaryWriter string.
        /// </summary>
        private void saveConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chart = GetSelectedChart();
            // GetSelectedChart never returns null, so this check is only about an empty chart.
            if (chart.Data.Count == 0)
            {
                MessageBox.Show("No plots are available for saving.", "No Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var dialog = new SaveFileDialog();
            dialog.Filter = "MCP Config File (*.mcp)|*.mcp;";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                using (var writer = new BinaryWriter(File.OpenWrite(dialog.FileName)))
                {
                    writer.Write(chart.Data.Count);
                    foreach (ChartData data in chart.Data)
                    {
                        writer.Write(data.Color.R);
                        writer.Write(data.Color.G);
                        writer.Write(data.Color.B);
                        writer.Write(data.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while writing the file.\n\nError:  " + ex.Message, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies a saved .mcp configuration to the current chart by position. The file must have
        /// exactly as many signals as the chart.
        /// </summary>
        private void openConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chart = GetSelectedChart();
            if (chart.Data.Count == 0)
            {
                MessageBox.Show("No plots are available for new configuration options.", "No Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var dialog = new OpenFileDialog();
            dialog.Filter = "MCP Config File (*.mcp)|*.mcp;";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                using (var reader = new BinaryReader(File.OpenRead(dialog.FileName)))
                {
                    var count = reader.ReadInt32();
                    if (count != chart.Data.Count)
                    {
                        MessageBox.Show(String.Format("The configuration contained {0} signals, but your capture only contains {1}.", count, chart.Data.Count), "Incorrect Format", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    for (var i = 0; i < count; i++)
                    {
                        var r = reader.ReadByte();
                        var g = reader.ReadByte();
                        var b = reader.ReadByte();
                        var name = reader.ReadString();
                        // Alpha is set to 255 by FromArgb(r, g, b), so transparency is not kept.
                        chart.Data[i].Color = Color.FromArgb(r, g, b);
                        chart.Data[i].Name = name;
                    }
                }
            }
            catch (Exception ex)
            {
                // A short or corrupt file can leave the first signals updated and the rest
                // unchanged. The chart is repainted either way.
                MessageBox.Show("There was an error while parsing the file.\n\nError:  " + ex.Message, "Incorrect Format", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            chart.Invalidate();
        }

        /// <summary>
        /// Saves the current chart in a compact form. Each signal is stored as its first value plus
        /// the indices where its value flips. Time is stored as the indices where it is 0, followed
        /// by the first time value.
        /// </summary>
        private void saveLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chart = GetSelectedChart();
            if (chart.Data.Count == 0)
            {
                MessageBox.Show("No plots are available for saving.", "No Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var dialog = new SaveFileDialog();
            dialog.Filter = "MCP Log File (*.mlg)|*.mlg;";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                using (var writer = new BinaryWriter(File.OpenWrite(dialog.FileName)))
                {
                    writer.Write(chart.Data.Count);
                    foreach (ChartData data in chart.Data)
                    {
                        writer.Write(data.Color.R);
                        writer.Write(data.Color.G);
                        writer.Write(data.Color.B);
                        writer.Write(data.Name);
                        // For example, data [F,F,T,T,F] is written as length 5, first value F,
                        // change count 2, and indices 2 and 4.
                        writer.Write(data.Data.Length);
                        writer.Write(data.Data[0]);
                        var valuesChanged = new List<int>();
                        var previousState = data.Data[0];
                        for (var j = 1; j < data.Data.Length; j++)
                        {
                            if (data.Data[j] != previousState)
                            {
                                valuesChanged.Add(j);
                                previousState = data.Data[j];
                            }
                        }
                        writer.Write(valuesChanged.Count);
                        for (var j = 0; j < valuesChanged.Count; j++)
                            writer.Write(valuesChanged[j]);
                    }
                    // Times are not stored one by one. Loading rebuilds them from Time[0], a step
                    // of ChartControl.sampleTime, and a restart at 0 at each listed index.
                    var timeZeroes = new List<int>();
                    for (var i = 0; i < chart.Time.Length; i++)
                    {
                        if (chart.Time[i] == 0)
                            timeZeroes.Add(i);
                    }
                    writer.Write(timeZeroes.Count);
                    for (var i = 0; i < timeZeroes.Count; i++)
                        writer.Write(timeZeroes[i]);
                    writer.Write(chart.Time[0]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while writing the file.\n\nError:  " + ex.Message, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads an .mlg file into a new EEPROM tab named after the file. The tab is made before
        /// reading, so it remains even if parsing fails part way through.
        /// </summary>
        private void openLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "MCP Log File (*.mlg)|*.mlg;";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            var chart = CreateNewChartInTab();
            // Keeps only the part after the last backslash, so C:\logs\a.mlg becomes a.mlg.
            var fileName = dialog.FileName.Contains("\\") ? dialog.FileName.Substring(dialog.FileName.LastIndexOf('\\') + 1) : dialog.FileName;
            tabControl1.TabPages[tabControl1.TabCount - 1].Text = fileName;
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(dialog.FileName)))
                {
                    // This must match the write order in saveLogToolStripMenuItem_Click: RGB
                    // bytes, name, length, first value, change count and change indices, repeated
                    // for each signal.
                    var numDataSectors = reader.ReadInt32();
                    var maxLength = 0;
                    for (var i = 0; i < numDataSectors; i++)
                    {
                        var r = reader.ReadByte();
                        var g = reader.ReadByte();
                        var b = reader.ReadByte();
                        var name = reader.ReadString();
                        var dataLength = reader.ReadInt32();
                        var data = new bool[dataLength];
                        maxLength = Math.Max(maxLength, dataLength);
                        var state = reader.ReadBoolean();
                        var changeIndices = new int[reader.ReadInt32()];
                        for (var j = 0; j < changeIndices.Length; j++)
                            changeIndices[j] = reader.ReadInt32();
                        // Rebuilds the run-length data. With first value F and changes [2,4],
                        // indices 0..1 are F, 2..3 are T and 4 is F. Indices after the last change
                        // keep the final state.
                        var count = 0;
                        for (var j = 0; j < changeIndices.Length; j++)
                        {
                            for (; count < changeIndices[j]; count++)
                            {
                                data[count] = state;
                            }
                            state = !state;
                        }
                        for (; count < data.Length; count++)
                        {
                            data[count] = state;
                        }
                        chart.AddData(new ChartData(name, data, Color.FromArgb(r, g, b)), false);
                    }
                    var numTimeZeroes = reader.ReadInt32();
                    var timeZeroes = new int[numTimeZeroes];
                    for (var i = 0; i < timeZeroes.Length; i++)
                        timeZeroes[i] = reader.ReadInt32();
                    // The trailing first-time value is optional. If it is missing, the read fails
                    // quietly and the time axis starts at 0.
                    var firstTime = 0.0;
                    try
                    {
                        firstTime = reader.ReadDouble();
                    }
                    catch (Exception) { }
                    // The time axis is as long as the longest signal. A reset index sets t back to
                    // 0 before that sample is stored.
                    var time = new double[maxLength];
                    var t = firstTime;
                    var currentZero = 0;
                    for (var i = 0; i < time.Length; i++)
                    {
                        if (currentZero < timeZeroes.Length && i == timeZeroes[currentZero])
                        {
                            t = 0;
                            currentZero++;
                        }
                        time[i] = t;
                        t += ChartControl.sampleTime;
                    }
                    chart.Time = time;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error while parsing the file.\n\nError:  " + ex.Message, "Incorrect Format", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            chart.FitGraphs();
        }
        #endregion

        /// <summary>
        /// Shows EditControl twice. The first dialog must be confirmed before the port is opened.
        /// The current serial number is then read, and a second dialog is shown with it; confirming
        /// that dialog writes the edited value.
        /// </summary>
        private void editSerialNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var editBox = new EditControl(true, 0, version2);
            editBox.StartPosition = FormStartPosition.CenterParent;
            var result = editBox.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (!comInitialized && !InitializeCOM())
                    return;
                ReadSerialNumber();
                // The reply sets serialNumber on the serial thread. The short sleep gives it time
                // to arrive before the second dialog is built.
                if (serialNumber == 0)
                    Thread.Sleep(250);
                editBox = new EditControl(false, serialNumber, version2 || serialNumber == 0);
                editBox.StartPosition = FormStartPosition.CenterParent;
                result = editBox.ShowDialog();
                if (result == DialogResult.OK)
                {
                    serialNumber = editBox.SerialNumber;
                    WriteSerialNumber(serialNumber);
                }
            }
        }

        /// <summary>
        /// Sends the number as four 7-bit bytes, high bits first, then 0xFA, with 200 ms gaps. It
        /// then asks for the number again so the status label shows what the device reports.
        /// </summary>
        private void WriteSerialNumber(int serialNumber)
        {
            try
            {
                byte s1, s2, s3, s4;
                // Bits above bit 27 are dropped. For example, 300 gives s1 = 0, s2 = 0, s3 = (300
                // >> 7) & 127 = 2 and s4 = 300 & 127 = 44.
                s1 = (byte)((serialNumber >> 21) & 127);
                s2 = (byte)((serialNumber >> 14) & 127);
                s3 = (byte)((serialNumber >> 7) & 127);
                s4 = (byte)((serialNumber >> 0) & 127);

                COMWrapper.Instance.WriteCustom(new byte[] { s1 });
                Thread.Sleep(200);
                COMWrapper.Instance.WriteCustom(new byte[] { s2 });
                Thread.Sleep(200);
                COMWrapper.Instance.WriteCustom(new byte[] { s3 });
                Thread.Sleep(200);
                COMWrapper.Instance.WriteCustom(new byte[] { s4 });
                Thread.Sleep(200);
                COMWrapper.Instance.WriteCustom(new byte[] { 0xFA });
				Thread.Sleep(200);
                // Re-read the serial number back
                ReadSerialNumber();
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem opening the COM port.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Clears the dump flag so that incoming bytes are treated as live frames again, then
        /// probes the ports from scratch.
        /// </summary>
        private void editCOMPortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (performingDump)
                performingDump = false;
            InitializeCOM();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from the serial handler. Below 100 it shows the
        /// dump percentage; at 100 it either asks for the serial number or shows it.
        /// </summary>
        private void UpdateProgress(int value)
        {
            toolStripProgressBar1.Value = value;
            if (value == 100)
            {
                // When the number is unknown, the reply to this request sets the status label
                // later.
                if (serialNumber == 0)
					ReadSerialNumber();
                else
                    this.Invoke(new UpdateStatusLabel(UpdateLabel), new object[] { String.Format("Connected to MCP S/N {0}", serialNumber) });
            }
            else
            {
                toolStripStatusLabel1.Text = "EEPROM Dump " + value + "% complete";
            }
        }

        private void UpdateLabel(string text)
        {
            toolStripStatusLabel1.Text = text;
        }

        /// <summary>
        /// Enables or disables the two dump buttons together.
        /// </summary>
        private void UpdateButtonState(bool enabled)
        {
            dumpButton.Enabled =
            snapshotDumpButton.Enabled = enabled;
        }

        /// <summary>
        /// Does nothing when the wrapper has no port. Otherwise it sends 0xFB; the reply is picked
        /// up by MainForm_DataReceived.
        /// </summary>
        private void ReadSerialNumber()
        {
            if (COMWrapper.Instance.GetPort() == null)
                return;

            COMWrapper.Instance.WriteCustom(new byte[] { 0xFB });
        }

        /// <summary>
        /// Starts a dump. It opens a port if needed, zeroes dump, asks for the version with 0xFC,
        /// starts the 2 s and 56 s timers, and disables the dump buttons until the dump ends.
        /// </summary>
        private void InitiateEEPROMDump()
        {
            try
            {
                if (!comInitialized && !InitializeCOM())
                    return;
                performingDump = true;
                dumpLocation = 0;
                // The zeroing matters because the completion step treats an all-zero dump as "no
                // flight data".
                for (var i = 0; i < dump.Length; i++)
                    dump[i] = 0;
                requestedVersion = true;
                COMWrapper.Instance.WriteCustom(new byte[] { 0xFC });
                // Old timers are disposed before being replaced, so a retry does not leave earlier
                // ticks running.
                if (comTimeoutTimer != null)
                    comTimeoutTimer.Dispose();
                comTimeoutTimer = new System.Windows.Forms.Timer();
                comTimeoutTimer.Interval = 2000;
                comTimeoutTimer.Tick += new EventHandler(comTimeoutTimer_Tick);
                comTimeoutTimer.Start();

                if (dumpTimeoutTimer != null)
                    dumpTimeoutTimer.Dispose();
                dumpTimeoutTimer = new System.Windows.Forms.Timer();
                dumpTimeoutTimer.Interval = 56000;
                dumpTimeoutTimer.Tick += new EventHandler(dumpTimeoutTimer_Tick);
                dumpTimeoutTimer.Start();
                dumpButton.Enabled =
                snapshotDumpButton.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem opening the COM port.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Right-clicking any tab other than the first opens the tab menu and records that tab in
        /// selectedTab. The live tab gets no menu, so it cannot be closed or renamed from here.
        /// </summary>
        private void tabControl1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                for (int i = 0; i < tabControl1.TabCount; i++)
                {
                    if (tabControl1.GetTabRect(i).Contains(e.Location))
                    {
                        if (i == 0) break;
                        contextMenuStrip2.Show(tabControl1, e.Location);
                        selectedTab = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the chart in the selected tab, or falls back to chartControl1 when that tab has
        /// no chart as its first control.
        /// </summary>
        private ChartControl GetSelectedChart()
        {
            TabPage tabPage = tabControl1.SelectedTab;
            if (tabPage.Controls.Count == 0)
                return chartControl1;
            else if (tabPage.Controls[0] is ChartControl)
            {
                return (ChartControl)tabPage.Controls[0];
            }
            return chartControl1;
        }

        #region COM Control
        /// <summary>
        /// Clears all link state, then probes each port in turn. A port counts as a unit only if a
        /// serial-number reply arrives within about 2 s. If none answers, a background thread keeps
        /// sending the request every second until a reply or closing the form stops it.
        /// </summary>
        private bool InitializeCOM()
        {
            // The link and version flags are cleared so that a stale state cannot steer the new
            // probe.
            comInitialized = performingDump = requestedVersion = rev_1p1 = false;
            lastDataReceived.Reset();
            chartControl1.Clear();
            // Restores the 59 default signals when something has emptied the live chart, such as
            // testDumpEEPROMToolStripMenuItem_Click.
            if (chartControl1.Data.Count < 1)
            {
                for (int i = 0; i < NUM_SIGNALS; i++)
                {
                    string name;
                    if (i == 2)
                        name = "DIM";
                    else if (i == 1)
                        name = "RESET";
                    else if (i == 0)
                        name = "TEST";
                    else name = String.Format("TEST[{0}]", i - 2);
                    chartControl1.AddData(new ChartData(name, new bool[1]), true);
                }
            }
            try
            {
                string[] ports = SerialPort.GetPortNames();
                if (ports.Length == 0)
                {
                    comInitialized = false;
                    serialNumber = 0;
                    MessageBox.Show("No COM devices existed on your system.  Please make sure the MCP is connected to your computer.", "No COM Ports", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                foreach (string portName in ports)
                {
                    serialNumber = 0;
                    comInitialized = false;
                    COMWrapper.Instance.InitCOM(portName, 9600);
                    if (COMWrapper.Instance.GetPort() != null)
                    {
                        // With a 500 ms read timeout, a byte that arrives unprompted means the
                        // port is already streaming, and the port is reported busy. When no byte
                        // arrives, Read throws TimeoutException, which the empty catch swallows,
                        // and probing goes on.
                        COMWrapper.Instance.GetPort().ReadTimeout = 500;
                        try
                        {
                            if (COMWrapper.Instance.GetPort().Read(new byte[1], 0, 1) >= 0)
                            {
								MessageBox.Show("COM port is busy.  Please try again in a minute.", "COM port busy", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                comInitialized = false;
                                if (COMWrapper.Instance.Connected)
                                    COMWrapper.Instance.GetPort().Dispose();
                                return false;
                            }
                        }
                        catch (Exception) { }
                        // From here on, replies arrive through MainForm_DataReceived on the serial
                        // thread.
                        COMWrapper.Instance.GetPort().DataReceived += new SerialDataReceivedEventHandler(MainForm_DataReceived);
                        comInitialized = true;
                        ReadSerialNumber();
                        // Waits up to 2 s in 1 s steps. serialNumber is assigned before the
                        // handler calls Invoke, so this sleeping UI thread still sees the value
                        // even though the label update is waiting for it.
                        for (int i = 0; i < 2 && serialNumber == 0; i++)
                            Thread.Sleep(1000);
                        // The first port that answers with a serial number is kept. Later ports
                        // are not tried.
                        if (serialNumber != 0)
                            break;
                    }
                }
                if (serialNumber == 0)
                {
                    comInitialized = false;
                    MessageBox.Show("Could not find a valid MCP to connect to via COM.\nPlease check that power is supplied to the MCP.", "No COM Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (serialNumberThread != null)
                        serialNumberThread.Abort();
                    // Background polling that keeps requesting the serial number every second. It
                    // stops when the form closes or when MainForm_DataReceived aborts it after a
                    // reply.
                    serialNumberThread = new Thread(() =>
                    {
                        while (!formClosing)
                        {
                            if (serialNumber == 0)
                                ReadSerialNumber();
                            Thread.Sleep(1000);
                        }
                    });
                    serialNumberThread.Start();
                    return false;
                }
            }
            catch (Exception ex)
            {
                comInitialized = false;
                MessageBox.Show("Could not connect to the COM device.\n" + ex.Message + "\n" + ex.StackTrace, "COM Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // False when no unit answered or an exception occurred.
            return comInitialized;
        }
        #endregion

        #region Tab Control
        /// <summary>
        /// Adds a tab holding a new ChartControl that shares the signal context menu, selects the
        /// tab and returns the chart. realTime only chooses the "Snapshot" or "EEPROM" name prefix.
        /// </summary>
        private ChartControl CreateNewChartInTab(bool realTime = false)
        {
            if (realTime)
                tabControl1.TabPages.Add("Snapshot " + snapshotCount++);
            else tabControl1.TabPages.Add("EEPROM " + dumpCount++);
            TabPage page = tabControl1.TabPages[tabControl1.TabPages.Count - 1];
            page.BackColor = SystemColors.Window;
            page.Padding = new Padding(3);
            page.Margin = new Padding(3);
            ChartControl chart = new ChartControl();
            chart.Dock = DockStyle.Fill;
            chart.MenuStrip = contextMenuStrip1;
            page.Controls.Add(chart);
            tabControl1.SelectedTab = page;
            return chart;
        }
        #endregion

        /// <summary>
        /// About box is shown modeless, owned by this form.
        /// </summary>
        private void aboutButton_Click(object sender, EventArgs e)
        {
            var about = new AboutBox();
            about.StartPosition = FormStartPosition.CenterParent;
            about.Show(this);
        }

        /// <summary>
        /// Fits the chart on the selected tab to all its data. A tab with no chart is ignored.
        /// </summary>
        private void fullViewButton_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                chartControl1.FitGraphs();
                return;
            }

            TabPage tabPage = tabControl1.SelectedTab;
            if (tabPage.Controls.Count == 0)
                return;
            if (tabPage.Controls[0] is ChartControl)
            {
                ((ChartControl)tabPage.Controls[0]).FitGraphs();
            }
        }

        /// <summary>
        /// Returns to the live tab and probes for a unit if the port is not known to be connected.
        /// This is refused while a dump is running, because dump bytes and live frames share the
        /// same handler.
        /// </summary>
        private void realTimeButton_Click(object sender, EventArgs e)
        {
            if (performingDump)
            {
                MessageBox.Show("Cannot enable real-time tracking while an EEPROM dump is being performed.");
                return;
            }
            tabControl1.SelectedIndex = 0;
            dumpComplete = false;
            // Reprobes if the wrapper reports a lost connection, even when comInitialized is still
            // true.
            if (!COMWrapper.Instance.Connected)
                comInitialized = false;
            try
            {
                if (!comInitialized)
                   InitializeCOM();
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem opening the COM port.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Starts a dump without keeping the current live view.
        /// </summary>
        private void dumpButton_Click(object sender, EventArgs e)
        {
            dumpComplete = false;
            totalBytes = 0;
            InitiateEEPROMDump();
        }

        /// <summary>
        /// Copies the live chart into a new Snapshot tab, then starts a dump. If there is no live
        /// time data, the user may choose to dump only.
        /// </summary>
        private void snapshotDumpButton_Click(object sender, EventArgs e)
        {
            dumpComplete = false;
            totalBytes = 0;
            if (chartControl1.Time == null)
            {
                if (MessageBox.Show("There was no data to snapshot!\nWould you like to continue with an EEPROM dump?", "No real-time data", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    InitiateEEPROMDump();
            }
            else
            {
                var chart = CreateNewChartInTab(true);
                // The time array is cloned so that later live appends to chartControl1 do not
                // change the snapshot's time axis.
                chart.Time = (double[])chartControl1.Time.Clone();
                foreach (ChartData data in chartControl1.Data)
                {
                    chart.AddData(new ChartData(data.Name, data.Data, data.Color), true);
                }
                chart.FitGraphs();
                InitiateEEPROMDump();
            }
        }

        /// <summary>
        /// Removes the tab that was right-clicked. The first tab is kept.
        /// </summary>
        private void closeTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedTab == 0)
                return;
            tabControl1.TabPages.RemoveAt(selectedTab);
        }

        private void editTabNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedTab == 0)
                return;
            var dataEdit = new DataEdit();
            dataEdit.StartPosition = FormStartPosition.CenterParent;
            var result = dataEdit.Show(tabControl1.TabPages[selectedTab].Text);
            if (result == DialogResult.OK)
            {
                tabControl1.TabPages[selectedTab].Text = dataEdit.SignalName;
            }
        }

        /// <summary>
        /// Makes the right-clicked tab's chart show the same window as the selected chart. The
        /// window is aligned by its right edge in pixel terms and has the same width. It then
        /// checks that the left edges fall at about the same real time.
        /// </summary>
        private void matchZoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selected = GetSelectedChart();
            var max = selected.GetMaxX();
            var min = selected.GetMinX();
            var maxPx = selected.GetMaxPX();
            if (selectedTab >= tabControl1.TabPages.Count || selectedTab < 0)
                return;
            var page = tabControl1.TabPages[selectedTab];
            if (page == null || page.Controls.Count != 1 || selected.Time == null)
                return;
            var chart = (ChartControl)page.Controls[0];
            // This is the gap between the selected chart's right pixel bound and its right X
            // bound. That gap is applied to the target's right pixel bound to get its new right
            // edge, and the left edge is width below it.
            var scale = maxPx - max;
            var width = max - min;
            scale = chart.GetMaxPX() - scale;
            chart.SetBounds(scale - width, scale);
            // Looks up the time at the new left edge of each chart, using index floor(minX) * 2. A
            // gap of more than 0.6 means the two logs do not overlap there, so the target is
            // refitted and the user is warned.
            var newActual = chart.Time[(int)Math.Floor(chart.GetMinX()) * 2];
            var selectedActual = selected.Time[(int)Math.Floor(selected.GetMinX()) * 2];
            if (Math.Abs(newActual-selectedActual) > 0.6)
            {
                chart.FitGraphs();
                MessageBox.Show("The times could not be aligned due to the plots containing different subsets of data.", "Alignment Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region Processing Functions
        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread. Status and progress updates
        /// therefore go through Invoke, as do the live chart updates.
        /// </summary>
        private void MainForm_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Any incoming data marks the link as up, including bytes that arrive while no probe
            // is running.
            comInitialized = true;
            // Check for dropped bytes first
            if (lastDataReceived.ElapsedMilliseconds > 500 && lastBytes > 0)
            {
                // After more than 500 ms of silence, the bytes left over from the last event
                // belong to an incomplete frame. They are read and discarded so that the next
                // frame starts clean.
                var dropped = new byte[lastBytes];
                COMWrapper.Instance.ReadCustom(dropped);
            }
            var bytesAvailable = COMWrapper.Instance.GetPort().BytesToRead;
            // While the version is pending, a single queued byte is taken as the version reply.
            // The dump is started at once, and the com timer is rearmed at 5 s to watch for
            // stalled data.
            if (bytesAvailable == 1 && requestedVersion)
            {
                rev_1p1 = true;
                var version = new byte[1];
                COMWrapper.Instance.ReadCustom(version);
                Console.WriteLine("Got version " + version[0]);
                requestedVersion = false;
                // rev_1p1 has just been set, so this reply always leads to 0xFD.
                if (rev_1p1)
                    COMWrapper.Instance.WriteCustom(new byte[] { 0xFD });
                else
                    COMWrapper.Instance.WriteCustom(new byte[] { 0xFF });
                // A Windows Forms timer ticks only on the thread that made it, so it is made on the
                // UI thread.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (comTimeoutTimer != null)
                        comTimeoutTimer.Dispose();
                    comTimeoutTimer = new System.Windows.Forms.Timer();
                    comTimeoutTimer.Interval = 5000;
                    comTimeoutTimer.Tick += new EventHandler(comTimeoutTimer_Tick);
                    comTimeoutTimer.Start();
                }));
                return;
            }

            lastDataReceived.Reset();
            lastDataReceived.Start();
            lastBytes = bytesAvailable;
            Console.WriteLine(bytesAvailable);
            // Outside a dump, nothing is read until a full frame is queued. The bytes stay in the
            // port for a later event.
            if (bytesAvailable < 16 && !performingDump)
                return;
            // At most 16 bytes are taken per event. Anything beyond that stays queued, and
            // lastBytes keeps count of it.
            var received = new byte[Math.Min(16, bytesAvailable)];
            COMWrapper.Instance.ReadCustom(received);
            lastBytes -= received.Length;
            bytesAvailable = received.Length;

            // Outside a dump, a frame ending in 0xFF 0xFF is a serial-number reply rather than
            // live data. A frame that is all 0xFF is ignored.
            if (!performingDump && received[15] == 0xFF && received[14] == 0xFF)
            {
                var notEmpty = false;
                for (var i = 0; i < received.Length; i++)
                {
                    if (received[i] != 255)
                        notEmpty = true;
                }
                if (!notEmpty)
                    return;
                int j = 0;
				// Skips leading 0xFF padding, but no further than index 13, so that j+1 stays in
				// the frame.
				for (; j < received.Length-2 && received[j] == 0xFF; j++);
                // Decodes 7 bits per byte, lowest group first. For example, bytes 44 and 2 give 44
                // | (2 << 7) = 300. The two high groups are added only when the third byte is not
                // 0xFF.
                serialNumber = ((received[j]) | (received[j + 1] << 7));
                if (j < received.Length - 4)
                {
                    if (received[j + 2] != 0xFF)
                        serialNumber |= (received[j + 2] << 14) | (received[j + 3] << 21);
                    if (received[j + 4] == 0xFE)
                        version2 = true;
                    else version2 = false;
                }
                else version2 = false;
                // A reply ends the background serial-number polling started by InitializeCOM.
                if (serialNumberThread != null)
                    serialNumberThread.Abort();
                // 0xFFFF is shown as an unprogrammed unit rather than as a number.
                if (serialNumber != 0xFFFF)
                    this.Invoke(new UpdateStatusLabel(UpdateLabel), new object[] { String.Format("Connected to MCP S/N {0}", serialNumber) });
                else
                    this.Invoke(new UpdateStatusLabel(UpdateLabel), new object[] { "Connected to unprogrammed MCP." });
                return;
            }
            if (performingDump)
            {
                // Dump bytes are stored in arrival order. dump was zeroed by InitiateEEPROMDump,
                // so an unfilled part reads as 0.
                for (var i = 0; i < bytesAvailable; i++)
                {
                    dump[dumpLocation++] = received[i];
                    if (dumpLocation == 32767)
                    {
                        // At 32767 bytes, the first 32 records are fed through DecodeData. Each
                        // record is shifted right one byte so its bits sit at bytes 1..8, where
                        // DecodeData expects them.
                        for (var j = 0; j < 512; j += 16)
                        {
                            for (var k = 0; k < 16; k++)
                                buffer[k] = dump[j + k];
                            for (var k = 7; k >= 0; k--)
                                buffer[k + 1] = buffer[k];
                            time.Clear();
                            DecodeData();
                        }
                        chartControl1.FitGraphs();
                        performingDump = false;
                        break;
                    }
                }
                // Integer percent of the 32768-byte array; for example, dumpLocation 16384 reports
                // 50.
                if (percent != 100 * dumpLocation / dump.Length)
                {
                    percent = 100 * dumpLocation / dump.Length;
                    this.Invoke(new UpdateProgressDelegate(UpdateProgress), new object[] { percent });
                }
                // 32751 bytes marks the end of the dump. It is one byte short of the 2047 full
                // records.
                if (dumpLocation == 32751)
                {
                    this.Invoke(new UpdateProgressDelegate(UpdateProgress), new object[] { 100 });
                    Console.WriteLine("Dump complete.");
                    performingDump = false;
                    
                    // If every received byte is zero, the device sent no records, and the parse is
                    // skipped.
                    for (var i = 0; i < dumpLocation; i++)
                    {
                        if (dump[i] != 0)
                            break;
                        if (i == dumpLocation - 1 && dump[i] == 0)
                        {
                            MessageBox.Show("The EEPROM did not contain any flight data.", "EEPROM Dump", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                    int start = 0;
                    int end = 0;
                    for (int i = 0; i < dumpLocation; i += 16)
                    {
                        // Looks for the first record with 0xFF at byte 10 to find where the
                        // written data stops. The wrap check below looks at the first byte of the
                        // following record.
                        if (dump[i + 10] == 0xFF)
                        {
                            start = i;
                            break;
                        }
                    }

                    if (start + 16 < 32752 && dump[start + 16] != 0xFF)
                    {
                        end = start + 16;
                    }

                    var newDump = new byte[dump.Length];
                    // Same rotation as openEEPROMDumpToolStripMenuItem_Click: either the bytes
                    // before the empty record, or all 32752 bytes starting from the record after
                    // it, with the rest filled with 0xFF.
                    int length = end == 0 ? start : 32752;
                    for (int i = 0; i < dump.Length; i++)
                    {
                        newDump[i] = 0xFF;
                    }
                    for (int i = 0; i < length; i++)
                    {
                        newDump[i] = dump[(i + end) % 32752];
                    }
                    dump = newDump;
                    // Parsing creates controls, so it runs on the UI thread.
                    this.Invoke(new MethodInvoker(ParseEEPROMDump));
                    Console.WriteLine("Data started at address {0} and ended at address {1}", end, start);
                }
            }
            else
            {
                // Live mode: a frame starts only at a 0xAA byte. Until one is seen, bytes is still
                // 0, so each stray byte is written to buffer[0] and overwritten by the next.
                for (var i = 0; i < bytesAvailable; i++)
                {
                    buffer[bytes] = received[i];
                    if (performingDump)
                        bytes++;
                    else if ((bytes == 0 && received[i] == 0xAA) || bytes != 0)
                        bytes++;
                    Console.WriteLine(received[i]);
                    if (bytes == 16)
                    {
                        Console.WriteLine("Decode");
                        // The chart belongs to the UI thread, so the frame is decoded and panned
                        // there. Once the window is closing, frames are dropped.
                        if (!formClosing)
                            this.Invoke(new MethodInvoker(() => { DecodeData(); chartControl1.PanRight(); }));
                        // Counting starts again from the next 0xAA once this frame is handed off.
                        bytes = 0;
                    }
                }
            }
        }

        /// <summary>
        /// There are two phases. While the version reply is still pending, the dump is started
        /// without it: 0xFD if rev_1p1 is set, else 0xFF. After that, while the dump runs, the tick
        /// raises an error once no data has arrived for more than 4 s, and otherwise checks again.
        /// </summary>
        private void comTimeoutTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick does not fire again while a message box or a restart is in
            // progress.
            comTimeoutTimer.Stop();
            if (requestedVersion)
            {
                if (rev_1p1)
                    COMWrapper.Instance.WriteCustom(new byte[] { 0xFD });
                else
                    COMWrapper.Instance.WriteCustom(new byte[] { 0xFF });
                // Starting the dump from here needs the same 56 s cap and 5 s stall checks that
                // the reply path sets up.
                if (dumpTimeoutTimer != null)
                    dumpTimeoutTimer.Dispose();
                dumpTimeoutTimer = new System.Windows.Forms.Timer();
                dumpTimeoutTimer.Interval = 56000;
                dumpTimeoutTimer.Tick += new EventHandler(dumpTimeoutTimer_Tick);
                dumpTimeoutTimer.Start();
                if (comTimeoutTimer != null)
                    comTimeoutTimer.Dispose();
                comTimeoutTimer = new System.Windows.Forms.Timer();
                comTimeoutTimer.Interval = 5000;
                comTimeoutTimer.Tick += new EventHandler(comTimeoutTimer_Tick);
                comTimeoutTimer.Start();
                requestedVersion = false;
                dumpButton.Enabled =
                snapshotDumpButton.Enabled = false;
            }
            else if (performingDump && lastDataReceived.ElapsedMilliseconds > 4000)
            {
                if (dumpTimeoutTimer != null)
                    dumpTimeoutTimer.Stop();
                // Choosing No here stops the dump, re-enables the buttons and reprobes the ports.
                if (MessageBox.Show("An error occurred while receiving the EEPROM data.  Would you like to retry?", "EEPROM Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    InitiateEEPROMDump();
                else
                {
                    this.Invoke(new MethodInvoker(EnableDumpButtons));
                    dumpComplete = true;
                    performingDump = false;
                    comInitialized = false;
                    ResetStatusBar();
                    InitializeCOM();
                }
            }
            else if (performingDump)
                comTimeoutTimer.Start();
        }

        /// <summary>
        /// Fires 56 s after a dump starts. If the dump has not finished by then, the user is asked
        /// whether to retry.
        /// </summary>
        private void dumpTimeoutTimer_Tick(object sender, EventArgs e)
        {
            dumpTimeoutTimer.Stop();
            if (dumpComplete)
                return;
            if (MessageBox.Show("An error occurred while receiving the EEPROM data.  Would you like to retry?", "EEPROM Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                InitiateEEPROMDump();
            else
            {
                this.Invoke(new MethodInvoker(EnableDumpButtons));
                dumpComplete = true;
                performingDump = false;
                ResetStatusBar();
                InitializeCOM();
            }
        }

        /// <summary>
        /// Touches controls, so callers on other threads go through Invoke.
        /// </summary>
        private void ResetStatusBar()
        {
            toolStripProgressBar1.Value = 0;
            toolStripStatusLabel1.Text = "Not Connected";
            dumpButton.Enabled = true;
            snapshotDumpButton.Enabled = true;
        }

        private void VerifyDump()
        {
        }

        /// <summary>
        /// Turns dump into a new EEPROM tab. Record 0 is skipped, and parsing stops at the first
        /// record whose byte 15 is 0xFF. Gaps between record times are filled with copies of the
        /// earlier record, so there is one sample per timer tick.
        /// </summary>
        private void ParseEEPROMDump()
        {
            VerifyDump();
            ChartControl chart = CreateNewChartInTab();
            dumpComplete = true;
            var timeValues = new List<int>();
            var length = 0;
            // This local shadows the field that DecodeData uses, so parsing a dump leaves the live
            // decoder's state alone.
            var lastTime = 0;
            for (var i = 1; i < dump.Length / 16; i++)
            {
                if (dump[i * 16 + 15] == 0xFF)
                    break;
				// Bytes 9..11 form a little-endian 24-bit tick count.
				var timer = dump[i*16+9] + dump[i*16+10]*256 + dump[i*16+11]*256*256;
				timeValues.Add(timer);
                // The first pass only counts samples. A record with timer 0, or the first record,
                // adds one sample; any other adds one sample per tick since the previous record.
                // For example, timers 1, 3 and 4 give 1 + 2 + 1 = 4 samples.
                if (timer == 0 || i == 1)
                    length++;
				else
				{
					for (var j = lastTime + 1; j < timer; j++)
						length++;
					length++;
				}
                lastTime = timer;
            }
            if (length < 0) return;
            var time = new double[length];
            var bits = new bool[NUM_SIGNALS][];
            for (var i = 0; i < bits.Length; i++)
            {
                bits[i] = new bool[length];
            }
            var dumpCounter = 0;
			var previousTimer = 0;
            for (var i = 1; i < dump.Length / 16; i++)
            {
                if (dump[i * 16 + 15] == 0xFF)
                    break;
                var timer = dump[i * 16 + 9] + dump[i * 16 + 10] * 256 + dump[i * 16 + 11] * 256 * 256;
                // The second pass fills exactly the slots the first pass counted, using the same
                // rules.
                if (timer == 0 || i == 1)
                {
                    for (int j = 0; j < NUM_SIGNALS; j++)
                    {
                        // Signal j is bit j % 8 of byte j / 8 in the record, so signal 10 is bit 2
                        // of byte 1.
                        bits[j][dumpCounter] = ((dump[i * 16 + j / 8] >> (j % 8)) & 1) == 1;
                    }
                    time[dumpCounter++] = timer * ChartControl.sampleTime;
                    previousTimer = timer;
                }
                else
                {
                    // The ticks missing between two records repeat the previous record's bits.
                    // Their times are the missing tick numbers times sampleTime.
                    for (var j = previousTimer + 1; j < timer; j++)
                    {
                        for (int k = 0; k < NUM_SIGNALS; k++)
                        {
                            bits[k][dumpCounter] = ((dump[(i - 1) * 16 + k / 8] >> (k % 8)) & 1) == 1;
                        }
                        time[dumpCounter++] = j * ChartControl.sampleTime;
                    }
					for (int k = 0; k < NUM_SIGNALS; k++)
					{
						bits[k][dumpCounter] = ((dump[i * 16 + k / 8] >> (k % 8)) & 1) == 1;
					}
					time[dumpCounter++] = timer * ChartControl.sampleTime;
					previousTimer = timer;
                }
            }
            chart.Time = time;
            for (int i = 0; i < NUM_SIGNALS; i++)
            {
                // Signal names and colors come from the live chart where it has that signal. Any
                // other signal gets the default name and DodgerBlue.
                var name = chartControl1.Data != null && chartControl1.Data.Count > i ? chartControl1.Data[i].Name : "";
                var color = name == "" ? Color.DodgerBlue : chartControl1.Data[i].Color;
                if (name == "")
                {
                    if (i == 2)
                        name = "DIM";
                    else if (i == 1)
                        name = "RESET";
                    else if (i == 0)
                        name = "TEST";
                    else name = String.Format("TEST[{0}]", i - 2);
                }
                chart.AddData(new ChartData(String.Format(name, i), bits[i], color), true);
            }
            chart.FitGraphs();
            // Called on the UI thread, where Invoke runs the delegate directly.
            this.Invoke(new ButtonEnableDelegate(EnableDumpButtons));
        }

        private void EnableDumpButtons()
        {
            dumpButton.Enabled =
            snapshotDumpButton.Enabled = true;
        }

        /// <summary>
        /// Appends the frame in buffer to the live chart. The bits are in bytes 1..8 and the 24-bit
        /// tick count in bytes 9..11. A tick count of 1 ends a capture, and later times then
        /// restart from 0.
        /// </summary>
        private void DecodeData()
        {
            bytes = 0;
            int time = buffer[9] + buffer[10] * 256 + buffer[11] * 256 * 256;
            Console.WriteLine("Decode at time {0}", time);
            // Check for EOF
            bool eof = (time == 1);
            // The first frame creates two samples with the same bits, at ticks time-1 and time, so
            // there is a line to draw. It also sets this.lastTime.
            if (chartControl1.Time == null) // First capture
            {
                var newTime = new double[2];
                var bits = new bool[NUM_SIGNALS][];
                for (int j = 0; j < bits.Length; j++)
                {
                    bits[j] = new bool[2];
                }
                newTime[0] = (time - 1) * ChartControl.sampleTime;
                newTime[1] = (time * ChartControl.sampleTime);
                for (int j = 0; j < NUM_SIGNALS; j++)
                {
                    bits[j][0] = ((buffer[j / 8 + 1] >> (j % 8)) & 1) == 1;
                    bits[j][1] = ((buffer[j / 8 + 1] >> (j % 8)) & 1) == 1;
                }
                chartControl1.Time = newTime;

                for (int j = 0; j < NUM_SIGNALS; j++)
                {
                    if (chartControl1.Data.Count <= j)
                    {
                        string name;
                        if (j == 2)
                            name = "DIM";
                        else if (j == 1)
                            name = "RESET";
                        else if (j == 0)
                            name = "TEST";
                        else name = String.Format("TEST[{0}]", j - 2);
                        chartControl1.AddData(new ChartData(String.Format(name, j), bits[j]), true);
                    }
                    else
                        chartControl1.Data[j].Data = bits[j];
                }
                this.lastTime = time;
                return;
            }
            else
            {
                // For a later frame, time becomes the number of ticks since the last frame. For
                // example, lastTime 100 and a frame at 103 give 3 new samples, and lastTime
                // becomes 103.
                if (time != 0 && this.lastTime < time)
                {
                    int next = time;
                    time -= this.lastTime;
                    this.lastTime = next;
                }
                // A zero tick or the end marker adds one sample and resets lastTime, so the next
                // frame is measured from 0.
                if (time == 0 || eof)
                {
                    lastTime = 0;
                    time = 1;
                }
                // Add new time values
                Console.WriteLine(lastTime);
                var newTime = new double[chartControl1.Time.Length + time];
                for (int j = 0; j < chartControl1.Time.Length; j++)
                    newTime[j] = chartControl1.Time[j];
                // New times carry on one sampleTime after the last one. After the end marker they
                // restart at 0.
                var t = eof ? 0 : newTime[chartControl1.Time.Length - 1] + ChartControl.sampleTime;
                for (int j = chartControl1.Time.Length; j < newTime.Length; j++)
                {
                    newTime[j] = t;
                    t += ChartControl.sampleTime;
                }

                var bits = new bool[chartControl1.Data.Count][];
                for (var i = 0; i < bits.Length; i++)
                {
                    bits[i] = new bool[time];
                }
                // Every new sample except the last copies each signal's last value. Only the final
                // sample takes the frame's bits, so a jump of several ticks appears as a flat
                // line, then a step.
                for (var i = 0; i < time; i++)
                {
                    for (var j = 0; j < bits.Length; j++)
                    {
                        bits[j][i] = chartControl1.Data[j].Data[chartControl1.Data[j].Data.Length - 1];
                    }
                }
                for (int j = 0; j < bits.Length; j++)
                {
                    bits[j][time - 1] = ((buffer[j / 8 + 1] >> (j % 8)) & 1) == 1;
                }

                chartControl1.Time = newTime;
                for (int i = 0; i < bits.Length; i++)
                    chartControl1.AppendData(i, bits[i]);
            }
        }
        #endregion

        /// <summary>
        /// Raising this flag ends the polling threads and stops frames from being passed to the UI
        /// thread.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            formClosing = true;
        }

        /// <summary>
        /// Read by COMStatusThread, the serial-number retry thread and the data handler, so it is
        /// volatile.
        /// </summary>
        private volatile bool formClosing = false;
        /// <summary>
        /// Once a second, checks whether the wrapper has lost a connection that was marked as up.
        /// If so, it resets the link and dump state and the status bar, so the next action probes
        /// again.
        /// </summary>
        private void COMStatusThread()
        {
            while (!formClosing)
            {
                if (!COMWrapper.Instance.Connected && comInitialized)
                {
                    comInitialized = false;
                    this.Invoke(new ResetStatus(ResetStatusBar));
                    performingDump = false;
                    requestedVersion = false;
                    serialNumber = 0;
                    if (dumpTimeoutTimer != null)
                        dumpTimeoutTimer.Dispose();
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Delegate types used with Invoke to run UI updates from the serial and polling threads.
        /// </summary>
        private delegate void ButtonEnableDelegate();
        private delegate void ResetStatus();
        private delegate void UpdateInteractions(bool enabled);
        private delegate void UpdateProgressDelegate(int value);
        private delegate void UpdateStatusLabel(string text);
    }
}
