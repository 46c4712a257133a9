/*
 * Checks the main window's own behaviour: the start state, chart navigation by mouse and keys, the
 * signal menu, the rename and recolour dialogs, the about box and the tab menu. Charts mostly come
 * from FortyOneSamples opened as an EEPROM dump, spanning 0 to 20.5 s, and each view is read back
 * through GetMinX and GetMaxX. Dialogs are awaited with WaitForForm before the test acts on them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FlightDataLogger.Tests
{
    public class MainWindowTests
    {
        // Records 1 to 41 count from 1 to 41, so the chart spans 20.5 s; signal i is on in record i.
        static readonly byte[] FortyOneSamples = App.Image(Enumerable.Range(0, 42).SelectMany(i => new[] { i, i % 59 }).ToArray());

        [Fact]
        public void StartShowsTheRealTimeTabWith59SignalsAndExitEndsTheProgram()
        {
            // No using block: the test ends the program itself with Exit and asserts its result.
            var app = new App();
            Assert.Equal("MCP-DAS", app.Ui(() => app.Form.Text));
            Assert.Equal("Real-Time Data", app.Ui(() => app.Tabs.SelectedTab.Text));
            var names = app.Ui(() => app.RealTimeChart.Data.Select(d => d.Name).ToArray());
            Assert.Equal(59, names.Length);
            // After the three fixed names the signals are numbered TEST[1] upward from index 3, so
            // index 58 is TEST[56].
            Assert.Equal(new[] { "TEST", "RESET", "DIM", "TEST[1]" }, names.Take(4));
            Assert.Equal("TEST[56]", names[58]);
            Assert.Equal("Not Connected", app.Status);
            Assert.True(app.Exit());
        }

        [Fact]
        public void ChartNavigationZoomsShiftsPansAndFits()
        {
            using (var app = new App())
            {
                var chart = app.OpenEEPROMDump(FortyOneSamples);
                // 'r' on the real-time chart before it has any data leaves it as it is.
                App.Type(app.RealTimeChart, 'r');
                Assert.Equal(20.5, chart.GetMaxX());
                // A left drag along the time axis from 5 s to 10 s.
                int axis = chart.Height - 15, from = chart.GetX(5.0), to = chart.GetX(10.0);
                App.Mouse(chart, "OnMouseDown", MouseButtons.Left, from, axis);
                App.Mouse(chart, "OnMouseMove", MouseButtons.Left, to, axis);
                App.Mouse(chart, "OnMouseUp", MouseButtons.Left, to, axis);
                // Ranges rather than equality allow for pixel rounding at both ends of the drag.
                Assert.InRange(chart.GetMinX(), 4.9, 5.1);
                Assert.InRange(chart.GetMaxX(), 9.9, 10.1);

                // Left shifts by half the view; a right drag to the right pans back to the start.
                App.Key(chart, Keys.Left);
                // The view was 5 to 10 s, so half of it is 2.5 s and the start moves from 5 to
                // 2.5.
                Assert.InRange(chart.GetMinX(), 2.4, 2.6);
                int y = chart.Height / 2;
                App.Mouse(chart, "OnMouseDown", MouseButtons.Right, 100, y);
                App.Mouse(chart, "OnMouseMove", MouseButtons.Right, 400, y);
                App.Mouse(chart, "OnMouseUp", MouseButtons.Right, 400, y);
                // The pan stops at exactly 0 and keeps the 5 s width of the view.
                Assert.Equal(0, chart.GetMinX());
                Assert.InRange(chart.GetMaxX(), 4.9, 5.1);

                // A middle click fits the whole chart.
                App.Mouse(chart, "OnMouseUp", MouseButtons.Middle, 100, y);
                Assert.Equal(0, chart.GetMinX());
                Assert.Equal(20.5, chart.GetMaxX());

                // The splitter dragged until the chart is narrower than its margins: it still paints.
                var narrowed = app.Form.BeginInvoke((Action)(() =>
                {
                    app.Field<SplitContainer>("splitContainer2").SplitterDistance = 30;
                    chart.Refresh();
                }));
                Assert.True(narrowed.AsyncWaitHandle.WaitOne(10000), "the narrow chart did not finish painting");

                // 'r' pans to the end, the first time with 20 samples or more to the last 10 s.
                App.Type(chart, 'r');
                // 20.5 − 10 = 10.5: a 10 s view that ends at the last sample.
                Assert.Equal(10.5, chart.GetMinX());
                Assert.Equal(20.5, chart.GetMaxX());
            }
        }

        [Fact]
        public void SignalMenuNamesTheHoveredSignalAndLocksTheFirstThreeNames()
        {
            using (var app = new App())
            {
                var chart = app.OpenEEPROMDump(FortyOneSamples);
                var menu = app.Field<ContextMenuStrip>("contextMenuStrip1");
                App.PointAtSignal(chart, 1, true);
                Assert.Same(chart.Data[1], chart.SelectedPlot);
                Assert.Equal("Signal RESET", app.Ui(() => menu.Items[0].Text));
                // RESET is one of the first three names, which cannot be edited.
                Assert.False(app.Ui(() => app.Field<ToolStripMenuItem>("editNameToolStripMenuItem").Enabled));
                App.PointAtSignal(chart, 5, true);
                // Index 5 is TEST[3], two places past the first numbered signal.
                Assert.Equal("Signal TEST[3]", app.Ui(() => menu.Items[0].Text));
                Assert.True(app.Ui(() => app.Field<ToolStripMenuItem>("editNameToolStripMenuItem").Enabled));
            }
        }

        [Fact]
        public void EditNameAndEditTabNameRefuseAnEmptyName()
        {
            using (var app = new App())
            {
                var chart = app.OpenEEPROMDump(FortyOneSamples);
                App.PointAtSignal(chart, 5, true);
                app.Click("editNameToolStripMenuItem");
                var edit = App.WaitForForm<DataEdit>();
                var text = edit.Controls.OfType<TextBox>().Single();
                Assert.Equal("TEST[3]", app.Ui(() => text.Text));
                app.Ui(() => text.Text = "");
                var ok = edit.Controls.OfType<Button>().Single(b => b.Text == "OK");
                app.Ui(() => ok.PerformClick());
                // With the text empty, clicking OK disables the button and leaves the dialog open.
                Assert.False(app.Ui(() => ok.Enabled));
                Assert.True(app.Ui(() => edit.Visible));
                app.Ui(() => text.Text = "GEAR");
                App.Press(edit, "OK");
                App.Wait(() => chart.Data[5].Name == "GEAR", "the new signal name");

                app.RightClickTab(1);
                app.Click("editTabNameToolStripMenuItem");
                // The wait skips the first DataEdit so that one cannot be picked up again.
                edit = App.WaitForForm<DataEdit>(f => f != edit);
                text = edit.Controls.OfType<TextBox>().Single();
                Assert.Equal("EEPROM 0", app.Ui(() => text.Text));
                app.Ui(() => text.Text = "Flight 1");
                App.Press(edit, "OK");
                App.Wait(() => app.Ui(() => app.Tabs.TabPages[1].Text) == "Flight 1", "the new tab name");
            }
        }

        [Fact]
        public void EditColorRecoloursTheHoveredSignal()
        {
            using (var app = new App())
            {
                var chart = app.OpenEEPROMDump(FortyOneSamples);
                App.PointAtSignal(chart, 7, true);
                app.Click("editColorToolStripMenuItem");
                app.ChooseColor(Color.FromArgb(200, 10, 20));
                App.Wait(() => chart.Data[7].Color.ToArgb() == Color.FromArgb(200, 10, 20).ToArgb(), "the new colour");
            }
        }

        [Fact]
        public void AboutMcpShowsTheProgramAndItsVersion()
        {
            using (var app = new App())
            {
                app.Click("aboutButton");
                var about = App.WaitForForm<AboutBox>();
                var text = app.Ui(() => String.Join(" ", about.Controls.OfType<Label>().Select(l => l.Text)));
                Assert.Contains("MCP-DAS", text);
                Assert.Contains("1.10", text);
                App.Press(about, "OK");
                App.Wait(() => about.IsDisposed, "the about box to close");
            }
        }

        [Fact]
        public void TabMenuMatchesZoomAndClosesTabsAndFullViewFits()
        {
            using (var app = new App())
            {
                var first = app.OpenEEPROMDump(FortyOneSamples);
                var second = app.OpenEEPROMDump(FortyOneSamples);
                app.RightClickTab(0);
                // Right-clicking the real-time tab shows no tab menu.
                Assert.False(app.Ui(() => app.Field<ContextMenuStrip>("contextMenuStrip2").Visible));
                // Matched to the real-time chart, which has no data yet: the tab keeps its view.
                app.Ui(() => app.Tabs.SelectedIndex = 0);
                app.RightClickTab(1);
                // EndInvoke waits for Match Zoom to finish, so the unchanged 20.5 s end is checked
                // after it has run.
                app.Form.EndInvoke(app.Click("matchZoomToolStripMenuItem"));
                Assert.Equal(20.5, app.Ui(() => first.GetMaxX()));
                app.Ui(() => app.Tabs.SelectedIndex = 2);
                // With tab 2 selected, its 5 to 10 s view is what tab 1 is matched to.
                app.Ui(() => second.SetBounds(5.0, 10.0));
                app.RightClickTab(1);
                app.Click("matchZoomToolStripMenuItem");
                App.Wait(() => first.GetMinX() == 5.0 && first.GetMaxX() == 10.0, "the matched zoom");

                app.Click("fullViewButton");
                App.Wait(() => second.GetMinX() == 0 && second.GetMaxX() == 20.5, "the full view");

                app.RightClickTab(1);
                app.Click("closeTabToolStripMenuItem");
                App.Wait(() => app.Ui(() => app.Tabs.TabCount) == 2, "the tab to close");
                // The remaining dump tab keeps the name "EEPROM 1"; closing a tab does not
                // renumber the others.
                Assert.Equal("EEPROM 1", app.Ui(() => app.Tabs.TabPages[1].Text));
            }
        }
    }
}
