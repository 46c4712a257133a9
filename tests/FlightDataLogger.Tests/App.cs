using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlightDataLogger.Tests
{
    /// <summary>
    /// Starts the program through its entry point on a thread of its own, as Program starts it, and
    /// drives its window, menus and dialogs. Exiting it closes the serial port first.
    /// </summary>
    sealed class App : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public readonly MainForm Form;
        readonly Thread thread;

        /// <param name="eeprom">The MCP unit's EEPROM image, read when the program opens the port.</param>
        public App(byte[] eeprom = null)
        {
            Environment.SetEnvironmentVariable("MCP_EEPROM", eeprom == null ? null : WriteImage(eeprom));
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            thread = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true; //a program that a failed test left stuck does not keep the test run alive
            thread.Start();
            Form = (MainForm)WaitForForm(f => f is MainForm && f.Visible && !before.Contains(f));
        }

        public static T Field<T>(object target, string name)
        {
            Type type = target.GetType();
            while (type.GetField(name, Private) == null)
                type = type.BaseType;
            return (T)type.GetField(name, Private).GetValue(target);
        }

        public T Field<T>(string name)
        {
            return Field<T>(Form, name);
        }

        public T Ui<T>(Func<T> function)
        {
            return (T)Form.Invoke(function);
        }

        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public ChartControl RealTimeChart { get { return Field<ChartControl>("chartControl1"); } }
        public TabControl Tabs { get { return Field<TabControl>("tabControl1"); } }
        public string Status { get { return Ui(() => Field<ToolStripStatusLabel>("toolStripStatusLabel1").Text); } }
        public ChartControl SelectedChart { get { return Ui(() => (ChartControl)Tabs.SelectedTab.Controls[0]); } }

        /// <summary>
        /// Clicks a button or menu item of the main window without waiting for what it opens.
        /// Form.EndInvoke of the result waits for the click and throws what it threw.
        /// </summary>
        public IAsyncResult Click(string name)
        {
            return Form.BeginInvoke((Action)(() =>
            {
                object control = Field<object>(name);
                if (control is ToolStripItem)
                    ((ToolStripItem)control).PerformClick();
                else
                    ((Button)control).PerformClick();
            }));
        }

        /// <summary>
        /// A right click on tab index, which opens the tab context menu.
        /// </summary>
        public void RightClickTab(int index)
        {
            Ui(() =>
            {
                Rectangle r = Tabs.GetTabRect(index);
                MainFormCall("tabControl1_MouseUp", Tabs, new MouseEventArgs(MouseButtons.Right, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
            });
        }

        public void MainFormCall(string method, params object[] args)
        {
            typeof(MainForm).GetMethod(method, Private).Invoke(Form, args);
        }

        /// <summary>
        /// Test > Open EEPROM Dump with the given image; returns the chart of the new tab.
        /// </summary>
        public ChartControl OpenEEPROMDump(byte[] eeprom)
        {
            int tabs = Ui(() => Tabs.TabCount);
            Click("openEEPROMDumpToolStripMenuItem");
            ChooseFile(WriteImage(eeprom));
            Wait(() => Ui(() => Tabs.TabCount) == tabs + 1, "the EEPROM tab");
            return SelectedChart;
        }

        /// <summary>
        /// Hovers over signal index of chart, then right-clicks it when asked to.
        /// </summary>
        public static void PointAtSignal(ChartControl chart, int index, bool rightClick = false)
        {
            int x = chart.Width / 2, y = 20 + (int)((index + 0.5) * chart.iHeight / chart.Data.Count);
            Mouse(chart, "OnMouseMove", MouseButtons.None, x, y);
            if (rightClick)
                Mouse(chart, "OnMouseUp", MouseButtons.Right, x, y);
        }

        public static void Mouse(Control control, string method, MouseButtons button, int x, int y)
        {
            control.Invoke((Action)(() => typeof(Control).GetMethod(method, Private).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) })));
        }

        public static void Key(Control control, Keys key)
        {
            control.Invoke((Action)(() => typeof(Control).GetMethod("ProcessCmdKey", Private).Invoke(control, new object[] { new Message(), key })));
        }

        public static void Type(Control control, char key)
        {
            control.Invoke((Action)(() => typeof(Control).GetMethod("OnKeyPress", Private).Invoke(control, new object[] { new KeyPressEventArgs(key) })));
        }

        public static void Wait(Func<bool> condition, string what, int seconds = 30)
        {
            for (Stopwatch sw = Stopwatch.StartNew(); !condition(); Thread.Sleep(50))
                if (sw.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("Waited in vain for " + what);
        }

        public static Form WaitForForm(Func<Form, bool> match, int seconds = 30)
        {
            Form found = null;
            Wait(() =>
            {
                try { found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => match(f)); }
                catch (InvalidOperationException) { } //the list changed while it was read
                return found != null;
            }, "a window", seconds);
            return found;
        }

        public static T WaitForForm<T>(Func<T, bool> match = null) where T : Form
        {
            return (T)WaitForForm(f => f is T && f.Visible && (match == null || match((T)f)));
        }

        public static Form WaitForMessageBox(string caption)
        {
            return WaitForForm(f => f.GetType().Name == "MessageBoxForm" && f.Text == caption);
        }

        public static string MessageOf(Form box)
        {
            return (string)box.GetType().GetProperty("UIAMessage", Private).GetValue(box);
        }

        /// <summary>
        /// Presses the button of a dialog that shows text ("OK", "Yes", "No", ...).
        /// </summary>
        public static void Press(Form dialog, string text)
        {
            Button button = (Button)dialog.Invoke((Func<Button>)(() => dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text)));
            Click(button);
        }

        /// <summary>
        /// Clicks a dialog's button once the dialog is ready for it.
        /// </summary>
        static void Click(Button button)
        {
            Wait(() => (bool)button.Invoke((Func<bool>)(() => button.CanSelect)), "the button " + button.Text);
            button.Invoke((Action)button.PerformClick);
        }

        Form lastDialog; //the last common dialog answered, which may not be hidden yet

        CommonDialog WaitForCommonDialog<T>() where T : CommonDialog
        {
            lastDialog = WaitForForm(f => f.GetType().Name == "DialogForm" && f.Visible && f != lastDialog && Field<object>(f, "owner") is T);
            return Field<CommonDialog>(lastDialog, "owner");
        }

        /// <summary>
        /// Types a path into the open or save file dialog and confirms it.
        /// </summary>
        public void ChooseFile(string path)
        {
            CommonDialog dialog = WaitForCommonDialog<FileDialog>();
            Ui(() => Field<ComboBox>(dialog, "fileNameComboBox").Text = path);
            Click(Field<Button>(dialog, "openSaveButton"));
            Wait(() => !lastDialog.Visible, "the file dialog to close");
        }

        public void ChooseColor(Color color)
        {
            CommonDialog dialog = WaitForCommonDialog<ColorDialog>();
            Ui(() => typeof(ColorDialog).GetMethod("UpdateControls", Private).Invoke(dialog, new object[] { color }));
            Click(Field<Button>(dialog, "okButton"));
        }

        /// <summary>
        /// File > Exit, after the port is closed and the connection watcher has seen it. True when
        /// the program has ended.
        /// </summary>
        public bool Exit()
        {
            COMWrapper.Instance.KillCOM();
            Wait(() => !Field<bool>("comInitialized"), "the watcher to see the closed port");
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Visible).ToArray())
                dialog.Invoke((Action)dialog.Close); //left open by a failed test
            Click("exitToolStripMenuItem");
            return thread.Join(10000);
        }

        public void Dispose()
        {
            if (thread.IsAlive)
                Exit();
        }

        public static string TempFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// An EEPROM image as the unit holds it, one decimal byte per line.
        /// </summary>
        public static string WriteImage(byte[] eeprom)
        {
            string path = TempFile("eeprom.txt");
            File.WriteAllLines(path, eeprom.Select(b => b.ToString()));
            return path;
        }

        public static byte[] ErasedEEPROM()
        {
            return Enumerable.Repeat((byte)0xFF, 32768).ToArray();
        }

        /// <summary>
        /// Writes one 16-byte record: the listed signals on, the sample counter at bytes 9-11.
        /// </summary>
        public static void PutRecord(byte[] eeprom, int record, int counter, params int[] signalsOn)
        {
            int at = record * 16;
            for (int i = 0; i < 16; i++)
                eeprom[at + i] = 0;
            foreach (int j in signalsOn)
                eeprom[at + j / 8] |= (byte)(1 << (j % 8));
            eeprom[at + 9] = (byte)counter;
            eeprom[at + 10] = (byte)(counter >> 8);
            eeprom[at + 11] = (byte)(counter >> 16);
        }

        /// <summary>
        /// Records 0.. hold (counter, signal on) pairs in turn; the rest is erased.
        /// </summary>
        public static byte[] Image(params int[] counterAndSignal)
        {
            byte[] eeprom = ErasedEEPROM();
            for (int i = 0; i < counterAndSignal.Length / 2; i++)
                PutRecord(eeprom, i, counterAndSignal[2 * i], counterAndSignal[2 * i + 1]);
            return eeprom;
        }
    }
}
