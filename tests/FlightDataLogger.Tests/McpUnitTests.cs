/*
 * Drives the jobs that talk over COMWrapper's port: live tracking, EEPROM dumps, snapshots,
 * serial-number writes and the Test menu. Each App is built from an EEPROM image, either
 * ThreeRecords, an erased image filled with PutRecord, or a zeroed array, and the unit answers
 * from that image. The jobs finish after the click returns, so every check first waits on the
 * status text, a tab, the chart or the port.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FlightDataLogger.Tests
{
    /// <summary>
    /// The jobs that talk to the MCP unit on the serial port.
    /// </summary>
    public class McpUnitTests
    {
        // Records 1 to 3 count 4, 5 and 8 (6 and 7 missing) with TEST, RESET and DIM on in turn.
        static readonly byte[] ThreeRecords = App.Image(0, 0, 4, 0, 5, 1, 8, 2);

        static void WaitForStatus(App app, string status)
        {
            App.Wait(() => app.Status == status, "the status " + status);
        }

        /// <summary>
        /// Tabs are found by their text, since their indexes depend on which other tabs a test has
        /// opened.
        /// </summary>
        static void WaitForTab(App app, string name)
        {
            App.Wait(() => app.Ui(() => app.Tabs.TabPages.Cast<TabPage>().Any(t => t.Text == name)), "the tab " + name);
        }

        static ChartControl ChartOf(App app, string tab)
        {
            return app.Ui(() => (ChartControl)app.Tabs.TabPages.Cast<TabPage>().Single(t => t.Text == tab).Controls[0]);
        }

        /// <summary>
        /// Test > Test COM, taking the port that COMList offers.
        /// </summary>
        static void TestCom(App app)
        {
            app.Click("testCOMToolStripMenuItem");
            // Pressing OK accepts COMList's selection, after which the job reports COM1.
            App.Press(App.WaitForForm<COMList>(), "OK");
            WaitForStatus(app, "Connected to COM1");
        }

        [Fact]
        public void RealTimeTrackShowsTheSerialNumberAndAppendsLiveSamplesOrRetriesUntilExit()
        {
            using (var app = new App(ThreeRecords))
            {
                // Live frames change the chart on the UI thread alone.
                Control.CheckForIllegalCrossThreadCalls = true;
                app.Click("realTimeButton");
                App.Wait(() => app.RealTimeChart.Time != null && app.RealTimeChart.Time.Length >= 6, "six live samples");
                Control.CheckForIllegalCrossThreadCalls = false;
                Assert.Matches(new Regex(@"^Connected to (MCP S/N \d+|unprogrammed MCP\.)$"), app.Status);
                var chart = app.RealTimeChart;
                // Live times start at 1.5 s; RESET holds from 2.5 to 3.5 s across the missing
                // counters 6 and 7, and DIM comes on at 4.0 s.
                Assert.Equal(new[] { 1.5, 2.0, 2.5, 3.0, 3.5, 4.0 }, chart.Time.Take(6));
                Assert.Equal(new[] { true, true, false, false, false, false }, chart.Data[0].Data.Take(6));
                Assert.Equal(new[] { false, false, true, true, true, false }, chart.Data[1].Data.Take(6));
                Assert.Equal(new[] { false, false, false, false, false, true }, chart.Data[2].Data.Take(6));
                App.Wait(() => chart.GetMaxX() == chart.GetMaxPX(), "the chart to follow the newest sample");
            }
            using (var app = new App())
            {
                // A port that cannot be opened (the unit's image is missing): the retry thread
                // asks on until the program exits.
                Environment.SetEnvironmentVariable("MCP_EEPROM", App.TempFile("missing.txt"));
                app.Click("realTimeButton");
                App.Press(App.WaitForMessageBox("No COM Connection"), "OK");
                App.Wait(() => app.Field<Thread>("serialNumberThread") != null, "the retry thread");
                var retry = app.Field<Thread>("serialNumberThread");
                Assert.True(app.Exit());
                // Exit has to end the retry thread too, or this wait fails.
                App.Wait(() => !retry.IsAlive, "the retry thread to end", 5);
            }
        }

        [Fact]
        public void ConnectionWatcherResetsTheStatusWhenThePortIsLost()
        {
            using (var app = new App(ThreeRecords))
            {
                app.Click("realTimeButton");
                App.Wait(() => app.Status.StartsWith("Connected to"), "the connection");
                // Closing the port under the app mimics a lost unit; the watcher then resets the
                // status.
                COMWrapper.Instance.GetPort().Close();
                WaitForStatus(app, "Not Connected");
            }
        }

        [Fact]
        public void DumpMcpEEPROMRefusesRealTimeTrackAndUnwindsTheRingOrReportsAnEmptyEEPROM()
        {
            // The ring has wrapped: record 3 is the write position, records 4 to 2046 the oldest
            // (counting from 1), records 0 to 2 the newest: 2044, then 2050 after a gap, then a
            // restart at 0. Record 4, the oldest, is not parsed.
            var eeprom = App.ErasedEEPROM();
            // Record r gets counter r − 3, so records 5 to 2046 count 2 to 2043; record 5, the
            // first parsed, has signal 0 on and the rest signal 3.
            for (int record = 4; record <= 2046; record++)
                App.PutRecord(eeprom, record, record - 3, record == 5 ? 0 : 3);
            App.PutRecord(eeprom, 0, 2044, 7);
            App.PutRecord(eeprom, 1, 2050, 8);
            App.PutRecord(eeprom, 2, 0, 9);
            using (var app = new App(eeprom))
            {
                app.Click("dumpButton");
                // Clicked while the dump is still running, so real-time tracking is refused.
                app.Click("realTimeButton");
                var refused = App.WaitForMessageBox("");
                Assert.Equal("Cannot enable real-time tracking while an EEPROM dump is being performed.", App.MessageOf(refused));
                App.Press(refused, "OK");
                WaitForTab(app, "EEPROM 0");
                var chart = ChartOf(app, "EEPROM 0");
                // Counters 2 to 2050 give 2049 samples with the gap filled, and the restart at 0
                // adds one more: 2050.
                Assert.Equal(2050, chart.Time.Length);
                Assert.Equal(new[] { 1.0, 1.5 }, chart.Time.Take(2));
                // Index k holds counter k + 2 at (k + 2) × 0.5 s, so index 2041 is counter 2043 at
                // 1021.5 s, index 2048 is counter 2050 at 1025 s, and index 2049 is the restart.
                Assert.Equal(new[] { 1021.5, 1022, 1022.5, 1023, 1023.5, 1024, 1024.5, 1025, 0 }, chart.Time.Skip(2041));
                Assert.Equal(new[] { true, false }, chart.Data[0].Data.Take(2));
                // The samples of the gap hold the levels of the record before it.
                Assert.Equal(new[] { true, true, true, true, true, true, false, false }, chart.Data[7].Data.Skip(2042));
                Assert.Equal(new[] { false, false, false, false, false, false, true, false }, chart.Data[8].Data.Skip(2042));
                Assert.True(chart.Data[9].Data.Last());
                App.Wait(() => app.Ui(() => app.Field<Button>("dumpButton").Enabled), "the dump buttons");
            }
            using (var app = new App(new byte[32768]))
            {
                app.Click("dumpButton");
                var box = App.WaitForMessageBox("EEPROM Dump");
                Assert.Equal("The EEPROM did not contain any flight data.", App.MessageOf(box));
                App.Press(box, "OK");
                Assert.Equal(1, app.Ui(() => app.Tabs.TabCount));
            }
        }

        [Fact]
        public void SnapshotAndDumpCopiesTheRealTimeChartThenDumpsOrAsksWithoutData()
        {
            using (var app = new App(ThreeRecords))
            {
                app.Click("snapshotDumpButton");
                var box = App.WaitForMessageBox("No real-time data");
                // Answering No skips the dump, so no tab is added.
                App.Press(box, "No");
                Assert.Equal(1, app.Ui(() => app.Tabs.TabCount));

                app.Click("realTimeButton");
                App.Wait(() => app.RealTimeChart.Time != null && app.RealTimeChart.Time.Length >= 3, "live samples");
                app.Click("snapshotDumpButton");
                WaitForTab(app, "Snapshot 0");
                var snapshot = ChartOf(app, "Snapshot 0");
                // The snapshot copies the real-time chart's times from 1.5 s, while the dump that
                // follows reads the records themselves: counters 4 to 8 at 2.0 to 4.0 s.
                Assert.Equal(new[] { 1.5, 2.0, 2.5 }, snapshot.Time.Take(3));
                Assert.Equal(59, snapshot.Data.Count);
                WaitForTab(app, "EEPROM 0");
                Assert.Equal(new[] { 2.0, 2.5, 3.0, 3.5, 4.0 }, ChartOf(app, "EEPROM 0").Time);
            }
        }

        [Fact]
        public void EditSerialNumberWritesTheNumberAndReadsItBack()
        {
            using (var app = new App(ThreeRecords))
            {
                app.Click("editSerialNumberToolStripMenuItem");
                var confirm = App.WaitForForm<EditControl>();
                App.Press(confirm, "OK");
                // The first EditControl only confirms; the second, a different form, holds the
                // number.
                var edit = App.WaitForForm<EditControl>(f => f != confirm);
                var number = edit.Controls.OfType<NumericUpDown>().Single();
                Assert.Equal(268435455, app.Ui(() => number.Maximum));
                app.Ui(() => number.Value = 200000);
                App.Press(edit, "OK");
                WaitForStatus(app, "Connected to MCP S/N 200000");
            }
        }

        [Fact]
        public void EditComPortConnectsToTheUnit()
        {
            using (var app = new App(ThreeRecords))
            {
                app.Click("editCOMPortToolStripMenuItem");
                App.Wait(() => app.Status.StartsWith("Connected to"), "the connection");
                Assert.True(COMWrapper.Instance.Connected);
            }
        }

        [Fact]
        public void TestRtsRaisesRtsThenDropsIt()
        {
            using (var app = new App(ThreeRecords))
            {
                app.Click("testRTSToolStripMenuItem");
                App.Wait(() => COMWrapper.Instance.GetPort() != null && COMWrapper.Instance.GetPort().RtsEnable, "RTS on");
                App.Wait(() => !COMWrapper.Instance.GetPort().RtsEnable, "RTS off");
            }
        }

        [Fact]
        public void TestComPicksThePortThroughComList()
        {
            using (var app = new App(ThreeRecords))
            {
                TestCom(app);
                Assert.Empty(app.RealTimeChart.Data);
                Assert.True(COMWrapper.Instance.Connected);
            }
        }

        [Fact]
        public void TestMenuWritesThenReadsSerialNumber739()
        {
            using (var app = new App(ThreeRecords))
            {
                app.Click("writeSerialNumberToolStripMenuItem");
                app.Click("readSerialNumberToolStripMenuItem");
                WaitForStatus(app, "Connected to MCP S/N 739");
            }
        }

        [Fact]
        public void FirstCaptureAfterTheSignalListWasClearedAddsAllSignals()
        {
            using (var app = new App(ThreeRecords))
            {
                TestCom(app);
                app.Click("readSerialNumberToolStripMenuItem");
                // The first live frame after the list was emptied brings back all 59 default
                // signals; it holds two samples, with TEST on and RESET off in both.
                App.Wait(() => app.RealTimeChart.Time != null, "the first live frame");
                var data = app.RealTimeChart.Data;
                Assert.Equal(59, data.Count);
                Assert.Equal(new[] { "TEST", "RESET", "DIM", "TEST[1]" }, data.Take(4).Select(d => d.Name));
                Assert.Equal(new[] { true, true }, data[0].Data);
                Assert.Equal(new[] { false, false }, data[1].Data);
            }
        }

        [Fact]
        public void TestDumpEEPROMOpensAnEepromTab()
        {
            using (var app = new App(ThreeRecords))
            {
                TestCom(app);
                app.Click("testDumpEEPROMToolStripMenuItem");
                WaitForTab(app, "EEPROM 0");
                Assert.Equal(new[] { 2.0, 2.5, 3.0, 3.5, 4.0 }, ChartOf(app, "EEPROM 0").Time);
            }
        }
    }
}
