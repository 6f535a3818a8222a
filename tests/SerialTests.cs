/*
 * End-to-end tests over linked serial ports. A Master on one end sends MC protocol requests. The
 * simulator, started on the other end, must answer with ACK, STX data, or NAK plus an error code,
 * and stay silent for other routes. Each test resets settings and memory first, then checks the
 * effect in the S and R areas and on the screen. One test switches the simulator to a second cable
 * pair through the port menu.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorviZa.Properties;
using Xunit;

namespace TorviZa.Tests
{
    public class SerialTests
    {
        /// <summary>
        /// A write reply: ACK, "F8", the default route and CRLF, with no sum check.
        /// </summary>
        private const string Ack = "\x06" + "F8" + Master.Route + "\r\n";

        public SerialTests()
        {
            PlcSim.ResetState();
        }

        private static string Nak(string code)
        {
            // code is the four-digit error number placed after the route.
            return "\x15" + "F8" + Master.Route + code + "\r\n";
        }

        [Fact]
        public void BatchWriteIsAcknowledgedAndLandsInTheAreaAndItsDump()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                Image before = null;
                sim.Ui(() => before = sim.Find<PictureBox>(6411).Image);
                // Body: command 1401, subcommand 0000, device D*, start 000000, 2 words, then the
                // data 1234 and ABCD.
                Assert.Equal(Ack, master.Ask("14010000D*00000000021234ABCD"));
                // Each word is stored low byte first from byte 0, and the fifth byte is untouched.
                Assert.Equal(new byte[] { 0x34, 0x12, 0xCD, 0xAB, 0 }, PlcSim.Mem('S').Take(5));
                // The S dump is redrawn as a new image after a write from the port.
                sim.Ui(() => Assert.NotSame(before, sim.Find<PictureBox>(6411).Image));
            }
        }

        [Fact]
        public void BatchReadAnswersTheWordsInMemory()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                sim.Ui(() => sim.Find<Button>(6317).PerformClick());    // R00.0 ON
                // D256 is R byte 0, which holds 1, so it reads as word 0001, and D257 is 0000; the
                // sum check covers the data up to and including ETX.
                string data = "F8" + Master.Route + "00010000" + "\x03";
                // R領域は D256 から
                Assert.Equal("\x02" + data + Master.Sum(data) + "\r\n", master.Ask("04010000D*0002560002"));
            }
        }

        [Fact]
        public void ErrorsAreAnsweredWithNakAndTheirCode()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                string request = Master.Request("04010000D*0000000001");     // サムチェックは4D
                // Overwrites the two sum characters, which sit just before CRLF, with 00 so the
                // sum no longer matches.
                master.Send(request.Remove(request.Length - 4, 2).Insert(request.Length - 4, "00"));
                Assert.Equal(Nak("0008"), master.Receive());                   // サムチェック
                Assert.Equal(Nak("0002"), master.Ask("06190000"));              // コマンド
                Assert.Equal(Nak("0010"), master.Ask("04010000W*0000000001"));  // デバイス
                // D128 lies between the S area (D0 to D127) and the R area (from D256); a read
                // there gets 4361, while a write to the same place gets 1234.
                Assert.Equal(Nak("4361"), master.Ask("04010000D*0001280001"));  // どの領域にもない
                Assert.Equal(Nak("1234"), master.Ask("14010000D*0001280001FFFF"));
                // None of the refused requests changed memory.
                Assert.All(PlcSim.Mem('S').Concat(PlcSim.Mem('R')), b => Assert.Equal(0, b));
            }
        }

        [Fact]
        public void OtherRoutesGetNoAnswerAndASplitRequestIsAnsweredOnce()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                // A different route gets no reply and writes nothing.
                Assert.Equal("", master.Ask("14010000D*0000000001FFFF", "0100FF03FF0000"));
                Assert.Equal(0, PlcSim.Mem('S')[0]);
                string request = Master.Request("14010000D*0000000001FFFF");
                // The first 12 characters arrive alone; the simulator must wait for the rest and
                // answer once, and Receive would catch a second answer.
                master.Send(request.Substring(0, 12));
                Thread.Sleep(300);
                master.Send(request.Substring(12));
                Assert.Equal(Ack, master.Receive());
                Assert.Equal(0xFF, PlcSim.Mem('S')[0]);
            }
        }

        [Fact]
        public void TextCommandButtonSendsItsText()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                sim.Ui(() => sim.Find<Button>(6331).PerformClick());    // RUN送信
                // The command is sent as plain text, with no framing, sum check or line end.
                Assert.Equal("RUN", master.Receive(1000));
            }
        }

        [Fact]
        public void PortMenuSwitchesToTheChosenPort()
        {
            string first = Environment.GetEnvironmentVariable("CABLE_PLC1");
            string second = Environment.GetEnvironmentVariable("CABLE_PLC2");
            using (Master master1 = new Master("CABLE_MASTER1"))
            using (Master master2 = new Master("CABLE_MASTER2"))
            using (PlcSim sim = new PlcSim(first)) {
                ToolStripMenuItem chosen = null;
                sim.Ui(() => {
                    ToolStripMenuItem menu = (ToolStripMenuItem)sim.Form.MainMenuStrip.Items[1];
                    Assert.Equal("ポート", menu.Text);
                    // Showing the drop-down raises DropDownOpening, which rebuilds the list from
                    // the current state.
                    menu.ShowDropDown();
                    ToolStripMenuItem[] items = menu.DropDownItems.Cast<ToolStripMenuItem>().ToArray();
                    // Only the port opened at start is checked.
                    Assert.Equal(new[] { first }, items.Where(i => i.Checked).Select(i => i.Text));
                    chosen = items.Single(i => i.Text == second);
                    menu.HideDropDown();
                    // The menu is hidden first, then the item is clicked, and the menu is shown
                    // again so the list is rebuilt and the check mark moves to the second port.
                    chosen.PerformClick();
                    menu.ShowDropDown();
                    Assert.Equal(new[] { second }, menu.DropDownItems.Cast<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Text));
                    menu.HideDropDown();
                });
                // The switch is stored in settings at once.
                Assert.Equal(second, Settings.Default.PortName);
                Assert.Equal(Ack, master2.Ask("14010000D*0000000001FFFF"));
                // The first port is closed now, so its master gets nothing.
                Assert.Equal("", master1.Ask("14010000D*0000000001FFFF"));
            }
            // 閉じたポートに残った要求を捨てる (次に開いたテストが答えてしまわないように)
            using (SerialPort left = new SerialPort(first)) {
                left.Open();
                left.DiscardInBuffer();
            }
        }

        [Fact]
        public void RouteCheckComparesEveryFieldWithTheSettingsTable()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                foreach (string route in new[] { "0001FF03FF0000", "0000FE03FF0000", "0000FF03FE0000", "0000FF03FF0100" }) {
                    // Each route differs from the default in one field, and none of the four gets
                    // a reply.
                    Assert.Equal("", master.Ask("04010000D*0000000001", route));
                }
                // The station box overwrites at the caret, so "1" turns 00 into 10, and the route
                // check follows at once.
                sim.Ui(() => PlcSim.Type(sim.Find<HexNumTextBox>(101), "1"));   // 局番号 10
                Assert.Equal("", master.Ask("04010000D*0000000001"));
                // The reply carries the route the simulator now answers to.
                Assert.StartsWith("\x02" + "F810", master.Ask("04010000D*0000000001", "1000FF03FF0000"));
            }
        }

        [Fact]
        public void ParserAnswersFormatAndSubCommandErrorsAndRefusesWritesCrossingAnArea()
        {
            using (Master master = new Master("CABLE_MASTER1"))
            using (PlcSim sim = new PlcSim(Environment.GetEnvironmentVariable("CABLE_PLC1"))) {
                Assert.Equal(Nak("0004"), master.Ask("04010001D*0000000001"));  // サブコマンド
                Assert.Equal(Nak("0001"), master.Ask("04010000D*00000X0001"));  // デバイス番号が10進でない
                // Two words are announced but only one word of data follows.
                Assert.Equal(Nak("0001"), master.Ask("14010000D*0000000002FFFF"));  // データが足りない
                // D127 plus 2 words needs bytes 254 to 257, past the 256-byte S area, so nothing
                // is written, not even the first word.
                Assert.Equal(Nak("1234"), master.Ask("14010000D*0001270002FFFFFFFF"));  // S領域の終わりをまたぐ
                Assert.All(PlcSim.Mem('S'), b => Assert.Equal(0, b));
                Assert.Equal(Ack, master.Ask("14010000D*0001270001FFFF"));
                // One word at D127 fills bytes 254 and 255.
                Assert.Equal(0xFF, PlcSim.Mem('S')[255]);
            }
        }
    }
}
