/*
 * Tests of the window itself, started with no serial port argument. They cover captions, lists and
 * dumps at start, the PLC route settings boxes, folding panels, and command buttons that change
 * memory. They also cover dump display modes and cell selection, writing and clearing memory, and
 * settings that persist across a restart. Controls are reached by their numeric Name through
 * PlcSim.Find and touched only inside sim.Ui, on the form's thread. The constructor resets
 * settings and memory, so each test starts from defaults.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TorviZa.Properties;
using Xunit;

namespace TorviZa.Tests
{
    public class WindowTests
    {
        public WindowTests()
        {
            PlcSim.ResetState();
        }

        [Fact]
        public void StartOpensTheWindowWithCaptionsListsButtonsMenuAndDumps()
        {
            // No argument, so Main tries the port named in the reset settings; nothing here
            // depends on whether it opens.
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    Assert.Equal("疑似PLCシミュレータ", sim.Form.Text);
                    Assert.Equal("ファイル", sim.Form.MainMenuStrip.Items[0].Text);
                    Assert.Equal("終了", sim.MenuItem(0, 0).Text);
                    Assert.Equal(new[] { "S領域", "R領域", "W領域" },
                        new[] { 6400, 6500, 6600 }.Select(id => sim.Find<GroupBox>(id).Text));
                    Assert.Equal("書き込み", sim.Find<Button>(6509).Text);
                    foreach (int id in new[] { 6404, 6504, 6604 }) {
                        ComboBox disp = sim.Find<ComboBox>(id);
                        // The display combo boxes of all three areas offer 11 modes and default to
                        // the first.
                        Assert.Equal(11, disp.Items.Count);
                        Assert.Equal("16進表示/LOW/32bit", disp.Text);
                        Assert.Equal("文字表示/BYTE/8bit", disp.Items[10].ToString());
                    }
                    // IDs 6301 to 6332 are 32 command buttons, each captioned from the
                    // definitions.
                    for (int id = 6301; id <= 6332; id++) {
                        Assert.NotEqual("", sim.Find<Button>(id).Text);
                    }
                    foreach (int id in new[] { 6411, 6511, 6611 }) {
                        // Each dump already has an image before anything is written.
                        Assert.NotNull(sim.Find<PictureBox>(id).Image);
                    }
                });
            }
        }

        [Fact]
        public void PlcSettingsLayOutTheRouteAndStoreWhatIsTyped()
        {
            // Set before start, so the form must read it when laying out the route boxes; it shows
            // as 1234 in the fourth box.
            Settings.Default.PLCSIM_TYPE1_PARAM4 = 0x1234;
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    ComboBox plc = sim.Find<ComboBox>(6102);
                    Assert.Equal(new[] { "MCプロトコル 形式4 4Cフレーム" }, plc.Items.Cast<object>().Select(i => i.ToString()));
                    Assert.Equal(new[] { "00", "00", "FF", "1234", "00" },
                        Enumerable.Range(101, 5).Select(id => sim.Find<HexNumTextBox>(id).Text));
                    Assert.Equal("要求先ユニットI/O番号", sim.Find<Label>("A104").Text);

                    HexNumTextBox station = sim.Find<HexNumTextBox>(101);
                    // Overwrite at the caret: "a" replaces the first digit of 00, and the value is
                    // saved to settings at once.
                    PlcSim.Type(station, "a");
                    Assert.Equal("A0", station.Text);
                    Assert.Equal(0xA0, Settings.Default.PLCSIM_TYPE1_PARAM1);

                    Label label = sim.Find<Label>("A102");
                    PlcSim.Raise(label, "OnClick", EventArgs.Empty);
                    // Clicking a field label highlights it and shows that field's description in
                    // label 6104.
                    Assert.Equal(SystemColors.Highlight, label.BackColor);
                    Assert.StartsWith("通信経路2", sim.Find<Label>(6104).Text);
                });
            }
        }

        [Fact]
        public void FoldButtonsFoldAndUnfoldTheirPanels()
        {
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    // Each tuple holds a fold button, the ID shared by a panel and a group box,
                    // and the panel's unfolded height.
                    foreach (var fold in new[] { Tuple.Create(6105, 6100, 180), Tuple.Create(6333, 6300, 200) }) {
                        Button button = sim.Find<Button>(fold.Item1);
                        Panel panel = sim.Find<Panel>(fold.Item2);
                        GroupBox group = sim.Find<GroupBox>(fold.Item2);
                        button.PerformClick();
                        // Folded, the panel shrinks to 24 and the group box drops to one control.
                        Assert.Equal(24, panel.Height);
                        Assert.Single(group.Controls);
                        button.PerformClick();
                        // Unfolding restores the height and the second control.
                        Assert.Equal(fold.Item3, panel.Height);
                        Assert.Equal(2, group.Controls.Count);
                    }
                });
            }
        }

        [Fact]
        public void CommandButtonsSetAndClearBitsAndRedrawTheDump()
        {
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    PictureBox dump = sim.Find<PictureBox>(6411);
                    Image before = dump.Image;
                    sim.Find<Button>(6301).PerformClick();     // S00.0 ON
                    Assert.Equal(0x01, PlcSim.Mem('S')[0]);
                    // Any memory change replaces the dump image.
                    Assert.NotSame(before, dump.Image);
                    sim.Find<Button>(6327).PerformClick();     // S00 全ON (8コマンド)
                    Assert.Equal(0xFF, PlcSim.Mem('S')[0]);
                    sim.Find<Button>(6309).PerformClick();     // S00.0 OFF
                    Assert.Equal(0xFE, PlcSim.Mem('S')[0]);
                    // Only the S area was touched.
                    Assert.Equal(0, PlcSim.Mem('R')[0]);
                });
            }
        }

        [Fact]
        public void DumpsShowEachModeFollowTheAddressBoxAndSelectTheClickedCell()
        {
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    ComboBox disp = sim.Find<ComboBox>(6404);
                    ComboBox select = sim.Find<ComboBox>(6406);
                    DataInputTextBox data = sim.Find<DataInputTextBox>(6408);
                    PictureBox dump = sim.Find<PictureBox>(6411);
                    // Going down from 10 makes every assignment a real change, so each one redraws
                    // the dump. Going up, the first step to 0 would change nothing, since 0 is the
                    // default.
                    for (int mode = 10; mode >= 0; mode--) {
                        Image before = dump.Image;
                        disp.SelectedIndex = mode;
                        Assert.Equal(mode, Settings.Default.PLCSIM_SMEM_DISP);
                        // The input box switches to the enum value with the same number as the
                        // display mode.
                        Assert.Equal((DataInputTextBox.enInputMode)mode, data.InputMode);
                        // One choice per cell over 256 bytes: 256 / 4 = 64 for modes 0 to 3, 256 /
                        // 2 = 128 for modes 4 to 7, and 256 for modes 8 to 10.
                        Assert.Equal(mode < 4 ? 64 : mode < 8 ? 128 : 256, select.Items.Count);
                        Assert.NotSame(before, dump.Image);
                    }

                    TextBox addr = sim.Find<TextBox>(6402);
                    addr.SelectionStart = 5;
                    // The address box overwrites at the caret: 4 at position 5 gives 00000400,
                    // which is 0x400.
                    PlcSim.Type(addr, "4");
                    Assert.Equal(0x400u, Settings.Default.PLCSIM_SMEM_ADDR);
                    Assert.Equal("00000400", addr.Text);
                    // In the 32-bit mode restored by the loop, each choice steps by 4 bytes.
                    Assert.Equal("00000400+OFFSET(04)", select.GetItemText(select.Items[1]));

                    // 2行目の3つ目のセル (32bit表示は1行4セル)
                    float addrW = (float)sim.Field("memSaddrW");
                    float celW = (float)sim.Field("memScelW");
                    // Integer arithmetic puts y at 2.5 seventeenths of the dump height; x is the
                    // middle of the third cell after the address column.
                    int y = dump.Height * 5 / 2 / 17;
                    PlcSim.Raise(dump, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, (int)(addrW + celW * 2.5f), y, 0));
                    // Row 1 times 4 cells plus cell 2 gives choice 6.
                    Assert.Equal(6, select.SelectedIndex);
                    Image shown = dump.Image;
                    select.SelectedIndex = 3;
                    // Changing the selected cell also redraws the dump.
                    Assert.NotSame(shown, dump.Image);
                });
            }
        }

        [Fact]
        public void WriteStoresTheValueAtTheSelectedAddressAndRefusesEmptyOrTooLarge()
        {
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    ComboBox select = sim.Find<ComboBox>(6406);
                    DataInputTextBox data = sim.Find<DataInputTextBox>(6408);
                    Button write = sim.Find<Button>(6409);
                    byte[] mem = PlcSim.Mem('S');
                    // Choice 1 in the default 32-bit mode is byte offset 4, so the little-endian
                    // value lands in bytes 4 to 7.
                    select.SelectedIndex = 1;
                    data.Text = "12345678";
                    write.PerformClick();
                    Assert.Equal(new byte[] { 0, 0, 0, 0, 0x78, 0x56, 0x34, 0x12, 0 }, mem.Take(9));

                    select.SelectedIndex = 2;
                    data.Text = "CAFEBABE";
                    // Return in the data box writes just as the button does; choice 2 is offset 8.
                    PlcSim.Raise(data, "OnKeyDown", new KeyEventArgs(Keys.Return));
                    Assert.Equal(new byte[] { 0xBE, 0xBA, 0xFE, 0xCA }, mem.Skip(8).Take(4));

                    byte[] kept = (byte[])mem.Clone();
                    data.Text = "";
                    // An empty value writes nothing.
                    write.PerformClick();
                    sim.Find<ComboBox>(6404).SelectedIndex = 9;     // 10進表示/BYTE/8bit
                    select.SelectedIndex = 4;
                    data.Text = "300";
                    // 300 does not fit in a byte, so this write is refused too, and memory still
                    // equals the copy.
                    write.PerformClick();
                    Assert.Equal(kept, mem);
                });
            }
        }

        [Fact]
        public void ClearZeroesOnlyItsArea()
        {
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    sim.Find<Button>(6327).PerformClick();     // S00 全ON
                    sim.Find<Button>(6317).PerformClick();     // R00.0 ON
                    sim.Find<Button>(6410).PerformClick();     // S領域 クリア
                    Assert.All(PlcSim.Mem('S'), b => Assert.Equal(0, b));
                    // The R area keeps its bit.
                    Assert.Equal(0x01, PlcSim.Mem('R')[0]);
                });
            }
        }

        [Fact]
        public void SettingsAreKeptAfterExitAndANewStart()
        {
            Size size = Size.Empty;
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    TextBox addr = sim.Find<TextBox>(6602);
                    addr.SelectionStart = 5;
                    PlcSim.Type(addr, "3");
                    sim.Find<ComboBox>(6504).SelectedIndex = 9;
                    PlcSim.Type(sim.Find<HexNumTextBox>(103), "1");
                    // The new size is saved only when the form closes.
                    sim.Form.ClientSize = new Size(900, 640);
                    size = sim.Form.ClientSize;
                });
            }
            // Reload rereads the saved store, so this checks what was actually written at exit
            // rather than the value in memory.
            Settings.Default.Reload();
            Assert.Equal(size, Settings.Default.WindowSize);
            // There is no ResetState between the two starts, so the second window starts from what
            // the first one saved.
            using (PlcSim sim = new PlcSim()) {
                sim.Ui(() => {
                    Assert.Equal(size, sim.Form.ClientSize);
                    // Typing 3 at position 5 gave the address 0x300.
                    Assert.Equal("00000300", sim.Find<TextBox>(6602).Text);
                    Assert.Equal("10進表示/BYTE/8bit", sim.Find<ComboBox>(6504).Text);
                    // The typed 1 overwrote the first digit of this box's FF.
                    Assert.Equal("1F", sim.Find<HexNumTextBox>(103).Text);
                });
            }
        }
    }
}
