/*
 * Drives the program through its File menu and checks the results: an EEPROM dump image opened
 * into a tab, a log saved and reopened, a configuration saved and applied, and CSV exports. Each
 * test owns an App for its using block and mostly starts from a chart whose times and levels are
 * known. A menu click comes before ChooseFile, whose path answers the dialog the click opens, and
 * results are then read from the charts or from the written file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace FlightDataLogger.Tests
{
    public class FileTests
    {
        // Counters 2, 5 (3 and 4 missing) and a restart at 0; record 0 is not parsed.
        static readonly byte[] GapAndRestart = App.Image(0, 0, 2, 0, 5, 1, 0, 2, 1, 58);

        /// <summary>
        /// Turns a string such as "110" into true, true, false, one sample per character; any
        /// character but '1' counts as false.
        /// </summary>
        static bool[] Bits(string samples)
        {
            return samples.Select(c => c == '1').ToArray();
        }

        [Fact]
        public void OpenEEPROMDumpFillsGapsAndRestartsTheTimeline()
        {
            using (var app = new App())
            {
                var chart = app.OpenEEPROMDump(GapAndRestart);
                Assert.Equal("EEPROM 0", app.Ui(() => app.Tabs.SelectedTab.Text));
                // Each counter step is half a second: counters 2 and 5 give 1.0 and 2.5 s, the
                // missing 3 and 4 become filled samples at 1.5 and 2.0, and the restart begins
                // again at 0 rather than continuing upward.
                Assert.Equal(new[] { 1.0, 1.5, 2.0, 2.5, 0, 0.5 }, chart.Time);
                Assert.Equal(59, chart.Data.Count);
                // Signal 0 stays on through the two filled samples, which keep the levels of the
                // record before them, until signal 1's record at 2.5 s.
                Assert.Equal(Bits("111000"), chart.Data[0].Data);
                Assert.Equal(Bits("000100"), chart.Data[1].Data);
                Assert.Equal(Bits("000010"), chart.Data[2].Data);
                Assert.Equal(Bits("000001"), chart.Data[58].Data);
            }
        }

        [Fact]
        public void SaveLogThenOpenLogRestoresNamesColoursSamplesAndTimes()
        {
            using (var app = new App())
            {
                var saved = app.OpenEEPROMDump(GapAndRestart);
                // These values differ from signal 3's defaults, so the comparison after reopening
                // can pass only if Save Log wrote them.
                app.Ui(() => { saved.Data[3].Name = "GEAR"; saved.Data[3].Color = Color.FromArgb(1, 2, 3); });
                string path = App.TempFile("flight.mlg");
                app.Click("saveLogToolStripMenuItem");
                app.ChooseFile(path);
                app.Click("openLogToolStripMenuItem");
                app.ChooseFile(path);
                // The log opens as a third tab; waiting for it keeps SelectedChart from being read
                // before the log has loaded.
                App.Wait(() => app.Ui(() => app.Tabs.TabCount) == 3, "the log tab");
                var opened = app.SelectedChart;
                Assert.EndsWith("flight.mlg", app.Ui(() => app.Tabs.SelectedTab.Text));
                Assert.Equal(saved.Time, opened.Time);
                Assert.Equal(saved.Data.Select(d => d.Name), opened.Data.Select(d => d.Name));
                // Compared through ToArgb because Color equality also compares name and
                // known-colour state, which a colour read back from a file need not share with one
                // built by FromArgb.
                Assert.Equal(saved.Data.Select(d => d.Color.ToArgb()), opened.Data.Select(d => d.Color.ToArgb()));
                for (int i = 0; i < saved.Data.Count; i++)
                    Assert.Equal(saved.Data[i].Data, opened.Data[i].Data);
            }
        }

        [Fact]
        public void OpenConfigurationAppliesNamesAndColoursAndRefusesAnotherCount()
        {
            using (var app = new App())
            {
                var chart = app.OpenEEPROMDump(GapAndRestart);
                app.Ui(() => { chart.Data[58].Name = "FLAPS"; chart.Data[58].Color = Color.FromArgb(9, 8, 7); });
                string config = App.TempFile("names.mcp");
                app.Click("saveConfigurationToolStripMenuItem");
                app.ChooseFile(config);

                // With the real-time tab selected, the configuration goes to the real-time chart,
                // whose 59 signals match the 59 in the file.
                app.Ui(() => app.Tabs.SelectedIndex = 0);
                app.Click("openConfigurationToolStripMenuItem");
                app.ChooseFile(config);
                App.Wait(() => app.RealTimeChart.Data[58].Name == "FLAPS", "the configuration");
                Assert.Equal(Color.FromArgb(9, 8, 7).ToArgb(), app.RealTimeChart.Data[58].Color.ToArgb());

                // A log of three signals, as Save Log writes it.
                string log = App.TempFile("three.mlg");
                // BinaryWriter layout: an Int32 count of 3, then for each signal three bytes, a
                // length-prefixed name, an Int32, a Boolean and an Int32, and at the end an Int32
                // and a Double.
                using (var writer = new BinaryWriter(File.OpenWrite(log)))
                {
                    writer.Write(3);
                    foreach (string name in new[] { "A", "B", "C" })
                    {
                        writer.Write(new byte[] { 0, 0, 255 });
                        writer.Write(name);
                        writer.Write(2);
                        writer.Write(false);
                        writer.Write(0);
                    }
                    writer.Write(0);
                    writer.Write(0.0);
                }
                app.Click("openLogToolStripMenuItem");
                app.ChooseFile(log);
                App.Wait(() => app.Ui(() => app.Tabs.TabCount) == 3, "the log tab");
                app.Click("openConfigurationToolStripMenuItem");
                app.ChooseFile(config);
                var box = App.WaitForMessageBox("Incorrect Format");
                Assert.Equal("The configuration contained 59 signals, but your capture only contains 3.", App.MessageOf(box));
                App.Press(box, "OK");
                // The refused configuration has left the log's names as the file gave them.
                Assert.Equal("A", app.SelectedChart.Data[0].Name);
            }
        }

        [Fact]
        public void ExportDataAsCsvWritesTheChangeRowsOfAllSignalsOrOne()
        {
            using (var app = new App())
            {
                // The real-time chart before any data: the headings alone.
                string empty = App.TempFile("empty.csv");
                // EndInvoke on the click's result blocks until the export has run, so the file can
                // be read at once.
                var export = app.Click("exportAsCSVToolStripMenuItem");
                app.ChooseFile(empty);
                app.Form.EndInvoke(export);
                Assert.Equal(2, File.ReadAllLines(empty).Length);
                string emptySignal = App.TempFile("empty-reset.csv");
                App.PointAtSignal(app.RealTimeChart, 1, true);
                export = app.Click("exportDataToolStripMenuItem");
                app.ChooseFile(emptySignal);
                app.Form.EndInvoke(export);
                Assert.Equal("time (s),value", File.ReadAllLines(emptySignal).Last());

                // Records 1 to 4 count 1 to 4, with TEST on in the first two and RESET in the last
                // two, giving samples at 0.5, 1, 1.5 and 2 s.
                var chart = app.OpenEEPROMDump(App.Image(0, 0, 1, 0, 2, 0, 3, 1, 4, 1));
                string all = App.TempFile("all.csv");
                app.Click("exportAsCSVToolStripMenuItem");
                app.ChooseFile(all);
                // This export is not waited on with EndInvoke, so the test polls for all seven
                // lines, two headings and five rows, before reading the file.
                App.Wait(() => File.Exists(all) && File.ReadAllLines(all).Length == 7, "the CSV file");
                var lines = File.ReadAllLines(all);
                Assert.StartsWith("Dump from S/N 0 at ", lines[0]);
                Assert.Equal("time (s),TEST,RESET,DIM,TEST[1]", String.Join(",", lines[1].Split(',').Take(5)));
                // One ",0" for each of the 57 signals after RESET, none of which is ever on.
                string zeros = String.Concat(Enumerable.Repeat(",0", 57));
                // Five rows for four samples: the time 1.5 s, where TEST goes off and RESET on,
                // appears twice with the same levels.
                Assert.Equal(new[] { "0.5,1,0" + zeros, "1,1,0" + zeros, "1.5,0,1" + zeros, "1.5,0,1" + zeros, "2,0,1" + zeros }, lines.Skip(2));

                string one = App.TempFile("reset.csv");
                App.PointAtSignal(chart, 1, true);
                app.Click("exportDataToolStripMenuItem");
                app.ChooseFile(one);
                App.Wait(() => File.Exists(one) && File.ReadAllLines(one).Length == 7, "the signal's CSV file");
                lines = File.ReadAllLines(one);
                Assert.StartsWith("Dump of RESET from S/N 0 at ", lines[0]);
                Assert.Equal(new[] { "time (s),value", "0.5,0", "1,0", "1.5,1", "1.5,1", "2,1" }, lines.Skip(1));
            }
        }
    }
}
