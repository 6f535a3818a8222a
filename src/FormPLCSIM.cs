/*
 * Runs a simulated PLC window holding three 256-byte memory areas (S, R, W), each shown as a dump
 * picture whose base address, display format and selected cell are kept in the application
 * settings. The constructor builds every control from window-object ids and draws all three dumps.
 * After that, the address boxes, format and address combos, write and clear buttons, command
 * buttons and dump clicks change settings or memory and redraw through memSupdate, memRupdate and
 * memWupdate. Received serial bytes enter through SetRecvData, which cuts out ENQ…CR LF packets
 * and posts each to the UI thread. There MCT4F4CrecvData parses the packet, checks its access
 * route against five stored parameters, reads or writes the areas in 16-bit words and answers with
 * ACK, data or NAK. The PLC setting table is rebuilt for each selected PLC, and edits in it are
 * written back into those same parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TorviZa
{
    /// <summary>疑似PLCシミュレータ。
    /// </summary>
    public class FormPLCSIM : Form
    {
        #region DATA
        /// <summary>
        /// The three area buffers are static, so their contents outlive a closed form and are
        /// shared by every instance. Each holds 256 bytes, and index 0 lines up with that area's
        /// base address setting (PLCSIM_SMEM_ADDR, PLCSIM_WMEM_ADDR or PLCSIM_RMEM_ADDR).
        /// </summary>
        private static byte[] memS = new byte[256];
        private static byte[] memW = new byte[256];
        private static byte[] memR = new byte[256];
        /// <summary>
        /// The address-column width and cell width used by the last draw of each area are returned
        /// through out parameters by the memDraw methods. The click handlers need them to turn a
        /// mouse position back into a cell index, so they are only valid after that area has been
        /// drawn once.
        /// </summary>
        private float memSaddrW;
        private float memScelW;
        private float memRaddrW;
        private float memRcelW;
        private float memWaddrW;
        private float memWcelW;
        #endregion

        /// <summary>フォームを初期化。
        /// </summary>
        public FormPLCSIM()
        {
            //
            // デザイナサポートに必要。
            //
            InitializeComponent();

            // Position and size are restored from settings before anything else; StartPosition is
            // Manual in InitializeComponent, so this Location is honoured.
            this.Location = TorviZa.Properties.Settings.Default.WindowPos;
            this.ClientSize = TorviZa.Properties.Settings.Default.WindowSize;

            //
            // ウィンドウタイトルや、
            // メニューの初期化
            //
            Program.WindowObjectInfo info = Program.FindWindowObjectInfo(6000);
            // When the form's own entry is disabled or its status is neither 1 nor 2, the window
            // is emptied and left untitled, and none of the later setup, drawing or scroll sizing
            // runs.
            if (info.enable == false || (info.status != 1 && info.status != 2)) {
                Controls.Clear();
                Text = "";
                return;
            }
            // Paired with ResumeLayout after the last initControl call so the many text and font
            // changes trigger a single layout pass.
            SuspendLayout();	// 初期化中は異常表示を抑制
            this.Text = Program.FindSentenceString(info.sentence);
            this.Font = Program.GetAppFont(info);
            // Status 2 still builds the whole window but leaves every control inert.
            if (info.status == 2){ // Disable
                this.Enabled = false;
            }

            // The shared main menu from Program is appended, so this window carries the same menu
            // as the rest of the application.
            ToolStripMenuItem[] items = Program.MakeMainMenu();
            for (int i = 0; i < items.Length; i++) {
                menuStrip1.Items.Add(items[i]);
            }

            //
            // 各コントロールの初期化
            //
            initControl(6100, groupBox1);
            initControl(6100, panel4);
            initControl(6101, label1);
            initControl(6102, comboBox1);
            initControl(6103, tableLayoutPanel1);
            initControl(6104, label14);
            initControl(6105, button9);
            // Must follow the comboBox1 initControl call: filling comboBox1 and setting its index
            // raises comboBox1_SelectedIndexChanged, which builds the setting rows with the fonts
            // already applied.
            initPlcSetting();

            initControl(6300, groupBox2);
            initControl(6300, panel6);
            // The 32 command buttons get ids 6301 to 6332 as their Names, which
            // commandButton_Click uses to look up the commands bound to each button.
            initControl(6301, fbutton1);
            initControl(6302, fbutton2);
            initControl(6303, fbutton3);
            initControl(6304, fbutton4);
            initControl(6305, fbutton5);
            initControl(6306, fbutton6);
            initControl(6307, fbutton7);
            initControl(6308, fbutton8);
            initControl(6309, fbutton9);
            initControl(6310, fbutton10);
            initControl(6311, fbutton11);
            initControl(6312, fbutton12);
            initControl(6313, fbutton13);
            initControl(6314, fbutton14);
            initControl(6315, fbutton15);
            initControl(6316, fbutton16);
            initControl(6317, fbutton17);
            initControl(6318, fbutton18);
            initControl(6319, fbutton19);
            initControl(6320, fbutton20);
            initControl(6321, fbutton21);
            initControl(6322, fbutton22);
            initControl(6323, fbutton23);
            initControl(6324, fbutton24);
            initControl(6325, fbutton25);
            initControl(6326, fbutton26);
            initControl(6327, fbutton27);
            initControl(6328, fbutton28);
            initControl(6329, fbutton29);
            initControl(6330, fbutton30);
            initControl(6331, fbutton31);
            initControl(6332, fbutton32);
            // button10 folds or unfolds the command button grid, as button9 does for the PLC
            // setting box.
            initControl(6333, button10);

            initControl(6400, groupBox3);
            initControl(6401, label2);
            initControl(6402, textBox1);
            // Called after initControl so textBox1 already carries the Name "6402" that the key
            // handler uses to pick the S-area address setting.
            initAddrInput(textBox1,TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR);
            initControl(6403, label3);
            initControl(6404, comboBox2);
            // Each id modulo 20 gives the display code 0–10 stored in the settings, for example
            // 6420 → 0 and 6430 → 10; the matching item is preselected, which does not change the
            // setting because the stored code already matches.
            initDispComboBox(new int[]{
                6420,	// id="6420"  st="16進表示/LOW/32bit"
                6421,	// id="6421"  st="16進表示/HIGH/32bit"
                6422,	// id="6422"  st="10進表示/LOW/32bit"
                6423,	// id="6423"  st="10進表示/HIGH/32bit"
                6424,	// id="6424"  st="16進表示/LOW/16bit"
                6425,	// id="6425"  st="16進表示/HIGH/16bit"
                6426,	// id="6426"  st="10進表示/LOW/16bit"
                6427,	// id="6427"  st="10進表示/HIGH/16bit"
                6428,	// id="6428"  st="16進表示/BYTE/8bit"
                6429,	// id="6429"  st="10進表示/BYTE/8bit"
                6430,	// id="6430"  st="文字表示/BYTE/8bit"
            },comboBox2,TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP);
            initControl(6405, label4);
            initControl(6406, comboBox5);
            // The address list is built for the current display format, so its length (64, 128 or
            // 256 entries) matches the cells in the dump.
            initAddrComboBox(0, comboBox5);
            // Selecting the first cell raises comboBox5_SelectedIndexChanged, which redraws the S
            // dump with that cell outlined.
            comboBox5.SelectedIndex = 0;
            initControl(6407, label5);
            initControl(6408, dataInputTextBox1);
            // The data entry box is switched to the parsing mode that matches the dump format, so
            // typed values are read the same way the dump shows them.
            initDataInput(dataInputTextBox1, TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP);
            initControl(6409, button3);
            initControl(6410, button4);
            initControl(6411, memSpictureBox);

            // The R area repeats the S-area sequence with the 65xx ids, the R address setting and
            // comboBox6.
            initControl(6500, groupBox4);
            initControl(6501, label6);
            initControl(6502, textBox4);
            initAddrInput(textBox4,TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR);
            initControl(6503, label7);
            initControl(6504, comboBox3);
            initDispComboBox(new int[]{
                6520,	// id="6520"  st="16進表示/LOW/32bit"
                6521,	// id="6521"  st="16進表示/HIGH/32bit"
                6522,	// id="6522"  st="10進表示/LOW/32bit"
                6523,	// id="6523"  st="10進表示/HIGH/32bit"
                6524,	// id="6524"  st="16進表示/LOW/16bit"
                6525,	// id="6525"  st="16進表示/HIGH/16bit"
                6526,	// id="6526"  st="10進表示/LOW/16bit"
                6527,	// id="6527"  st="10進表示/HIGH/16bit"
                6528,	// id="6528"  st="16進表示/BYTE/8bit"
                6529,	// id="6529"  st="10進表示/BYTE/8bit"
                6530,	// id="6530"  st="文字表示/BYTE/8bit"
            },comboBox3,TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP);
            initControl(6505, label8);
            initControl(6506, comboBox6);
            initAddrComboBox(1, comboBox6);
            comboBox6.SelectedIndex = 0;
            initControl(6507, label9);
            initControl(6508, dataInputTextBox2);
            initDataInput(dataInputTextBox2, TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP);
            initControl(6509, button5);
            initControl(6510, button6);
            initControl(6511, memRpictureBox);

            // The W area repeats the same sequence with the 66xx ids, the W address setting and
            // comboBox7.
            initControl(6600, groupBox5);
            initControl(6601, label10);
            initControl(6602, textBox7);
            initAddrInput(textBox7, TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR);
            initControl(6603, label11);
            initControl(6604, comboBox4);
            initDispComboBox(new int[]{
                6620,	// id="6620"  st="16進表示/LOW/32bit"
                6621,	// id="6621"  st="16進表示/HIGH/32bit"
                6622,	// id="6622"  st="10進表示/LOW/32bit"
                6623,	// id="6623"  st="10進表示/HIGH/32bit"
                6624,	// id="6624"  st="16進表示/LOW/16bit"
                6625,	// id="6625"  st="16進表示/HIGH/16bit"
                6626,	// id="6626"  st="10進表示/LOW/16bit"
                6627,	// id="6627"  st="10進表示/HIGH/16bit"
                6628,	// id="6628"  st="16進表示/BYTE/8bit"
                6629,	// id="6629"  st="10進表示/BYTE/8bit"
                6630,	// id="6630"  st="文字表示/BYTE/8bit"
            },comboBox4, TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP);
            initControl(6605, label12);
            initControl(6606, comboBox7);
            initAddrComboBox(2, comboBox7);
            comboBox7.SelectedIndex = 0;
            initControl(6607, label13);
            initControl(6608, dataInputTextBox3);
            initDataInput(dataInputTextBox3, TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP);
            initControl(6609, button7);
            initControl(6610, button8);
            initControl(6611, memWpictureBox);

            ResumeLayout();

            // Drawing resizes each picture box to its measured dump size, so this must precede the
            // scroll sizing below, which reads those sizes.
            memUpdateAll();

            // Lets each scrolling panel scroll over the whole dump picture even when the picture
            // is larger than the panel.
            panel1.AutoScrollMinSize = memSpictureBox.Size;
            panel2.AutoScrollMinSize = memRpictureBox.Size;
            panel3.AutoScrollMinSize = memWpictureBox.Size;
        }

        #region アドレス欄入力
        /// <summary>
        /// One entry per selectable dump cell, bound as the data source of an address combo. The
        /// label is computed on each read from the current base address setting, so it follows a
        /// changed base once the list is rebound.
        /// </summary>
        private class ComboBoxAddrItem
        {
            public int type;
            public int disp;
            public int skip;
            public int index;
            /// <summary>
            /// The bound value is the cell index, not a byte offset; callers multiply by skip to
            /// get the offset.
            /// </summary>
            public int ValueIndex
            {
                get { return index; }
            }
            public string DisplayString
            {
                get
                {
                    // type picks which area's base address the label shows: 0 for S, 1 for R, 2
                    // for W.
                    uint baseAddr = 0;
                    if (type == 0) {
                        baseAddr = TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR;
                    } else if (type == 1) {
                        baseAddr = TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR;
                    } else if (type == 2) {
                        baseAddr = TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR;
                    } else {
                        return "ERROR";
                    }
                    // skip is the byte width of one cell. Example: base 00001000, skip 4 and index
                    // 3 give offset 12, shown as "00001000+OFFSET(0C)".
                    if (skip == 1 || skip == 2 || skip == 4) {
                        int offset = index * skip;
                        return baseAddr.ToString("X8") + "+OFFSET(" + offset.ToString("X2") + ")";
                    }
                    return "ERROR";
                }
            }
        }

        /// <summary>
        /// Rebuilds an address combo for an area's current display format. Codes 0–3 are 32-bit
        /// cells (skip 4, 64 entries), 4–7 are 16-bit cells (skip 2, 128 entries) and 8–10 are byte
        /// cells (skip 1, 256 entries). An unknown type or code returns with the combo untouched.
        /// </summary>
        private void initAddrComboBox(int type, ComboBox cmb)
        {
            int disp = 0;
            int skip = 0;
            if (type == 0) {
                disp = TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP;
            } else if (type == 1) {
                disp = TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP;
            } else if (type == 2) {
                disp = TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP;
            } else {
                return;
            }
            // These code ranges must stay in step with the cell counts used by memXYtoSelectIndex
            // and the memDraw methods, or a selection index would point at a different cell than
            // the one drawn.
            if (disp >= 0 && disp <= 3) {
                skip = 4;
            } else if (disp >= 4 && disp <= 7) {
                skip = 2;
            } else if (disp >= 8 && disp <= 10) {
                skip = 1;
            }
            if (skip == 0) {
                return;
            }
            List<ComboBoxAddrItem> list = new List<ComboBoxAddrItem>();
            // With skip 2 this yields indexes 0 to 127 covering byte offsets 0 to 254.
            for (int i = 0; i < 256; i += skip) {
                ComboBoxAddrItem itm = new ComboBoxAddrItem();
                itm.disp = disp;
                itm.skip = skip;
                itm.type = type;
                itm.index = i / skip;
                list.Add(itm);
            }
            // Assigning a new data source replaces every item and resets the selection, which is
            // why the update methods below save and restore the index.
            cmb.DataSource = list;
            cmb.DisplayMember = "DisplayString";
            cmb.ValueMember = "ValueIndex";
        }
        /// <summary>
        /// Used after a base address edit: the cell layout is unchanged, so the same index is
        /// restored and only the labels change to the new base.
        /// </summary>
        private void updateAddrComboBox(int type)
        {
            int index;
            if (type == 0) {
                index = comboBox5.SelectedIndex;
                initAddrComboBox(0, comboBox5);
                comboBox5.SelectedIndex = index;
            } else if (type == 1) {
                index = comboBox6.SelectedIndex;
                initAddrComboBox(1, comboBox6);
                comboBox6.SelectedIndex = index;
            } else if (type == 2) {
                index = comboBox7.SelectedIndex;
                initAddrComboBox(2, comboBox7);
                comboBox7.SelectedIndex = index;
            }
        }
        private void updateAddrComboBox(int type, ComboBox cmb, int olddisp, int newdisp)
        {
            // Keeps the same byte offset selected when the display format changes cell width. The
            // list is rebuilt only when the skip group actually changes; within one group (for
            // example 0 to 2) the old list and index stay as they are.
            int index = cmb.SelectedIndex;
            int selidx = -1;
            // Example: moving from byte cells (8) with index 13 to 32-bit cells gives 13 / 4 = 3,
            // the cell at offset 0x0C that contains byte 0x0D.
            if (newdisp >= 0 && newdisp <= 3) { // 4スキップ
                if (olddisp >= 4 && olddisp <= 7) { // 2スキップ
                    initAddrComboBox(type, cmb);
                    if (index >= 0) {
                        selidx = index / 2;
                    }
                } else if (olddisp >= 8) { // 1スキップ
                    initAddrComboBox(type, cmb);
                    if (index >= 0) {
                        selidx = index / 4;
                    }
                }
            } else if (newdisp >= 4 && newdisp <= 7) { // 2スキップ
                if (olddisp <= 3) { // 4スキップ
                    initAddrComboBox(type, cmb);
                    if (index >= 0) {
                        selidx = index * 2;
                    }
                } else if (olddisp >= 8) { // 1スキップ
                    initAddrComboBox(type, cmb);
                    if (index >= 0) {
                        selidx = index / 2;
                    }
                }
            } else if (newdisp >= 8 && newdisp <= 10) { // 1スキップ
                if (olddisp <= 3) { // 4スキップ
                    initAddrComboBox(type, cmb);
                    if (index >= 0) {
                        selidx = index * 4;
                    }
                } else if (olddisp >= 4 && olddisp <= 7) { // 2スキップ
                    initAddrComboBox(type, cmb);
                    if (index >= 0) {
                        selidx = index * 2;
                    }
                }
            }
            // When nothing was selected before, selidx stays -1 and the combo keeps whatever
            // selection the rebinding left.
            if (selidx >= 0) {
                cmb.SelectedIndex = selidx;
            }
        }
        #endregion

        #region アドレス欄(16進入力エリア)
        /// <summary>
        /// Turns a TextBox into an 8-digit hex field edited only in overwrite mode. The keyboard
        /// handlers below replace single nibbles of the stored address rather than editing the
        /// text. The empty context menu removes the cut and paste menu, and IME is disabled so only
        /// direct characters arrive.
        /// </summary>
        private void initAddrInput(TextBox tbaddr, uint addr)
        {
            tbaddr.Text = addr.ToString("X8");
            tbaddr.MaxLength = 8;
            tbaddr.ContextMenu = new ContextMenu();
            tbaddr.ImeMode = ImeMode.Disable;
            tbaddr.AcceptsTab = false;
            tbaddr.KeyPress += new KeyPressEventHandler(tbaddr_KeyPress);
            tbaddr.KeyDown += new KeyEventHandler(tbaddr_KeyDown);
            tbaddr.GotFocus += new EventHandler(tbaddr_GotFocus);
            tbaddr.MouseDoubleClick += new MouseEventHandler(tbaddr_MouseDoubleClick);
            tbaddr.MouseMove +=new MouseEventHandler(tbaddr_MouseMove);
            // The caret starts on the first digit, ready to overwrite the highest nibble.
            tbaddr.SelectionStart = 0;
        }
        /// <summary>
        /// The mouse move, double-click and focus handlers all zero the selection length, so the
        /// box only ever shows a caret and never a selected range.
        /// </summary>
        private void tbaddr_MouseMove(object sender, MouseEventArgs e)
        {
            ((TextBox)sender).SelectionLength = 0;
        }
        private void tbaddr_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ((TextBox)sender).SelectionLength = 0;
        }
        private void tbaddr_GotFocus(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectionLength = 0;
        }
        /// <summary>
        /// Only Back, Left and Right move the caret, one position at a time. Back moves left
        /// without deleting anything, because a digit can only be overwritten. Right can go as far
        /// as position 8, just past the last digit.
        /// </summary>
        private void tbaddr_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tbaddr = (TextBox)sender;
            int selidx = tbaddr.SelectionStart;
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Left){
                if (selidx > 0) {
                    selidx--;
                }
            } else if (e.KeyCode == Keys.Right) {
                if (selidx < tbaddr.MaxLength) {
                    selidx++;
                }
            }
            // Marking the key handled stops the box's own caret and delete handling, so the
            // position set just below is the only movement.
            e.Handled = true;
            tbaddr.SelectionStart = selidx;
        }
        /// <summary>
        /// Every key press is swallowed; a hex digit replaces the nibble under the caret in the
        /// stored address, and any other character does nothing.
        /// </summary>
        private void tbaddr_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if (char.IsDigit(e.KeyChar) ||
                (e.KeyChar >= 'A' && e.KeyChar <= 'F') ||
                (e.KeyChar >= 'a' && e.KeyChar <= 'f'))
            {
                TextBox tbaddr = (TextBox)sender;
                int selidx = tbaddr.SelectionStart;
                uint addr;
                // The control name assigned by initControl decides which area's base address is
                // being edited; a box with any other name ignores input.
                if (tbaddr.Name == "6402"){ // s
                    addr = TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR;
                } else if (tbaddr.Name == "6502") { // r
                    addr = TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR;
                } else if (tbaddr.Name == "6602") { // w
                    addr = TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR;
                } else {
                    return;
                }
                // A caret at position 8 (after the last digit) is clamped to 7, so typing at the
                // end overwrites the lowest digit.
                if (selidx < 0) {
                    selidx = 0;
                }else if (selidx >= 8) {
                    selidx = 7;
                }
                uint v;
                // Upper- and lowercase letters give the same nibble value, 10 to 15.
                if (char.IsDigit(e.KeyChar)) {
                    v = (uint)(e.KeyChar - '0');
                } else if (e.KeyChar >= 'A' && e.KeyChar <= 'F') {
                    v = (uint)(e.KeyChar - 'A' + 10);
                } else {
                    v = (uint)(e.KeyChar - 'a' + 10);
                }
                // Digit position p occupies bits 28 - 4p to 31 - 4p. Example: 00001000 with the
                // caret at 4 and key 'A' clears bits 12–15 and ORs in 0xA << 12, giving 0000A000.
                uint newaddr = addr;
                if (selidx == 0) {
                    newaddr &= 0x0FFFFFFF;
                    newaddr |= v << 28;
                } else if (selidx == 1) {
                    newaddr &= 0xF0FFFFFF;
                    newaddr |= v << 24;
                } else if (selidx == 2) {
                    newaddr &= 0xFF0FFFFF;
                    newaddr |= v << 20;
                } else if (selidx == 3) {
                    newaddr &= 0xFFF0FFFF;
                    newaddr |= v << 16;
                } else if (selidx == 4) {
                    newaddr &= 0xFFFF0FFF;
                    newaddr |= v << 12;
                } else if (selidx == 5) {
                    newaddr &= 0xFFFFF0FF;
                    newaddr |= v << 8;
                } else if (selidx == 6) {
                    newaddr &= 0xFFFFFF0F;
                    newaddr |= v << 4;
                } else {
                    newaddr &= 0xFFFFFFF0;
                    newaddr |= v ;
                }
                // Only a real change is stored, redrawn and relabelled; retyping the same digit
                // just advances the caret.
                if (addr != newaddr) {
                    tbaddr.Text = newaddr.ToString("X8");
                    if (tbaddr.Name == "6402") { // s
                        TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR = newaddr;
                        memSupdate();
                        updateAddrComboBox(0);
                    } else if (tbaddr.Name == "6502") { // r
                        TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR = newaddr;
                        memRupdate();
                        updateAddrComboBox(1);
                    } else if (tbaddr.Name == "6602") { // w
                        TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR = newaddr;
                        memWupdate();
                        updateAddrComboBox(2);
                    }
                }
                // The caret moves right after every accepted digit, up to 8, where the next digit
                // clamps back onto position 7.
                selidx++;
                tbaddr.SelectionStart = selidx;
            }
        }
        #endregion

        #region PLC設定画面
        /// <summary>PLC設定で使用するコントロールの初期化。
        /// (特殊な操作が必要なコントロールを処理する)
        /// </summary>
        private void initPlcSetting()
        {
            // Walks Program's setting list by asking for the entry after id, starting from -1,
            // until a disabled entry ends the list. Only hierarchy-0 entries become PLC choices;
            // their child rows are read later by comboBox1_SelectedIndexChanged.
            int id = -1;
            int selidx = 0;
            int count = 0;
            comboBox1.Items.Clear();
            for (; ; ) {
                Program.PlcSettingInfo info = Program.GetNextPlcSettingInfo(id);
                if (info.enable == false) {
                    break;
                }
                // count is the position the entry will take in the combo, so selidx ends on the
                // entry whose id matches PLCSIM_SELECT, or stays 0 when none does.
                if (info._hierarchy == 0) {
                    if (Properties.Settings.Default.PLCSIM_SELECT == info._id) {
                        selidx = count;
                    }
                    PlcSelectComboBoxItem itm = new PlcSelectComboBoxItem();
                    itm.info = info;
                    comboBox1.Items.Add(itm);
                    count++;
                }
                // Advances the walk to the entry just returned, including child entries that are
                // skipped here.
                id = info._id;
            }
            // Setting the index raises comboBox1_SelectedIndexChanged, which stores the choice and
            // builds its setting rows; with an empty list nothing is built.
            if (count > 0) {
                comboBox1.SelectedIndex = selidx;
            }
        }

        /// <summary>
        /// Fills a display-format combo from a list of window-object ids. Unlike initControl, only
        /// status 1 is accepted here, so a status 2 entry is left out rather than shown disabled.
        /// </summary>
        private void initDispComboBox(int[] ids, ComboBox cmb, int val)
        {
            cmb.Items.Clear();
            int count = 0;
            int sel = -1;
            foreach (int id in ids) {
                Program.WindowObjectInfo info = Program.FindWindowObjectInfo(id);
                if (info.enable == false || info.status != 1) {
                    continue;
                }
                ComboBoxCustomItem itm = new ComboBoxCustomItem();
                itm.text = Program.FindSentenceString(info.sentence);
                itm.id = id;
                cmb.Items.Add(itm);
                // The stored display code is compared with id modulo 20, for example 6525 % 20 =
                // 5; sel counts only the items actually added, so it remains a valid combo index
                // when some ids are skipped.
                if (val == (id % 20)) {
                    sel = count;
                }
                count++;
            }
            // When no item matches the stored code, the combo stays unselected and its change
            // handler does not run.
            if (sel >= 0) {
                cmb.SelectedIndex = sel;
            }
        }

        /// <summary>
        /// Builds the cell for one setting row: a panel named "B" + id whose first child is either
        /// a read-only label or an editor. findControlByID fetches that first child. Editors are
        /// named with the bare id, so control_TextChanged and control_GotFocus can parse the name
        /// back to the setting id.
        /// </summary>
        private Panel MakePanel(Program.PlcSettingInfo info, Font font)
        {
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.AutoSize = true;
            panel.BackColor = SystemColors.Window;
            panel.BorderStyle = BorderStyle.None;
            panel.Margin = new Padding(1,1,0,0);
            panel.Text = "";
            panel.Font = font;
            panel.Name = "B" + info._id.ToString();
            // Attribute 0 marks a display-only value: a label named "R" + id, which label_Click
            // strips back to the id when clicked.
            if (info._attribute == 0) {
                Label label = new Label();
                label.Dock = DockStyle.Fill;
                label.Font = font;
                label.Name = "R" + info._id.ToString();
                label.Text = "";
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.BackColor = SystemColors.Window;
                label.ForeColor = SystemColors.WindowText;
                label.Click +=new EventHandler(label_Click);
                panel.Controls.Add(label);
            } else {
                // param_type chooses the editor, and control_SetValue and control_GetValue must
                // use the same mapping: 0 numeric box, 1 choice list, 2 byte string, 3 hex number,
                // 4 decimal number.
                if (info._param_type == 0) {		// 数値のみ
                    NumTextBox nbox = new NumTextBox();
                    nbox.Dock = DockStyle.Fill;
                    nbox.Font = font;
                    nbox.Name = info._id.ToString();
                    nbox.Text = "";
                    nbox.MaxValue = info._max;
                    nbox.MinValue = info._min;
                    nbox.GotFocus += control_GotFocus;
                    nbox.LostFocus += control_LostFocus;
                    nbox.TextChanged +=control_TextChanged;
                    panel.Controls.Add(nbox);
                } else if (info._param_type == 1) {	// 選択肢
                    ComboBox combo = new ComboBox();
                    combo.Dock = DockStyle.Fill;
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.Font = font;
                    combo.Name = info._id.ToString();
                    // The loop is bounded by _list_num but also reads _list_sentence, so both
                    // lists must have the same length; combo position i then stands for the value
                    // _list_num[i].
                    for (int i = 0; i < info._list_num.Length; i++) {
                        combo.Items.Add(Program.FindSentenceString(info._list_sentence[i]));
                    }
                    // The choice starts unselected; control_SetValue later selects the entry whose
                    // number matches the stored value.
                    combo.SelectedIndex = -1;
                    combo.GotFocus += control_GotFocus;
                    combo.LostFocus += control_LostFocus;
                    combo.TextChanged +=control_TextChanged;
                    panel.Controls.Add(combo);
                } else if (info._param_type == 2) {	// データバイト列
                    HexTextBox hex = new HexTextBox();
                    hex.Dock = DockStyle.Fill;
                    // _datasize sets how many bytes the hex box edits; control_GetValue and
                    // control_SetValue read and write up to that many bytes, most significant
                    // first.
                    hex.ByteCount = info._datasize;
                    hex.HexMode = true;
                    hex.HexDelete = false;
                    hex.Name = info._id.ToString();
                    hex.Font = font;
                    hex.GotFocus += control_GotFocus;
                    hex.LostFocus += control_LostFocus;
                    hex.TextChanged +=control_TextChanged;
                    panel.Controls.Add(hex);
                } else if (info._param_type == 3) {	// HEX数値
                    HexNumTextBox hnbox = new HexNumTextBox();
                    hnbox.Dock = DockStyle.Fill;
                    hnbox.Name = info._id.ToString();
                    hnbox.MinValue = info._min;
                    hnbox.MaxValue = info._max;
                    // Two hex characters per byte, so a 2-byte value takes at most four
                    // characters.
                    hnbox.MaxLength = info._datasize * 2;
                    hnbox.Font = font;
                    hnbox.GotFocus += control_GotFocus;
                    hnbox.LostFocus += control_LostFocus;
                    hnbox.TextChanged += control_TextChanged;
                    panel.Controls.Add(hnbox);
                } else if (info._param_type == 4) {	// 10進数値
                    DecNumTextBox nbox = new DecNumTextBox();
                    nbox.Dock = DockStyle.Fill;
                    nbox.Font = font;
                    nbox.Name = info._id.ToString();
                    nbox.Text = "";
                    nbox.MaxValue = info._max;
                    nbox.MinValue = info._min;
                    nbox.GotFocus += control_GotFocus;
                    nbox.LostFocus += control_LostFocus;
                    nbox.TextChanged += control_TextChanged;
                    panel.Controls.Add(nbox);
                }
            }
            return panel;
        }

        /// <summary>
        /// Shows an int setting value in the cell built by MakePanel, using the same param_type
        /// mapping. For read-only labels the value is formatted here; for editors it is handed to
        /// the editor's own value property or selection.
        /// </summary>
        private void control_SetValue(Program.PlcSettingInfo info, Control c, int value)
        {
            if (info._attribute == 0) {
                Label lbl = (Label)c;
                if (info._param_type == 0) {
                    lbl.Text = value.ToString();
                } else if (info._param_type == 1) {
                    lbl.Text = "";
                    for (int i = 0; i < info._list_num.Length; i++) {
                        if (info._list_num[i] == (ulong)value) {
                            lbl.Text = Program.FindSentenceString(info._list_sentence[i]);
                            break;
                        }
                    }
                } else if (info._param_type == 2) {
                    // Byte strings are shown most significant byte first and comma separated;
                    // datasize 2 with value 0x1234 gives "12,34", and any size other than 1–3
                    // shows four bytes.
                    if (info._datasize == 1){
                        lbl.Text = ((byte)value).ToString("X2");
                    } else if(info._datasize == 2) {
                        // The byte casts keep only the low 8 bits of each shifted value.
                        lbl.Text = ((byte)(value >> 8)).ToString("X2") + "," +
                                   ((byte)(value >> 0)).ToString("X2");
                    } else if(info._datasize == 3) {
                        lbl.Text = ((byte)(value >> 16)).ToString("X2") + "," +
                                   ((byte)(value >> 8)).ToString("X2") + "," +
                                   ((byte)(value >> 0)).ToString("X2");
                    } else {
                        lbl.Text = ((byte)(value >> 24)).ToString("X2") + "," +
                                   ((byte)(value >> 16)).ToString("X2") + "," +
                                   ((byte)(value >> 8)).ToString("X2") + "," +
                                   ((byte)(value >> 0)).ToString("X2");
                    }
                } else if (info._param_type == 3) {
                    uint val = (uint)value;
                    if (info._datasize == 1) {
                        lbl.Text = val.ToString("X2");
                    } else if (info._datasize == 2) {
                        lbl.Text = val.ToString("X4");
                    } else if (info._datasize == 3) {
                        lbl.Text = val.ToString("X6");
                    } else {
                        lbl.Text = val.ToString("X8");
                    }
                } else if (info._param_type == 4) {
                    // The number of digits comes from the decimal length of _max, so max 9999
                    // gives the format "{0:D4}" and value 42 shows as "0042".
                    int digits = info._max.ToString().Length;
                    string fmt = "{0:D" + digits.ToString() + "}";
                    lbl.Text = String.Format(fmt, value);
                }
            } else {
                // Editable cells receive the raw value and format it themselves.
                if (info._param_type == 0) {
                    ((NumTextBox)c).Text = value.ToString();
                } else if (info._param_type == 1) {
                    // No matching list value leaves sel at -1, which clears the selection.
                    ComboBox cmb = (ComboBox)c;
                    int sel = -1;
                    for (int i = 0; i < info._list_num.Length; i++) {
                        if (info._list_num[i] == (ulong)value) {
                            sel = i;
                            break;
                        }
                    }
                    cmb.SelectedIndex = sel;
                } else if (info._param_type == 2) {
                    HexTextBox hex = (HexTextBox)c;
                    // The bytes are written most significant first, the same order
                    // control_GetValue reads them back.
                    if (hex.ByteCount == 1) {
                        hex.SetData(0, (byte)value);
                    } else if (hex.ByteCount == 2) {
                        hex.SetData(0, (byte)(value >> 8));
                        hex.SetData(1, (byte)(value >> 0));

                    } else if (hex.ByteCount == 3) {
                        hex.SetData(0, (byte)(value >> 16));
                        hex.SetData(1, (byte)(value >> 8));
                        hex.SetData(2, (byte)(value >> 0));
                    } else if (hex.ByteCount >= 4) {
                        hex.SetData(0, (byte)(value >> 24));
                        hex.SetData(1, (byte)(value >> 16));
                        hex.SetData(2, (byte)(value >> 8));
                        hex.SetData(3, (byte)(value >> 0));
                    }
                } else if (info._param_type == 3) {
                    ((HexNumTextBox)c).ulongValue = (ulong)value;
                } else if (info._param_type == 4) {
                    ((DecNumTextBox)c).ulongValue = (ulong)value;
                }
            }
        }

        /// <summary>
        /// Reads the current value of an editor as a ulong for setting id. Unknown ids, an
        /// unselected choice and an unknown param_type all give 0.
        /// </summary>
        private ulong control_GetValue(int id, object obj)
        {
            Program.PlcSettingInfo info = Program.FindPlcSettingInfo(id);
            if (info.enable == false) {
                return 0;
            }
            if (info._param_type == 0) {
                return ((NumTextBox)obj).ulongValue;
            } else if (info._param_type == 1) {
                // The selected position indexes _list_num, so a choice returns its listed number
                // rather than its position.
                int index = ((ComboBox)obj).SelectedIndex;
                if (index >= 0 && index < info._list_num.Length) {
                    return info._list_num[index];
                }
            } else if (info._param_type == 2) {
                ulong data = 0;
                HexTextBox hex = (HexTextBox)obj;
                // The bytes are folded most significant first: bytes 12 and 34 give 0x1234.
                for (int i = 0; i < hex.ByteCount; i++) {
                    data <<= 8;
                    data += hex.GetData(i);
                }
                return data;
            } else if (info._param_type == 3) {
                return ((HexNumTextBox)obj).ulongValue;
            } else if (info._param_type == 4) {
                return ((DecNumTextBox)obj).ulongValue;
            }
            return 0;
        }


        /// <summary>
        /// Writes an edited value back into the PLC parameters as soon as an editor changes.
        /// </summary>
        private void control_TextChanged(object sender, EventArgs e)
        {
            int id = 0;
            try {
                // Only editors carry purely numeric names, so any other sender fails to parse and
                // is ignored.
                id = int.Parse(((Control)sender).Name);
            } catch (Exception) {
                return;
            }
            // Only PLC 100 has parameters here; ids 101–105 go to the five TYPE1 parameters that
            // MCT4F4CrecvData compares with each incoming access route. The ulong from
            // control_GetValue is cast to int before storing.
            if (TorviZa.Properties.Settings.Default.PLCSIM_SELECT == 100) {
                if (id == 101) {
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM1 = (int)control_GetValue(id, sender);
                } else if (id == 102) {
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM2 = (int)control_GetValue(id, sender);
                } else if (id == 103) {
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM3 = (int)control_GetValue(id, sender);
                } else if (id == 104) {
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM4 = (int)control_GetValue(id, sender);
                } else if (id == 105) {
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM5 = (int)control_GetValue(id, sender);
                }
            }
        }
        /// <summary>
        /// Id of the setting row whose label is highlighted, or -1 when none is.
        /// </summary>
        private int selectSettingID = -1;

        /// <summary>
        /// Moves the row highlight to setting id, shows that setting's help text in label14 and
        /// moves focus to the row's editor. An id with no label clears the highlight and leaves
        /// selectSettingID at -1.
        /// </summary>
        private void SetSelectSetting(int id)
        {
            if (selectSettingID == id) {
                return;
            }
            // The previous row's colours are reset and the help text cleared, but only when its
            // label still exists.
            if (selectSettingID >= 0) {
                Label bak = findLabelByID(selectSettingID);
                if (bak != null) {
                    bak.ForeColor = SystemColors.ControlText;
                    bak.BackColor = SystemColors.Window;
                    label14.Text = "";
                }
            }
            // Cleared before the focus call and set only afterwards, so the GotFocus re-entry that
            // Focus can cause, carrying the same id, is not stopped by the early return above.
            selectSettingID = -1;
            Label lbl = findLabelByID(id);
            if (lbl != null) {
                lbl.ForeColor = SystemColors.HighlightText;
                lbl.BackColor = SystemColors.Highlight;
                Program.PlcSettingInfo info = Program.FindPlcSettingInfo(id);
                if (info.enable) {
                    label14.Text = Program.FindSentenceString(info._textmessage);
                    // For a read-only row the first child is the "R" label, so focus goes to that
                    // label.
                    Control cc = findControlByID(id);
                    if (cc != null) {
                        cc.Focus();
                    }
                }
                selectSettingID = id;
            }
        }
        /// <summary>
        /// Finds the row label named "A" + id; only direct children of tableLayoutPanel1 are
        /// searched, which is where comboBox1_SelectedIndexChanged places them.
        /// </summary>
        private Label findLabelByID(int id)
        {
            string name = "A" + id.ToString();
            foreach (Control c in tableLayoutPanel1.Controls) {
                if (c.Name == name) {
                    return (Label)c;
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the "B" + id cell panel and returns its first child, the editor or read-only
        /// label; an empty or missing panel gives null.
        /// </summary>
        private Control findControlByID(int id)
        {
            string name = "B" + id.ToString();
            foreach (Control c in tableLayoutPanel1.Controls) {
                if (c.Name == name) {
                    Panel pan = (Panel)c;
                    if(pan.Controls.Count > 0){
                        return pan.Controls[0];
                    }
                }
            }
            return null;
        }

        private void control_LostFocus(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Focusing an editor selects its row; a name that does not parse is ignored.
        /// </summary>
        private void control_GotFocus(object sender, EventArgs e)
        {
            try {
                int id = int.Parse(((Control)sender).Name);
                SetSelectSetting(id);
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Clicking a row label ("A" + id) or a read-only value label ("R" + id) selects that row;
        /// other names are ignored.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            string name = ((Control)sender).Name;
            if (name.Length > 0) {
                if (name[0] == 'A' || name[0] == 'R') {
                    name = name.Remove(0, 1);
                    try {
                        int id = int.Parse(name);
                        SetSelectSetting(id);
                    } catch (Exception) {
                    }
                }
            }
        }

        /// <summary>
        /// Builds a setting cell for PLC 100 and fills ids 101–105 from the five TYPE1 parameters;
        /// other ids get an empty editor. Setting the value can raise control_TextChanged, which
        /// stores the value read back from the editor into the same parameter.
        /// </summary>
        private Panel MakeMCType4Frame4CPanel(Program.PlcSettingInfo info, Font font)
        {
            Panel panel = MakePanel(info, font);
            if (info._id == 101) {
                control_SetValue(info, panel.Controls[0],
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM1);
            } else if (info._id == 102) {
                control_SetValue(info, panel.Controls[0],
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM2);
            } else if (info._id == 103) {
                control_SetValue(info, panel.Controls[0],
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM3);
            } else if (info._id == 104) {
                control_SetValue(info, panel.Controls[0],
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM4);
            } else if (info._id == 105) {
                control_SetValue(info, panel.Controls[0],
                    TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM5);
            }
            return panel;
        }
        #endregion

        #region PLC選択コンボボックス
        /// <summary>PLC選択コンボボックスの項目。
        /// </summary>
        private class PlcSelectComboBoxItem
        {
            /// <summary>
            /// The setting entry this item stands for; its _id becomes PLCSIM_SELECT and is the
            /// parent from which the child rows are walked.
            /// </summary>
            public Program.PlcSettingInfo info;
            /// <summary>コンボボックスに表示する文字列。
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                // The combo shows this text, so the visible label comes from the sentence table
                // rather than from the entry itself.
                return Program.FindSentenceString(info._sentenceID);
            }
        }

        /// <summary>PLC選択コンボボックスで、選択した値が変更になったときの処理。
        /// 設定画面がPLCごとに違う為、選択PLCに応じたレイアウトを作成する。
        /// </summary>
        /// <param name="sender">通知元オブジェクト</param>
        /// <param name="e">引数</param>
        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            PlcSelectComboBoxItem itm = (PlcSelectComboBoxItem)cmb.SelectedItem;
            // The choice is stored first, because the PLC 100 checks below and in
            // control_TextChanged read this setting.
            TorviZa.Properties.Settings.Default.PLCSIM_SELECT = itm.info._id;
            //
            tableLayoutPanel1.SuspendLayout();
            //
            for (int i = tableLayoutPanel1.Controls.Count - 1; i >= 0; i--) {
                // Disposing a child removes it from the collection, so the loop runs from the end
                // to keep the remaining indexes valid.
                tableLayoutPanel1.Controls[i].Dispose();
            }
            tableLayoutPanel1.Controls.Clear();
            // Rows and row styles are reset together so the rebuilt table has exactly one row per
            // child entry plus the trailing row.
            tableLayoutPanel1.RowCount = 0;
            tableLayoutPanel1.RowStyles.Clear();
            //
            Padding pw = tableLayoutPanel1.Padding;
            Padding padOrg = pw;
            // While rows are added, right padding the width of a vertical scroll bar is reserved;
            // the original padding is put back after layout resumes.
            pw.Right = SystemInformation.VerticalScrollBarWidth;
            tableLayoutPanel1.Padding = pw;
            //
            int parent = itm.info._id;
            Font font = tableLayoutPanel1.Font;
            int pos;
            for (pos = 0; ; pos++) {
                Program.PlcSettingInfo info = Program.GetNextPlcSettingInfo(parent);
                // Child rows end at the first disabled entry or at the next hierarchy-0 entry,
                // which is the next PLC.
                if (!info.enable || info._hierarchy == 0) {
                    break;
                }
                Label label = new Label();
                label.BackColor = System.Drawing.SystemColors.Window;
                // The "A" + id name is what findLabelByID and label_Click look for.
                label.Name = "A" + info._id;
                label.Dock = System.Windows.Forms.DockStyle.Fill;
                label.BorderStyle = System.Windows.Forms.BorderStyle.None;
                label.Margin = new Padding(1, 1, 0, 0);
                label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                label.Font = font;
                label.AutoSize = false;
                label.Click += new EventHandler(label_Click);
                label.Text = Program.FindSentenceString(info._sentenceID);
                tableLayoutPanel1.Controls.Add(label, 0, pos);
                // Only PLC 100 has value editors; other PLCs show the row labels alone.
                if (TorviZa.Properties.Settings.Default.PLCSIM_SELECT == 100) {
                    Panel panel = MakeMCType4Frame4CPanel(info, font);
                    tableLayoutPanel1.Controls.Add(panel, 1, pos);
                }
                // Each row gets an auto-size style at its own position, so rows grow to fit their
                // label or editor.
                tableLayoutPanel1.RowCount++;
                tableLayoutPanel1.RowStyles.Insert(pos, new RowStyle(SizeType.AutoSize));
                // The next lookup starts after this row's entry.
                parent = info._id;
            }
            // An extra auto-size row after the last child absorbs the remaining space, so the real
            // rows keep their natural height.
            tableLayoutPanel1.RowCount++;
            tableLayoutPanel1.RowStyles.Insert(pos, new RowStyle(SizeType.AutoSize));
            //
            tableLayoutPanel1.ResumeLayout();
            //
            tableLayoutPanel1.Padding = padOrg;
            tableLayoutPanel1.AutoScrollPosition = new Point(0, 0);
            label14.Text = "";
            // The old highlighted id is forgotten because its label has just been disposed.
            selectSettingID = -1;
        }
        #endregion

        #region コントロールの初期化
        /// <summary>コントロールの初期化。
        /// </summary>
        /// <param name="id">コントロールID</param>
        /// <param name="c">コントロール</param>
        private void initControl(int id, Control c)
        {
            // Applies a window-object entry to a control: Name, font, text and enabled state. A
            // disabled entry or a status other than 1 or 2 removes the control from its parent
            // instead, so the control must already have a parent.
            Program.WindowObjectInfo info = Program.FindWindowObjectInfo(id);
            // The name is set even when the control is then removed, so any later lookup by Name
            // still sees the id.
            c.Name = id.ToString();
            if (info.enable == false || (info.status != 1 && info.status != 2)) {
                c.Parent.Controls.Remove(c);
                return;
            }
            c.Font = Program.GetAppFont(info);
            c.Name = id.ToString();
            if (info.sentence >= 0) {
                c.Text = Program.FindSentenceString(info.sentence);
            } else {
                c.Text = "";
            }
            // Status 1 enables the control, status 2 shows it disabled.
            if (info.status == 1){ // Enable
                c.Enabled = true;
            } else {
                c.Enabled = false;
            }
        }
        #endregion

        #region ボタン
        /// <summary>
        /// ボタンが押された
        /// </summary>
        private void button9_Click(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            // A panel taller than 24 pixels counts as expanded. Collapsing removes the inner table
            // and shrinks the panel to 24; expanding puts the table back at 180, the height set in
            // InitializeComponent.
            if (panel4.Size.Height > 24) {
                btn.BackgroundImage = TorviZa.Properties.Resources.down;
                groupBox1.Controls.Remove(tableLayoutPanel2);
                panel4.Size = new System.Drawing.Size(24, 24);
            } else {
                btn.BackgroundImage = TorviZa.Properties.Resources.up;
                groupBox1.Controls.Add(tableLayoutPanel2);
                panel4.Size = new System.Drawing.Size(24, 180);
            }
        }
        /// <summary>
        /// ボタンが押された
        /// </summary>
        private void button10_Click(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            // Same fold and unfold as button9 for the command button grid, whose expanded height
            // is 200.
            if (panel6.Size.Height > 24) {
                btn.BackgroundImage = TorviZa.Properties.Resources.down;
                groupBox2.Controls.Remove(tableLayoutPanel4);
                panel6.Size = new System.Drawing.Size(24, 24);
            } else {
                btn.BackgroundImage = TorviZa.Properties.Resources.up;
                groupBox2.Controls.Add(tableLayoutPanel4);
                panel6.Size = new System.Drawing.Size(24, 200);
            }
        }

        /// <summary>コマンド操作ボタンが押されたとき。
        /// 割り当てられたコマンドを送信、またはメモリを操作する。
        /// </summary>
        /// <param name="sender">通知元オブジェクト</param>
        /// <param name="e">引数</param>
        private void commandButton_Click(object sender, System.EventArgs e)
        {
            // Runs the command list bound to the pressed button. Strings starting with "IN_" edit
            // the simulated memory locally and every other string is sent to the serial port, in
            // list order. Any exception, for example from a name that is not a number, ends the
            // batch quietly, and commands already sent stay sent.
            try {
                Control ctrl = (Control)sender;
                // The Name is the window-object id that initControl gave the button.
                int id = int.Parse(ctrl.Name);
                string[] cmd = Program.GetCommandFromWindowObject(id);
                if (cmd == null || cmd.Length == 0) {
                    return;
                }
                bool _mem = false;
                foreach (string s in cmd) {
                    // Only the first three characters are checked here; execMemCommand validates
                    // the rest.
                    if (s.Length >= 3 && s[0] == 'I' && s[1] == 'N' && s[2] == '_') {
                        execMemCommand(s);
                        _mem = true;
                    } else {
                        Program.SerialCommandSend(s);
                    }
                }
                // All dumps are redrawn once after the whole list rather than after each memory
                // command.
                if (_mem) {
                    memUpdateAll();
                }
            } catch (System.Exception) {
            }
        }
        #endregion

        #region ダンプ欄
        /// <summary>
        /// Item of the display-format combos; id modulo 20 is the display code stored in the
        /// settings.
        /// </summary>
        private class ComboBoxCustomItem
        {
            public string text;
            public int id;
            public override string ToString()
            {
                return text;
            }
        }
        private void comboBox2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            ComboBoxCustomItem itm = (ComboBoxCustomItem)combo.SelectedItem;
            // Nothing is done when the chosen code equals the stored one, which also stops the
            // preselection made at construction from redrawing.
            if ((itm.id % 20) != TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP) {
                int oldval = TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP;
                int newval = itm.id % 20;
                TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP = newval;
                // The redraw happens before the address combo is remapped, so it still uses the
                // old selection index; the remap then changes comboBox5's index, which redraws
                // again with the mapped cell.
                memSupdate();
                panel1.AutoScrollMinSize = memSpictureBox.Size;
                // Example: going from byte cells (8) to 32-bit cells (0) with index 13 selected
                // leaves index 3, the cell at offset 0x0C.
                updateAddrComboBox(0, comboBox5, oldval, newval);

                // The data entry box switches to the new format so typed values match what the
                // dump shows.
                initDataInput(dataInputTextBox1, newval);
            }
        }

        /// <summary>
        /// R-area version of comboBox2_SelectedIndexChanged, with the same ordering of redraw,
        /// scroll resize, remap and input mode.
        /// </summary>
        private void comboBox3_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            ComboBoxCustomItem itm = (ComboBoxCustomItem)combo.SelectedItem;
            if ((itm.id % 20) != TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP) {
                int oldval = TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP;
                int newval = itm.id % 20;
                TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP = newval;
                memRupdate();
                panel2.AutoScrollMinSize = memRpictureBox.Size;
                updateAddrComboBox(1, comboBox6, oldval, newval);

                initDataInput(dataInputTextBox2, newval);
            }
        }

        /// <summary>
        /// W-area version of the same handler.
        /// </summary>
        private void comboBox4_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            ComboBoxCustomItem itm = (ComboBoxCustomItem)combo.SelectedItem;
            if ((itm.id % 20) != TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP) {
                int oldval = TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP;
                int newval = itm.id % 20;
                TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP = newval;
                memWupdate();
                panel3.AutoScrollMinSize = memWpictureBox.Size;
                updateAddrComboBox(2, comboBox7, oldval, newval);

                initDataInput(dataInputTextBox3, newval);
            }
        }

        /// <summary>
        /// Selecting another address only moves the red cell outline, so only the S dump is
        /// redrawn.
        /// </summary>
        private void comboBox5_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            memSupdate();
        }

        private void comboBox6_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            memRupdate();
        }

        private void comboBox7_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            memWupdate();
        }

        #region データ入力欄
        /// <summary>
        /// Maps the display codes onto DataInputTextBox modes: the dump's LOW formats use the LE
        /// modes and HIGH formats the BE modes. An unknown code falls back to ASCII, as does code
        /// 10.
        /// </summary>
        private void initDataInput(DataInputTextBox tb, int disp)
        {
            switch (disp) {
                case 0:	// 32bitLE
                    tb.InputMode = DataInputTextBox.enInputMode.HEX32LE;
                    break;
                case 1:	// 32bitBE
                    tb.InputMode = DataInputTextBox.enInputMode.HEX32BE;
                    break;
                case 2:	// 32bitLE
                    tb.InputMode = DataInputTextBox.enInputMode.DEC32LE;
                    break;
                case 3:	// 32bitBE
                    tb.InputMode = DataInputTextBox.enInputMode.DEC32BE;
                    break;
                case 4:	// 16bitLE
                    tb.InputMode = DataInputTextBox.enInputMode.HEX16LE;
                    break;
                case 5:	// 16bitBE
                    tb.InputMode = DataInputTextBox.enInputMode.HEX16BE;
                    break;
                case 6:	// 16bitLE
                    tb.InputMode = DataInputTextBox.enInputMode.DEC16LE;
                    break;
                case 7:	// 16bitBE
                    tb.InputMode = DataInputTextBox.enInputMode.DEC16BE;
                    break;
                case 8:	// 8bit
                    tb.InputMode = DataInputTextBox.enInputMode.HEXBYTE;
                    break;
                case 9:	// 8bit
                    tb.InputMode = DataInputTextBox.enInputMode.DECBYTE;
                    break;
                case 10: // ASCII
                    tb.InputMode = DataInputTextBox.enInputMode.ASCII;
                    break;
                default:
                    tb.InputMode = DataInputTextBox.enInputMode.ASCII;
                    break;
            }
        }
        #endregion

        #region メモリダンプ
        #region メモリ書き込み
        /// <summary>
        /// Writes the typed data into memory at the selected S cell. The byte address is the S base
        /// plus index × cell width: base 0x1000, 16-bit cells (skip 2) and index 5 give 0x100A.
        /// </summary>
        private void button3_Click(object sender, System.EventArgs e)
        {
            if (comboBox5.SelectedIndex >= 0) {
                // アドレス
                int index = comboBox5.SelectedIndex;
                ComboBoxAddrItem dat = (ComboBoxAddrItem)comboBox5.Items[index];
                uint addr = TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR +
                    (uint)(index * dat.skip);
                // データ
                if (dataInputTextBox1.Text.Length > 0) {
                    // execMemWrite writes each byte into every area whose range covers that
                    // address, not only S.
                    execMemWrite(addr, dataInputTextBox1.GetByteData());
                    // All three dumps are redrawn because the write may also have landed in R or
                    // W.
                    memUpdateAll();
                }
            }
        }

        /// <summary>
        /// Enter in the data box acts as the write button; the handler reads only the form's own
        /// controls, so null arguments are enough.
        /// </summary>
        private void dataInputTextBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                button3_Click(null, null);
            }
        }

        /// <summary>
        /// R-area write, with the same address rule on the R base and comboBox6.
        /// </summary>
        private void button5_Click(object sender, System.EventArgs e)
        {
            if (comboBox6.SelectedIndex >= 0) {
                // アドレス
                int index = comboBox6.SelectedIndex;
                ComboBoxAddrItem dat = (ComboBoxAddrItem)comboBox6.Items[index];
                uint addr = TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR +
                    (uint)(index * dat.skip);
                // データ
                if (dataInputTextBox2.Text.Length > 0) {
                    execMemWrite(addr, dataInputTextBox2.GetByteData());
                    memUpdateAll();
                }
            }
        }

        private void dataInputTextBox2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                button5_Click(null, null);
            }
        }

        /// <summary>
        /// W-area write, with the same address rule on the W base and comboBox7.
        /// </summary>
        private void button7_Click(object sender, System.EventArgs e)
        {
            if (comboBox7.SelectedIndex >= 0) {
                // アドレス
                int index = comboBox7.SelectedIndex;
                ComboBoxAddrItem dat = (ComboBoxAddrItem)comboBox7.Items[index];
                uint addr = TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR +
                    (uint)(index * dat.skip);
                // データ
                if (dataInputTextBox3.Text.Length > 0) {
                    execMemWrite(addr, dataInputTextBox3.GetByteData());
                    memUpdateAll();
                }
            }
        }
        private void dataInputTextBox3_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                button7_Click(null, null);
            }
        }
        #endregion

        #region メモリクリアボタン
        /// <summary>
        /// Clears the 256 bytes starting at the S base; bytes of R or W at the same addresses are
        /// cleared too, so all dumps are redrawn.
        /// </summary>
        private void button4_Click(object sender, System.EventArgs e)
        {
            execMemClear(TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR, memS.Length);
            memUpdateAll();
        }

        private void button6_Click(object sender, System.EventArgs e)
        {
            execMemClear(TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR, memR.Length);
            memUpdateAll();
        }

        private void button8_Click(object sender, System.EventArgs e)
        {
            execMemClear(TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR, memW.Length);
            memUpdateAll();
        }
        #endregion

        #region メモリダンプ クリック位置選択
        /// <summary>
        /// Turns a click position on a dump picture into a cell index that matches the address
        /// combo, or -1 when the click falls outside a data cell. The picture height is split into
        /// 17 equal bands: band 0 is the header and bands 1–16 are the data rows.
        /// </summary>
        private int memXYtoSelectIndex(float addrW, float celW, int h, int x, int y, int disp)
        {
            int px = -1;
            int py = -1;
            //
            for (int i = 1; i <= 17; i++) {
                // Integer division places band i's bottom edge at h·i/17. With h = 306 the edges
                // are 18, 36 and 54, so y = 40 gives i = 3 and row py = 1, the +10 row; clicks on
                // the header give py = -1.
                if (y < ((h * i) / 17)) {
                    py = i - 2;
                    break;
                }
            }
            // Cells per row follow the format group: 16 for byte cells, 8 for 16-bit and 4 for
            // 32-bit cells; an unknown code leaves 0, and then no column matches.
            int codecnt = 0;
            if (disp == 8 || disp == 9 || disp == 10) {
                codecnt = 16;
            }
            if (disp == 4 || disp == 5 || disp == 6 || disp == 7) {
                codecnt = 8;
            }
            if (disp == 0 || disp == 1 || disp == 2 || disp == 3) {
                codecnt = 4;
            }
            //
            if (x > addrW) {
                // Columns start just after the address column; x inside cell i satisfies addrW +
                // celW·i ≤ x < addrW + celW·(i + 1). Clicks in the address column or beyond the
                // last cell leave px at -1.
                for (int i = 0; i < codecnt; i++) {
                    if (x < (addrW + (celW * (i + 1)))) {
                        px = i;
                        break;
                    }
                }
            }
            // Example: row 1 and column 2 in a 4-cell layout give index 6, the cell at byte offset
            // 0x18.
            if (px >= 0 && py >= 0) {
                return py * codecnt + px;
            }
            return -1;
        }
        /// <summary>S領域クリック位置選択。
        /// </summary>
        /// <param name="sender">通知元オブジェクト</param>
        /// <param name="e">引数</param>
        private void memSpictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The current picture height is used, so the bands match the last draw; the widths
            // saved by that draw give the columns.
            int h = memSpictureBox.Size.Height;
            int index = memXYtoSelectIndex(memSaddrW, memScelW, h, e.X, e.Y,
                TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP);
            if (index >= 0) {
                // Changing the combo index redraws the dump with the clicked cell outlined.
                comboBox5.SelectedIndex = index;
                // The caret goes to the start of the data box so a value can be typed for the
                // clicked cell right away.
                dataInputTextBox1.SelectionStart = 0;
                dataInputTextBox1.Focus();
            }
        }

        /// <summary>R領域クリック位置選択。
        /// </summary>
        /// <param name="sender">通知元オブジェクト</param>
        /// <param name="e">引数</param>
        private void memRpictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // R-area version of the click selection, using the widths from the last R draw.
            int h = memRpictureBox.Size.Height;
            int index = memXYtoSelectIndex(memRaddrW, memRcelW, h, e.X, e.Y,
                TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP);
            if (index >= 0) {
                comboBox6.SelectedIndex = index;
                dataInputTextBox2.SelectionStart = 0;
                dataInputTextBox2.Focus();
            }
        }
        /// <summary>W領域クリック位置選択。
        /// </summary>
        /// <param name="sender">通知元オブジェクト</param>
        /// <param name="e">引数</param>
        private void memWpictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // W-area version of the click selection, using the widths from the last W draw.
            int h = memWpictureBox.Size.Height;
            int index = memXYtoSelectIndex(memWaddrW, memWcelW, h, e.X, e.Y,
                TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP);
            if (index >= 0) {
                comboBox7.SelectedIndex = index;
                dataInputTextBox3.SelectionStart = 0;
                dataInputTextBox3.Focus();
            }
        }
        #endregion

        #region メモリダンプ画面更新
        /// <summary>
        /// Redraws the S dump in the stored format with the combo's cell outlined, and saves the
        /// column widths the click handler uses.
        /// </summary>
        private void memSupdate()
        {
            // The combo index is passed straight to the drawing code, so it must already be in the
            // current format's cell units; -1 draws no outline.
            int selidx = comboBox5.SelectedIndex;
            if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 0) {
                memDraw32HEXL(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 1) {
                memDraw32HEXB(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 2) {
                memDraw32DECL(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 3) {
                memDraw32DECB(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 4) {
                memDraw16HEXL(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 5) {
                memDraw16HEXB(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 6) {
                memDraw16DECL(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 7) {
                memDraw16DECB(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 8) {
                memDraw8HEX(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 9) {
                memDraw8DEC(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_DISP == 10) {
                memDrawASCII(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            } else {
                // Any unknown code is drawn as byte hex, with 16 cells per row.
                memDraw8HEX(memSpictureBox, memS, selidx, out memSaddrW, out memScelW);
            }
        }
        /// <summary>
        /// R-area counterpart of memSupdate.
        /// </summary>
        private void memRupdate()
        {
            int selidx = comboBox6.SelectedIndex;
            if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 0) {
                memDraw32HEXL(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if(TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 1) {
                memDraw32HEXB(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 2) {
                memDraw32DECL(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 3) {
                memDraw32DECB(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 4) {
                memDraw16HEXL(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 5) {
                memDraw16HEXB(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 6) {
                memDraw16DECL(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 7) {
                memDraw16DECB(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 8) {
                memDraw8HEX(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 9) {
                memDraw8DEC(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_DISP == 10) {
                memDrawASCII(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            } else {
                memDraw8HEX(memRpictureBox, memR, selidx, out memRaddrW, out memRcelW);
            }
        }
        /// <summary>
        /// W-area counterpart of memSupdate.
        /// </summary>
        private void memWupdate()
        {
            int selidx = comboBox7.SelectedIndex;
            if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 0) {
                memDraw32HEXL(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if(TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 1) {
                memDraw32HEXB(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 2) {
                memDraw32DECL(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 3) {
                memDraw32DECB(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 4) {
                memDraw16HEXL(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 5) {
                memDraw16HEXB(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 6) {
                memDraw16DECL(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 7) {
                memDraw16DECB(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 8) {
                memDraw8HEX(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 9) {
                memDraw8DEC(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else if(TorviZa.Properties.Settings.Default.PLCSIM_WMEM_DISP == 10) {
                memDrawASCII(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            } else {
                memDraw8HEX(memWpictureBox, memW, selidx, out memWaddrW, out memWcelW);
            }
        }
        /// <summary>
        /// Used after any change that might touch more than one area, such as writes, clears and
        /// received packets.
        /// </summary>
        private void memUpdateAll()
        {
            memSupdate();
            memRupdate();
            memWupdate();
        }
        #endregion

        #region メモリダンプ描画
        /// <summary>
        /// Measures one dump layout from the picture box's font. The widths of the sample address
        /// and cell strings give the column widths, cells get 2 extra pixels, and there are 17 rows
        /// (header plus 16 data rows) of fH + 3 pixels. Example: a 12-pixel font is raised to 15,
        /// so the height is 18 × 17 = 306.
        /// </summary>
        private void memDrawSizeSub(PictureBox draw, int count, string addr, string cel, out float fH, out float addrW, out float celW, out int width, out int height)
        {
            // A temporary Graphics of the picture box is used only for measuring and is disposed
            // at the end.
            Graphics g = draw.CreateGraphics();
            Font font = draw.Font;
            // The row height is never below 15 pixels, so very small fonts still give clickable
            // rows.
            fH = font.GetHeight();
            if (fH < 15) {
                fH = 15;
            }
            addrW = g.MeasureString(addr, font).Width;
            celW = g.MeasureString(cel, font).Width + 2;
            height = (int)((fH + 3) * 17);
            // Width is the address column plus count cells plus a 5-pixel margin.
            width = (int)(addrW + (celW * count)) + 5;
            g.Dispose();
        }
        /// <summary>
        /// Draws the header labels, one per cell with its byte offset, and the 16 row labels +00 to
        /// +F0 in the address column. The label strings are padded to line up with the cell text of
        /// each format.
        /// </summary>
        private void memDrawOffset(Graphics g, int disp, float fH, Font font, float addrW, float celW)
        {
            float x = 1;
            float y = 1;
            g.DrawString("OFFSET ", font, Brushes.Black, x, y);
            // The 32-bit formats label their four cells at offsets 0, 4, 8 and C.
            if (disp == 0 || disp == 1) {
                g.DrawString("      +0 ", font, Brushes.Black, x + addrW, y);
                g.DrawString("      +4 ", font, Brushes.Black, x + addrW + celW, y);
                g.DrawString("      +8 ", font, Brushes.Black, x + addrW + celW * 2, y);
                g.DrawString("      +C ", font, Brushes.Black, x + addrW + celW * 3, y);
            } else if(disp == 2 || disp == 3) {
                g.DrawString("        +0 ", font, Brushes.Black, x + addrW, y);
                g.DrawString("        +4 ", font, Brushes.Black, x + addrW + celW, y);
                g.DrawString("        +8 ", font, Brushes.Black, x + addrW + celW * 2, y);
                g.DrawString("        +C ", font, Brushes.Black, x + addrW + celW * 3, y);
            } else if(disp == 4 || disp == 5) {
                g.DrawString("  +0 ", font, Brushes.Black, x + addrW, y);
                g.DrawString("  +2 ", font, Brushes.Black, x + addrW + celW, y);
                g.DrawString("  +4 ", font, Brushes.Black, x + addrW + celW * 2, y);
                g.DrawString("  +6 ", font, Brushes.Black, x + addrW + celW * 3, y);
                g.DrawString("  +8 ", font, Brushes.Black, x + addrW + celW * 4, y);
                g.DrawString("  +A ", font, Brushes.Black, x + addrW + celW * 5, y);
                g.DrawString("  +C ", font, Brushes.Black, x + addrW + celW * 6, y);
                g.DrawString("  +E ", font, Brushes.Black, x + addrW + celW * 7, y);
            } else if(disp == 6 || disp == 7) {
                g.DrawString("   +0 ", font, Brushes.Black, x + addrW, y);
                g.DrawString("   +2 ", font, Brushes.Black, x + addrW + celW, y);
                g.DrawString("   +4 ", font, Brushes.Black, x + addrW + celW * 2, y);
                g.DrawString("   +6 ", font, Brushes.Black, x + addrW + celW * 3, y);
                g.DrawString("   +8 ", font, Brushes.Black, x + addrW + celW * 4, y);
                g.DrawString("   +A ", font, Brushes.Black, x + addrW + celW * 5, y);
                g.DrawString("   +C ", font, Brushes.Black, x + addrW + celW * 6, y);
                g.DrawString("   +E ", font, Brushes.Black, x + addrW + celW * 7, y);
            } else if (disp == 9) {
                g.DrawString(" +0 ", font, Brushes.Black, x + addrW, y);
                g.DrawString(" +1 ", font, Brushes.Black, x + addrW + celW, y);
                g.DrawString(" +2 ", font, Brushes.Black, x + addrW + celW * 2, y);
                g.DrawString(" +3 ", font, Brushes.Black, x + addrW + celW * 3, y);
                g.DrawString(" +4 ", font, Brushes.Black, x + addrW + celW * 4, y);
                g.DrawString(" +5 ", font, Brushes.Black, x + addrW + celW * 5, y);
                g.DrawString(" +6 ", font, Brushes.Black, x + addrW + celW * 6, y);
                g.DrawString(" +7 ", font, Brushes.Black, x + addrW + celW * 7, y);
                g.DrawString(" +8 ", font, Brushes.Black, x + addrW + celW * 8, y);
                g.DrawString(" +9 ", font, Brushes.Black, x + addrW + celW * 9, y);
                g.DrawString(" +A ", font, Brushes.Black, x + addrW + celW * 10, y);
                g.DrawString(" +B ", font, Brushes.Black, x + addrW + celW * 11, y);
                g.DrawString(" +C ", font, Brushes.Black, x + addrW + celW * 12, y);
                g.DrawString(" +D ", font, Brushes.Black, x + addrW + celW * 13, y);
                g.DrawString(" +E ", font, Brushes.Black, x + addrW + celW * 14, y);
                g.DrawString(" +F ", font, Brushes.Black, x + addrW + celW * 15, y);
            } else {
                // This branch serves byte hex, ASCII and any other code.
                g.DrawString("+0 ", font, Brushes.Black, x + addrW, y);
                g.DrawString("+1 ", font, Brushes.Black, x + addrW + celW, y);
                g.DrawString("+2 ", font, Brushes.Black, x + addrW + celW * 2, y);
                g.DrawString("+3 ", font, Brushes.Black, x + addrW + celW * 3, y);
                g.DrawString("+4 ", font, Brushes.Black, x + addrW + celW * 4, y);
                g.DrawString("+5 ", font, Brushes.Black, x + addrW + celW * 5, y);
                g.DrawString("+6 ", font, Brushes.Black, x + addrW + celW * 6, y);
                g.DrawString("+7 ", font, Brushes.Black, x + addrW + celW * 7, y);
                g.DrawString("+8 ", font, Brushes.Black, x + addrW + celW * 8, y);
                g.DrawString("+9 ", font, Brushes.Black, x + addrW + celW * 9, y);
                g.DrawString("+A ", font, Brushes.Black, x + addrW + celW * 10, y);
                g.DrawString("+B ", font, Brushes.Black, x + addrW + celW * 11, y);
                g.DrawString("+C ", font, Brushes.Black, x + addrW + celW * 12, y);
                g.DrawString("+D ", font, Brushes.Black, x + addrW + celW * 13, y);
                g.DrawString("+E ", font, Brushes.Black, x + addrW + celW * 14, y);
                g.DrawString("+F ", font, Brushes.Black, x + addrW + celW * 15, y);
            }
            // Row labels sit at multiples of fH + 3, the same pitch the data rows use, so label k
            // lines up with row k - 1.
            g.DrawString("  +00  ", font, Brushes.Black, x + 0, (fH + 3) * 1);
            g.DrawString("  +10  ", font, Brushes.Black, x + 0, (fH + 3) * 2);
            g.DrawString("  +20  ", font, Brushes.Black, x + 0, (fH + 3) * 3);
            g.DrawString("  +30  ", font, Brushes.Black, x + 0, (fH + 3) * 4);
            g.DrawString("  +40  ", font, Brushes.Black, x + 0, (fH + 3) * 5);
            g.DrawString("  +50  ", font, Brushes.Black, x + 0, (fH + 3) * 6);
            g.DrawString("  +60  ", font, Brushes.Black, x + 0, (fH + 3) * 7);
            g.DrawString("  +70  ", font, Brushes.Black, x + 0, (fH + 3) * 8);
            g.DrawString("  +80  ", font, Brushes.Black, x + 0, (fH + 3) * 9);
            g.DrawString("  +90  ", font, Brushes.Black, x + 0, (fH + 3) * 10);
            g.DrawString("  +A0  ", font, Brushes.Black, x + 0, (fH + 3) * 11);
            g.DrawString("  +B0  ", font, Brushes.Black, x + 0, (fH + 3) * 12);
            g.DrawString("  +C0  ", font, Brushes.Black, x + 0, (fH + 3) * 13);
            g.DrawString("  +D0  ", font, Brushes.Black, x + 0, (fH + 3) * 14);
            g.DrawString("  +E0  ", font, Brushes.Black, x + 0, (fH + 3) * 15);
            g.DrawString("  +F0  ", font, Brushes.Black, x + 0, (fH + 3) * 16);
        }

        /// <summary>
        /// Draws the grid and the selection outline. sx is the left edge of the first cell, cnt the
        /// cells per row.
        /// </summary>
        private void memDrawCellLine(Graphics g, int width, int height, float sx, float celW, float fH, int selidx, int cnt)
        {
            // The first vertical line, black, separates the address column; the rest, grey,
            // separate cells.
            float x = sx;
            //
            g.DrawLine(Pens.Black, 0, fH, width, fH);
            for (int i = 0; i < cnt; i++) {
                if (i == 0) {
                    g.DrawLine(Pens.Black, x, 0, x, height);
                } else {
                    g.DrawLine(Pens.Gray, x, 0, x, height);
                }
                x += celW;
            }
            // select
            if (selidx >= 0) {
                // The selected index is split into row and column: with cnt 4, index 6 is column 2
                // of row 1, so the outline starts at sx + 2·celW and at y = (fH + 3) + fH, one row
                // pitch below the header line.
                x = sx + (celW * (selidx % cnt));
                float y = (fH + 3) * (selidx / cnt) + fH;
                g.DrawRectangle(Pens.Red, x, y, celW, fH + 3);
            }
        }

        /// <summary>32bitHEXLEのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw32HEXL(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // Draws the dump as 32-bit hex values assembled little-endian: bytes 78 56 34 12 show
            // as 12345678. All eight memDraw methods share the same steps: measure, resize the
            // picture box, draw into a new bitmap, add the header and grid, then swap in the
            // bitmap.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 4, "123456 ", "12345678 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            // A new bitmap of the measured size is drawn off-screen and shown only when complete.
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Data rows start one row pitch down, below the header, and cell text starts 2 pixels
            // into its cell.
            float y = fH + 3;
            float x = addrW + 2;
            uint data = 0;
            // The loop visits all 256 bytes, drawing a cell each time a group of four is complete.
            for (int i = 0; i < 256; i++) {
                int mod = i % 4;
                // The low byte comes first, so each later byte is shifted up another 8 bits.
                if (mod == 0) {
                    data = mem[i];
                } else if (mod == 1) {
                    data += (uint)mem[i] << 8;
                } else if (mod == 2) {
                    data += (uint)mem[i] << 16;
                } else if (mod == 3) {
                    data += (uint)mem[i] << 24;
                    g.DrawString(String.Format("{0:X8} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    // After byte 15 of each row (16 bytes, four cells) y moves down by fH, a grey
                    // separator is drawn, then y moves a further 3 pixels; the row pitch is
                    // therefore fH + 3, matching the grid and the click bands.
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            // Header labels and grid are drawn after the data, so the red outline stays on top of
            // the text.
            memDrawOffset(g, 0, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 4);
            // The using block disposes the bitmap previously shown once the new one is assigned;
            // on the first draw the old image is null, which using accepts.
            using (Image old = draw.Image) draw.Image = image;
            // The picture box keeps the bitmap itself; only the drawing surface is released here.
            g.Dispose();
        }

        /// <summary>32bitHEXBEのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw32HEXB(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // Same dump as memDraw32HEXL but big-endian: bytes 12 34 56 78 show as 12345678.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 4, "123456 ", "12345678 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            uint data = 0;
            // The first byte of each group fills the top 8 bits and the fourth byte the lowest.
            for (int i = 0; i < 256; i++) {
                int mod = i % 4;
                if (mod == 0) {
                    data = (uint)mem[i] << 24;
                } else if (mod == 1) {
                    data += (uint)mem[i] << 16;
                } else if (mod == 2) {
                    data += (uint)mem[i] << 8;
                } else if (mod == 3) {
                    data += mem[i];
                    g.DrawString(String.Format("{0:X8} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            memDrawOffset(g, 1, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 4);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>32bitDECLのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw32DECL(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // 32-bit little-endian values in decimal; the sample string holds ten digits because
            // the largest value, 4294967295, has ten.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 4, "123456 ", "1234567890 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            uint data = 0;
            for (int i = 0; i < 256; i++) {
                int mod = i % 4;
                if (mod == 0) {
                    data = mem[i];
                } else if (mod == 1) {
                    data += (uint)mem[i] << 8;
                } else if (mod == 2) {
                    data += (uint)mem[i] << 16;
                } else if (mod == 3) {
                    data += (uint)mem[i] << 24;
                    // "{0,10}" right-aligns each value in ten characters so the columns line up.
                    g.DrawString(String.Format("{0,10} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            memDrawOffset(g, 2, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 4);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>32bitDECBのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw32DECB(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // 32-bit big-endian values in decimal, assembled as in memDraw32HEXB.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 4, "123456 ", "1234567890 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            uint data = 0;
            for (int i = 0; i < 256; i++) {
                int mod = i % 4;
                if (mod == 0) {
                    data = (uint)mem[i] << 24;
                } else if (mod == 1) {
                    data += (uint)mem[i] << 16;
                } else if (mod == 2) {
                    data += (uint)mem[i] << 8;
                } else if (mod == 3) {
                    data += mem[i];
                    g.DrawString(String.Format("{0,10} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            memDrawOffset(g, 3, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 4);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>16bitHEXLのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw16HEXL(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // 16-bit little-endian hex with eight cells per row: bytes 34 12 show as 1234.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 8, "123456 ", "1234 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            ushort data = 0;
            for (int i = 0; i < 256; i++) {
                int mod = i % 2;
                if (mod == 0) {
                    // Even bytes start a new value; the odd byte that follows completes it and
                    // triggers the drawing.
                    data = mem[i];
                } else {
                    // The shifted int is cast back to ushort before adding, so the value keeps 16
                    // bits.
                    data += (ushort)(mem[i] << 8);
                    g.DrawString(String.Format("{0:X4} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            memDrawOffset(g, 4, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 8);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>16bitHEXBのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw16HEXB(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // 16-bit big-endian hex: bytes 12 34 show as 1234.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 8, "123456 ", "1234 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            ushort data = 0;
            for (int i = 0; i < 256; i++) {
                int mod = i % 2;
                if (mod == 0) {
                    data = (ushort)(mem[i] << 8);
                } else {
                    data += mem[i];
                    g.DrawString(String.Format("{0:X4} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            memDrawOffset(g, 5, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 8);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>16bitDECLのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw16DECL(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // 16-bit little-endian decimal; the sample 65535 sizes cells for the largest value.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 8, "123456 ", "65535 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            ushort data = 0;
            for (int i = 0; i < 256; i++) {
                int mod = i % 2;
                if (mod == 0) {
                    data = mem[i];
                } else {
                    data += (ushort)(mem[i] << 8);
                    // Values are right-aligned in five characters.
                    g.DrawString(String.Format("{0,5} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = addrW + 2;
                    }
                }
            }
            memDrawOffset(g, 6, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 8);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>16bitDECBのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw16DECB(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // 16-bit big-endian decimal, assembled as in memDraw16HEXB.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 8, "123456 ", "65535 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = 3 + fH;
            float x = 2 + addrW;
            ushort data = 0;
            for (int i = 0; i < 256; i++) {
                int mod = i % 2;
                if (mod == 0) {
                    data = (ushort)(mem[i] << 8);
                } else {
                    data += mem[i];
                    g.DrawString(String.Format("{0,5} ", data), font, Brushes.Black, x, y);
                    x += celW;
                    if ((i % 16) == 15) {
                        y += fH;
                        g.DrawLine(Pens.Gray, 0, y, width, y);
                        y += 3;
                        x = 2 + addrW;
                    }
                }
            }
            memDrawOffset(g, 7, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 8);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>8bitHEXのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw8HEX(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // One byte per cell as two hex digits, 16 cells per row, so the cell index equals the
            // byte offset.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 16, "123456 ", "12 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            for (int i = 0; i < 256; i++) {
                // The trailing space matches the width of the sample string used for measuring.
                g.DrawString(mem[i].ToString("X2") + " ", font, Brushes.Black, x, y);
                x += celW;
                if ((i % 16) == 15) {
                    y += fH;
                    g.DrawLine(Pens.Gray, 0, y, width, y);
                    y += 3;
                    x = 2 + addrW;
                }
            }
            memDrawOffset(g, 8, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 16);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>8bitDECのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDraw8DEC(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // One byte per cell in decimal, right-aligned in three characters to fit 255.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 16, "123456 ", "255 ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = 2 + addrW;
            for (int i = 0; i < 256; i++) {
                g.DrawString(String.Format("{0,3} ", mem[i]), font, Brushes.Black, x, y);
                x += celW;
                if ((i % 16) == 15) {
                    y += fH;
                    g.DrawLine(Pens.Gray, 0, y, width, y);
                    y += 3;
                    x = 2 + addrW;
                }
            }
            memDrawOffset(g, 9, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 16);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }

        /// <summary>ASCIIのメモリダンプ描画。
        /// </summary>
        /// <param name="draw">メモリダンプを描画するコントロール</param>
        /// <param name="mem">描画するメモリ領域</param>
        /// <param name="selidx">選択しているコントロール</param>
        /// <param name="addrW">返却用の幅</param>
        /// <param name="celW">返却用の幅</param>
        private void memDrawASCII(PictureBox draw, byte[] mem, int selidx,
            out float addrW, out float celW)
        {
            // One byte per cell as a character; the sample " X " sets the cell width.
            float fH;
            int width;
            int height;
            memDrawSizeSub(draw, 16, "123456 ", " X ", out fH, out addrW, out celW, out width, out height);
            Font font = draw.Font;
            //
            draw.Size = new Size(width, height);
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            float y = fH + 3;
            float x = addrW + 2;
            for (int i = 0; i < 256; i++) {
                // Bytes 0x20 to 0x7E are drawn as their character in black; any other byte is
                // drawn in grey as two hex digits, so a value that is not a character still shows.
                if (mem[i] >= 0x20 && mem[i] <= 0x7E) {
                    string v = " " + (char)mem[i] + " ";
                    g.DrawString(v, font, Brushes.Black, x, y);
                } else {
                    string v = string.Format("{0:X2} ", mem[i]); 
                    g.DrawString(v, font, Brushes.Gray, x, y);
                }
                x += celW;
                if ((i % 16) == 15) {
                    y += fH;
                    g.DrawLine(Pens.Gray, 0, y, width, y);
                    y += 3;
                    x = 2 + addrW;
                }
            }
            memDrawOffset(g, 10, fH, font, addrW, celW);
            x = addrW;
            memDrawCellLine(g, width, height, x, celW, fH, selidx, 16);
            using (Image old = draw.Image) draw.Image = image;
            g.Dispose();
        }
        #endregion
        #endregion
        #endregion

        #region MCType4 Frame4C通信
        /// <summary>
        /// Accepts 0–9, A–F and a–f.
        /// </summary>
        private bool is_hex(char c)
        {
            if (c >= '0' && c <= '9') {
                return true;
            } else if (c >= 'A' && c <= 'F') {
                return true;
            } else if (c >= 'a' && c <= 'f') {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gives the nibble value of a hex character; any other character gives 0, so callers check
        /// with is_hex first.
        /// </summary>
        private int hexval(char c)
        {
            if (c >= '0' && c <= '9') {
                return c - '0';
            } else if (c >= 'A' && c <= 'F') {
                return 10 + (c - 'A');
            } else if (c >= 'a' && c <= 'f') {
                return 10 + (c - 'a');
            }
            return 0;
        }
        /// <summary>手動コマンドを実行する。
        /// </summary>
        /// <param name="cmd">コマンド文字列</param>
        private void execMemCommand(string cmd)
        {
            // Carries out one local memory command of the form IN_<area>_<hh>_<bit>_<0|1>, for
            // example "IN_S_1A_3_1" sets bit 3 of byte 0x1A of the S area. The string needs at
            // least 11 characters; the exception a shorter one raises is caught in
            // commandButton_Click. Any other shape is ignored.
            if (cmd[0] == 'I' && cmd[1] == 'N' && cmd[2] == '_') {
                if (cmd[3] == 'S' || cmd[3] == 'W' || cmd[3] == 'R') {
                    // The area letter must be S, W or R, hh is a two-digit hex byte index and the
                    // bit number is 0–7.
                    if (cmd[4] == '_' && is_hex(cmd[5]) && is_hex(cmd[6]) && cmd[7] == '_' &&
                        cmd[8] >= '0' && cmd[8] <= '7' && cmd[9] == '_') {
                        if (cmd[10] == '0' || cmd[10] == '1') {
                            // Example: "1A" gives n = 1·16 + 10 = 26.
                            uint n = (uint)(
                                (hexval(cmd[5]) * 16) + hexval(cmd[6]));
                            byte d1 = 0;
                            byte d0 = 0;
                            // Value 1 gives an OR mask with only that bit set; value 0 gives an
                            // AND mask with only that bit clear. The AND mask is non-zero for
                            // every bit 0–7, so the test on d0 below always passes for a clear.
                            if (cmd[10] == '1') {
                                d1 = (byte)(1 << (cmd[8] - '0'));
                            } else {
                                d0 = (byte)~(1 << (cmd[8] - '0'));
                            }
                            int si = -1;
                            int wi = -1;
                            int ri = -1;
                            uint ndata = 0;
                            // The chosen area's base is doubled and n added, giving a position on
                            // a scale of two per base step.
                            if (cmd[3] == 'S') {
                                ndata = TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR * 2 + n;
                            } else if (cmd[3] == 'W') {
                                ndata = TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR * 2 + n;
                            } else if (cmd[3] == 'R') {
                                ndata = TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR * 2 + n;
                            }
                            // The same position is taken relative to each area's doubled base, so
                            // the byte changes in every area that covers it. Example: S base 0x100
                            // and R base 0x108 with "IN_S_10_…" give ndata 0x210, touching
                            // memS[0x10] and memR[0].
                            si = (int)ndata - (int)(TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR * 2);
                            wi = (int)ndata - (int)(TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR * 2);
                            ri = (int)ndata - (int)(TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR * 2);
                            // Positions before an area or past its 256 bytes leave that area
                            // untouched.
                            if (si >= 0 && si < memS.Length) {
                                if (d1 > 0) {
                                    memS[si] |= d1;
                                }
                                if (d0 > 0) {
                                    memS[si] &= d0;
                                }
                            }
                            if (ri >= 0 && ri < memR.Length) {
                                if (d1 > 0) {
                                    memR[ri] |= d1;
                                }
                                if (d0 > 0) {
                                    memR[ri] &= d0;
                                }
                            }
                            if (wi >= 0 && wi < memW.Length) {
                                if (d1 > 0) {
                                    memW[wi] |= d1;
                                }
                                if (d0 > 0) {
                                    memW[wi] &= d0;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>メモリをクリアする。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="size">サイズ</param>
        private void execMemClear(uint addr, int size)
        {
            // Clears size bytes starting at byte address addr in every area that covers them. Each
            // address is taken relative to each base; a negative or too-large offset skips that
            // area.
            for (uint i = 0; i < size; i++) {
                int si = (int)((addr + i) - TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR);
                int ri = (int)((addr + i) - TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR);
                int wi = (int)((addr + i) - TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR);
                // Example: S base 0x100 and R base 0x180 with a clear of S from 0x100 covers R
                // bytes 0 to 0x7F as well.
                if (si >= 0 && si < memS.Length) {
                    memS[si] = 0;
                }
                if (ri >= 0 && ri < memR.Length) {
                    memR[ri] = 0;
                }
                if (wi >= 0 && wi < memW.Length) {
                    memW[wi] = 0;
                }
            }
        }
        /// <summary>メモリにデータを書く。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="buf">データバッファ</param>
        private void execMemWrite(uint addr, byte[] buf)
        {
            // Null or empty data writes nothing.
            if (buf == null || buf.Length == 0) {
                return;
            }
            // Each byte goes to addr + i in every area whose range covers it, so overlapping areas
            // stay consistent with one another.
            for (uint i = 0; i < buf.Length; i++) {
                // The offsets are unsigned, so an address below a base wraps to a very large value
                // and fails the length test; that test alone decides whether an area is written.
                uint si = (addr + i) - TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR;
                uint ri = (addr + i) - TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR;
                uint wi = (addr + i) - TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR;
                if (si >= 0 && si < memS.Length) {
                    memS[si] = buf[i];
                }
                if (ri >= 0 && ri < memR.Length) {
                    memR[ri] = buf[i];
                }
                if (wi >= 0 && wi < memW.Length) {
                    memW[wi] = buf[i];
                }
            }
        }
        /// <summary>メモリからデータを読む。
        /// </summary>
        /// <param name="mem">メモリID</param>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private ushort[] ReadMem16Sub(byte[] mem, int addr, int count)
        {
            // count is capped at 128 words, the size of one area. addr is a word index into the
            // buffer and is not bounds-checked here, so callers check the range first, as
            // MCT4F4CrecvData does.
            if (count > (mem.Length / 2)) {
                count = mem.Length / 2;
            }
            ushort[] buffer = new ushort[count];
            // Word index n starts at byte 2n.
            int index = addr * 2;
            for (int i = 0; i < buffer.Length; i++) {
                // Each word is read little-endian: mem[4] = 0x34 and mem[5] = 0x12 with addr 2
                // give 0x1234.
                buffer[i] = (ushort)(
                    (mem[index + 1] << 8) | (mem[index + 0])
                    );
                index += 2;
            }
            return buffer;
        }
        /// <summary>S領域メモリからデータを読む。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private ushort[] SmemRead16(int addr, int count)
        {
            // Converts a device number into a word index relative to the S base, the unit
            // ReadMem16Sub expects.
            int iaddr = (int)(addr - TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR);
            return ReadMem16Sub(memS, iaddr, count);
        }
        /// <summary>R領域メモリからデータを読む。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private ushort[] RmemRead16(int addr, int count)
        {
            // R-area version, relative to the R base.
            int iaddr = (int)(addr - TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR);
            return ReadMem16Sub(memR, iaddr, count);
        }
        /// <summary>W領域メモリからデータを読む。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private ushort[] WmemRead16(int addr, int count)
        {
            // W-area version, relative to the W base.
            int iaddr = (int)(addr - TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR);
            return ReadMem16Sub(memW, iaddr, count);
        }
        /// <summary>メモリにデータを書く。
        /// </summary>
        /// <param name="mem">メモリID</param>
        /// <param name="addr">アドレス</param>
        /// <param name="data">書き込みデータ</param>
        private void WriteMem16Sub(byte[] mem, int addr, ushort[] data)
        {
            // Writes words little-endian starting at word index addr. A word whose low byte falls
            // outside the buffer is skipped, and because the buffer length is even, the high byte
            // of a written word is inside it too.
            int ptr = addr * 2;
            for (int i = 0; i < data.Length; i++) {
                // Words before the start or past the end are dropped while the rest are still
                // written, so a range that only partly overlaps this area updates just the
                // overlapping part.
                if (ptr >= 0 && ptr < mem.Length) {
                    mem[ptr + 1] = (byte)(data[i] >> 8);
                    mem[ptr + 0] = (byte)(data[i] & 0xFF);
                }
                ptr += 2;
            }
        }
        /// <summary>S領域メモリにデータを書く。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="data">書き込みデータ</param>
        private void SmemWrite16(int addr, ushort[] data)
        {
            // S-area version; the device number is made relative to the S base.
            int iaddr = (int)(addr - TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR);
            WriteMem16Sub(memS, iaddr, data);
        }
        /// <summary>R領域メモリにデータを書く。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="data">書き込みデータ</param>
        private void RmemWrite16(int addr, ushort[] data)
        {
            int iaddr = (int)(addr - TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR);
            WriteMem16Sub(memR, iaddr, data);
        }
        /// <summary>W領域メモリにデータを書く。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="data">書き込みデータ</param>
        private void WmemWrite16(int addr, ushort[] data)
        {
            int iaddr = (int)(addr - TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR);
            WriteMem16Sub(memW, iaddr, data);
        }
        /// <summary>S領域の範囲を超えていないかチェックする。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private bool SmemRangeCheck(int addr, int count)
        {
            // True when addr to addr + count - 1 all lie within the 128 words starting at the S
            // base. Example: base 100, addr 200, count 28 gives 228 ≤ 228, true; count 29 fails.
            if (addr < TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR) {
                return false;
            }
            // Comparing int with uint promotes both to long, so a negative sum cannot wrap here.
            if ((addr + count) > (TorviZa.Properties.Settings.Default.PLCSIM_SMEM_ADDR + (memS.Length / 2))) {
                return false;
            }
            return true;
        }
        /// <summary>W領域の範囲を超えていないかチェックする。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private bool WmemRangeCheck(int addr, int count)
        {
            // Same word range test against the W base.
            if (addr < TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR) {
                return false;
            }
            if ((addr + count) > (TorviZa.Properties.Settings.Default.PLCSIM_WMEM_ADDR + (memW.Length / 2))) {
                return false;
            }
            return true;
        }
        /// <summary>R領域の範囲を超えていないかチェックする。
        /// </summary>
        /// <param name="addr">アドレス</param>
        /// <param name="count">読み出しワード数</param>
        /// <returns></returns>
        private bool RmemRangeCheck(int addr, int count)
        {
            // Same word range test against the R base.
            if (addr < TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR) {
                return false;
            }
            if ((addr + count) > (TorviZa.Properties.Settings.Default.PLCSIM_RMEM_ADDR + (memR.Length / 2))) {
                return false;
            }
            return true;
        }
        /// <summary>16進文字列かどうかを調べる。
        /// </summary>
        /// <param name="data">文字列を含むバッファ</param>
        /// <param name="pos">調べる位置</param>
        /// <param name="len">調べる長さ</param>
        /// <returns>16進文字列ならtrue</returns>
        private bool is_hex(byte[] data, int pos, int len)
        {
            // A range that runs past the end of the buffer is false, so a short packet fails here
            // rather than throwing.
            for (int i = 0; i < len; i++) {
                if ((pos + i) >= data.Length) {
                    return false;
                }
                if (!is_hex((char)data[pos + i])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>16進文字列を数値に変換。
        /// </summary>
        /// <param name="data">文字列を含むバッファ</param>
        /// <param name="pos">変換する位置</param>
        /// <param name="len">変換する長さ</param>
        /// <returns>値</returns>
        private int hexval(byte[] data, int pos, int len)
        {
            // Digits are folded most significant first: "1A" gives 1·16 + 10 = 26. Positions past
            // the end still shift by one digit but add 0; callers check with is_hex first.
            int val = 0;
            for (int i = 0; i < len; i++) {
                val *= 16;
                if ((pos + i) < data.Length) {
                    val += hexval((char)data[pos + i]);
                }
            }
            return val;
        }

        /// <summary>10進文字列かどうかを調べる。
        /// </summary>
        /// <param name="data">文字列を含むバッファ</param>
        /// <param name="pos">調べる位置</param>
        /// <param name="len">調べる長さ</param>
        /// <returns>10進文字列ならtrue</returns>
        private bool is_dec(byte[] data, int pos, int len)
        {
            // Only ASCII digits 0–9 pass, and a range running past the end fails.
            for (int i = 0; i < len; i++) {
                if ((pos + i) >= data.Length) {
                    return false;
                }
                if (data[pos + i] < '0' || data[pos + i] > '9') {
                    return false;
                }
            }
            return true;
        }
        /// <summary>1桁の16進を文字に変換する。
        /// </summary>
        /// <param name="us">16進数値</param>
        /// <param name="shift">何桁目を取り出すか</param>
        /// <returns></returns>
        private byte hex_data(ushort us, int shift)
        {
            // Returns the character for the nibble at shift as an uppercase hex digit byte; us
            // 0x12AB with shift 4 gives 'A'.
            byte b = 0;
            switch ((us >> shift) & 0xF) {
                case 0: b = 0x30; break;
                case 1: b = 0x31; break;
                case 2: b = 0x32; break;
                case 3: b = 0x33; break;
                case 4: b = 0x34; break;
                case 5: b = 0x35; break;
                case 6: b = 0x36; break;
                case 7: b = 0x37; break;
                case 8: b = 0x38; break;
                case 9: b = 0x39; break;
                case 10: b = 0x41; break;
                case 11: b = 0x42; break;
                case 12: b = 0x43; break;
                case 13: b = 0x44; break;
                case 14: b = 0x45; break;
                case 15: b = 0x46; break;
            }
            return b;
        }
        /// <summary>10進文字列を数値に変換。
        /// </summary>
        /// <param name="data">文字列を含むバッファ</param>
        /// <param name="pos">変換する位置</param>
        /// <param name="len">変換する長さ</param>
        /// <returns>値</returns>
        private int decval(byte[] data, int pos, int len)
        {
            // Same folding as hexval in base 10: "000100" gives 100. It assumes the digits were
            // checked with is_dec.
            int val = 0;
            for (int i = 0; i < len; i++) {
                val *= 10;
                if ((pos + i) < data.Length) {
                    val += data[pos + i] - '0';
                }
            }
            return val;
        }
        /// <summary>
        /// Parsed fields of one received request. MCT4F4CRequestParse fills them in packet order,
        /// and MCT4F4CrecvData uses them to route, answer and touch memory.
        /// </summary>
        private class MCT4F4CreqData
        {
            public int station_number;
            public int network_number;
            public int pc_number;
            public int req_unit_io_number;
            public int req_unit_station_number;
            public int my_station_number;
            /// <summary>
            /// The 14 raw route characters of the request, copied unchanged into each reply so it
            /// carries the same route.
            /// </summary>
            public byte[] access_route;
            public int command;
            public int sub_command;
            public string device_type;
            public int device_start_number;
            public int device_count;
            public ushort[] write_data;
            /// <summary>
            /// OR of the ERR_ flags below; 0 means the request parsed cleanly.
            /// </summary>
            public ushort error_code;
            public MCT4F4CreqData()
            {
            }
        }
        /// <summary>
        /// Single-bit flags that parsing ORs together; a NAK sends the combined value as four hex
        /// digits, so 0x0001 | 0x0008 goes out as "0009".
        /// </summary>
        private const ushort ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT        = 0x0001;
        private const ushort ERR_MC_TYPE4_FRAME4C_COMMAND_NOT_SUPPORT   = 0x0002;
        private const ushort ERR_MC_TYPE4_FRAME4C_SUB_COMMAND_NOT_SUPPORT    = 0x0004;
        private const ushort ERR_MC_TYPE4_FRAME4C_CHECKSUM              = 0x0008;
        private const ushort ERR_MC_TYPE4_FRAME4C_DEVICE_TYPE_NOT_SUPPORT    = 0x0010;
        /// <summary>正常応答を送る。
        /// </summary>
        /// <param name="req">パースした要求</param>
        private void MCT4F4CsendACK(MCT4F4CreqData req)
        {
            // 19 bytes: ACK, "F8", the 14 route characters, then CR LF.
            byte[] buf = new byte[19];
            buf[0] = 0x06; // <ACK>
            buf[1] = 0x46; // F
            buf[2] = 0x38; // 8
            // The route characters are copied from the request rather than rebuilt from the parsed
            // numbers.
            for (int i = 0; i < 14; i++) {
                buf[3 + i] = req.access_route[i];
            }
            buf[17] = 0x0D;
            buf[18] = 0x0A;
            Program.SerialSendByteBuffer(buf); // 送信
        }
        /// <summary>正常応答（データを含む）を送る。
        /// </summary>
        /// <param name="req">パースした要求</param>
        /// <param name="data">送信したいデータ</param>
        private void MCT4F4CsendACKDATA(MCT4F4CreqData req, ushort[] data)
        {
            // Size is 17 header bytes, four hex characters per word, one 0x03 byte, two checksum
            // characters and CR LF; two words give 17 + 8 + 1 + 2 + 2 = 30 bytes.
            byte[] buf = new byte[17 + (data.Length * 4) + 1 + 2 + 2];
            buf[0] = 0x02; // <STX>
            buf[1] = 0x46; // F
            buf[2] = 0x38; // 8
            for (int i = 0; i < 14; i++) {
                buf[3 + i] = req.access_route[i];
            }
            // Each word is sent as four uppercase hex characters, most significant nibble first.
            int pos = 17;
            foreach (ushort us in data) {
                buf[pos + 0] = hex_data(us, 12);
                buf[pos + 1] = hex_data(us, 8);
                buf[pos + 2] = hex_data(us, 4);
                buf[pos + 3] = hex_data(us, 0);
                pos += 4;
            }
            // The 0x03 byte ends the data part and is still included in the checksum.
            buf[pos] = 0x03;
            pos++;
            // The checksum is the byte sum with 8-bit wraparound, from "F" up to and including the
            // 0x03 byte.
            byte chk = 0;
            for (int i = 1; i < pos; i++) { // <STX>は数えないので、１から
                chk += buf[i];
            }
            // The checksum goes out as two hex characters, high nibble first.
            buf[pos + 0] = hex_data(chk, 4);
            buf[pos + 1] = hex_data(chk, 0);
            buf[pos + 2] = 0x0D;
            buf[pos + 3] = 0x0A;
            Program.SerialSendByteBuffer(buf); // 送信
        }
        /// <summary>異常応答を送る。
        /// </summary>
        /// <param name="req">パースした要求</param>
        /// <param name="errcode">エラーコード</param>
        private void MCT4F4CsendNAK(MCT4F4CreqData req, ushort errcode)
        {
            // 23 bytes: NAK, "F8", the 14 route characters, four hex characters of error code,
            // then CR LF.
            byte[] buf = new byte[23];
            buf[0] = 0x15; // <NAK>
            buf[1] = 0x46; // F
            buf[2] = 0x38; // 8
            for (int i = 0; i < 14; i++) {
                buf[3 + i] = req.access_route[i];
            }
            buf[17] = hex_data(errcode, 12);
            buf[18] = hex_data(errcode, 8);
            buf[19] = hex_data(errcode, 4);
            buf[20] = hex_data(errcode, 0);
            buf[21] = 0x0D;
            buf[22] = 0x0A;
            Program.SerialSendByteBuffer(buf); // 送信
        }
        /// <summary>MCProtocolコマンドをパースする。
        /// </summary>
        /// <param name="data">コマンドデータ</param>
        /// <returns>パースした結果</returns>
        private MCT4F4CreqData MCT4F4CRequestParse(byte[] data)
        {
            // <ENQ>がないとアウト
            if (data.Length < 1 || data[0] != 0x05) {
                // A missing ENQ, a missing "F8" or a bad route field returns null, and the caller
                // then sends no reply at all.
                return null;
            }
            // F8が無い時もアウト
            if (data.Length < 3 || data[1] != 0x46 || data[2] != 0x38) {
                return null;
            }
            // Expected layout after ENQ "F8": six route fields (2, 2, 2, 4, 2 and 2 hex
            // characters), command and subcommand (4 hex each), device code (2 characters), start
            // device (6 decimal), count (4 hex), a write's data words (4 hex each) and a
            // 2-hex-character checksum. From the command on, problems set error_code instead of
            // returning null, so a NAK can still be sent.
            MCT4F4CreqData res = new MCT4F4CreqData();
            res.access_route = new byte[14];
            // Position 3 is the first character after ENQ "F8".
            int pos = 3;
            // 通信経路1:局番号
            if (!is_hex(data, pos, 2)) {
                return null;
            }
            // Each route field is kept both as a number, for MCT4F4CrecvData's comparison, and as
            // raw characters, for echoing in replies.
            res.station_number = hexval(data, pos, 2);
            res.access_route[0] = data[pos + 0];
            res.access_route[1] = data[pos + 1];
            pos += 2;
            // 通信経路2:ネットワーク番号
            if (!is_hex(data, pos, 2)) {
                return null;
            }
            res.network_number = hexval(data, pos, 2);
            res.access_route[2] = data[pos + 0];
            res.access_route[3] = data[pos + 1];
            pos += 2;
            // 通信経路3:PC番号
            if (!is_hex(data, pos, 2)) {
                return null;
            }
            res.pc_number = hexval(data, pos, 2);
            res.access_route[4] = data[pos + 0];
            res.access_route[5] = data[pos + 1];
            pos += 2;
            // 要求先ユニットI/O番号
            if (!is_hex(data, pos, 4)) {
                return null;
            }
            res.req_unit_io_number = hexval(data, pos, 4);
            res.access_route[6] = data[pos + 0];
            res.access_route[7] = data[pos + 1];
            res.access_route[8] = data[pos + 2];
            res.access_route[9] = data[pos + 3];
            pos += 4;
            // 通信経路4:要求先マルチドロップ局番号
            if (!is_hex(data, pos, 2)) {
                return null;
            }
            res.req_unit_station_number = hexval(data, pos, 2);
            res.access_route[10] = data[pos + 0];
            res.access_route[11] = data[pos + 1];
            pos += 2;
            // 通信経路5:要求元の局番号
            if (!is_hex(data, pos, 2)) {
                return null;
            }
            res.my_station_number = hexval(data, pos, 2);
            res.access_route[12] = data[pos + 0];
            res.access_route[13] = data[pos + 1];
            pos += 2;
            // A bad command field still advances pos by four, so the following fields are read
            // from their usual positions.
            if (is_hex(data, pos, 4)) {
                res.command = hexval(data, pos, 4);
            } else {
                res.command = -1;
                res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
            }
            pos += 4;
            if (is_hex(data, pos, 4)) {
                res.sub_command = hexval(data, pos, 4);
            } else {
                res.sub_command = -1;
                res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
            }
            pos += 4;

            // Only command 0401 (batch read) and 1401 (batch write) with subcommand 0000 are
            // supported; anything else stops parsing with a flag, before the device fields.
            if (res.command != 0x0401 && res.command != 0x1401) {
                res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_NOT_SUPPORT;
            } else if (res.sub_command != 0x0000) {
                res.error_code |= ERR_MC_TYPE4_FRAME4C_SUB_COMMAND_NOT_SUPPORT;
            } else {
                // The device code must be two printable characters with at least one more byte
                // after them.
                if (data.Length > (pos + 2) && data[pos + 0] >= 0x20 && data[pos + 0] <= 0x7E && data[pos + 1] >= 0x20 && data[pos + 1] <= 0x7E) {
                    res.device_type += (char)data[pos + 0];
                    res.device_type += (char)data[pos + 1];
                } else {
                    res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
                }
                pos += 2;
                // Only "D*" and "D " are accepted; for any other code the start and count fields
                // are not read.
                if (res.device_type != "D*" && res.device_type != "D ") {
                    res.error_code |= ERR_MC_TYPE4_FRAME4C_DEVICE_TYPE_NOT_SUPPORT;
                } else {
                    // The start device is six decimal digits, for example "000100" gives 100.
                    if (is_dec(data, pos, 6)) {
                        res.device_start_number = decval(data, pos, 6);
                    } else {
                        res.device_start_number = -1;
                        res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
                    }
                    pos += 6;
                    if (is_hex(data, pos, 4)) {
                        res.device_count = hexval(data, pos, 4);
                    } else {
                        res.device_count = -1;
                        res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
                    }
                    pos += 4;
                    //
                    if (res.error_code == 0 && res.command == 0x1401) {
                        res.write_data = new ushort[res.device_count];
                        for (int i = 0; i < res.device_count; i++) {
                            if (is_hex(data, pos, 4)) {
                                res.write_data[i] = (ushort)hexval(data, pos, 4);
                                pos += 4;
                            } else {
                                res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
                                break;
                            }
                        }
                    }
                    // The checksum is checked only on an otherwise valid request; it is the 8-bit
                    // byte sum from "F" up to the last parsed character, compared with the next
                    // two hex characters.
                    if (res.error_code == 0) {
                        byte chk = 0;
                        for (int i = 1; i < pos; i++) {
                            chk += data[i];
                        }
                        if (is_hex(data, pos, 2)) {
                            if (hexval(data, pos, 2) != chk) {
                                res.error_code |= ERR_MC_TYPE4_FRAME4C_CHECKSUM;
                            }
                            pos += 2;
                        } else {
                            res.error_code |= ERR_MC_TYPE4_FRAME4C_COMMAND_FORMAT;
                        }
                    }
                }
            }
            // Characters after the checksum, such as CR LF, are not examined.
            return res;
        }
        /// <summary>MCプロトコル要求を受け取って処理。
        /// </summary>
        /// <param name="data">受け取ったデータ</param>
        private void MCT4F4CrecvData(byte[] data)
        {
            // Handles one framed request on the UI thread. An unparseable packet or one whose
            // route fields differ from the five TYPE1 parameters gets no reply. A parse error gets
            // a NAK with the flags. A read returns data and a write returns ACK.
            MCT4F4CreqData req = MCT4F4CRequestParse(data);
            if (req == null) {
                return;
            }
            // 通信経路のチェック
            if(req.station_number != TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM1) {
                return;
            } else if (req.network_number != TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM2) {
                return;
            } else if (req.pc_number != TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM3) {
                return;
            } else if(req.req_unit_io_number != TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM4) {
                return;
            } else if(req.req_unit_station_number != TorviZa.Properties.Settings.Default.PLCSIM_TYPE1_PARAM5) {
                return;
            }
            // パースエラー
            if (req.error_code != 0) {
                // The NAK carries the parse flags combined, for example a bad checksum alone sends
                // "0008".
                MCT4F4CsendNAK(req, req.error_code);
                return;
            }
            if (req.command == 0x0401) { // 一括読み
                // 領域のチェック
                bool wcheck = WmemRangeCheck(req.device_start_number, req.device_count);
                // All three range checks are done on the same word range so the reply can choose
                // an area.
                bool scheck = SmemRangeCheck(req.device_start_number, req.device_count);
                bool rcheck = RmemRangeCheck(req.device_start_number, req.device_count);
                // When the range fits more than one area, S is read first, then W, then R.
                if (scheck) {
                    MCT4F4CsendACKDATA(req,
                        SmemRead16(req.device_start_number, req.device_count));
                } else if (wcheck) {
                    MCT4F4CsendACKDATA(req,
                        WmemRead16(req.device_start_number, req.device_count));
                } else if (rcheck) {
                    MCT4F4CsendACKDATA(req,
                        RmemRead16(req.device_start_number, req.device_count));
                } else {
                    // A read that fits no area is answered with this fixed NAK code.
                    MCT4F4CsendNAK(req, 0x4361); // 個数が多すぎる
                }
                return;
            } else if (req.command == 0x1401) { // 一括書き込み
                // 領域のチェック
                bool wcheck = WmemRangeCheck(req.device_start_number, req.device_count);
                // A write needs its whole range inside at least one area; otherwise nothing is
                // written and a NAK with its own fixed code is sent.
                bool scheck = SmemRangeCheck(req.device_start_number, req.device_count);
                bool rcheck = RmemRangeCheck(req.device_start_number, req.device_count);
                // Each range check tests the full count, so a range that spans two areas fails all
                // three.
                if (!wcheck && !scheck && !rcheck) {
                    MCT4F4CsendNAK(req, 0x1234); // 範囲外
                    return;
                }
                // The data is offered to every area; each one takes only the words inside its own
                // range, so overlapping areas receive the same values.
                WmemWrite16(req.device_start_number, req.write_data);
                SmemWrite16(req.device_start_number, req.write_data);
                RmemWrite16(req.device_start_number, req.write_data);
                MCT4F4CsendACK(req);
                // The dumps are redrawn only after the ACK has been sent.
                memUpdateAll();
            }
        }
        /// <summary>
        /// Signature used to post a finished packet to MCT4F4CrecvData through BeginInvoke.
        /// </summary>
        private delegate void RecvDataDelegate(byte[] data);
        // <ENQ>から<CR><LF>までを１パケットとして扱う
        int recvState = 0;
        /// <summary>
        /// recvState tracks framing: 0 waiting for ENQ, 1 inside a packet, 2 after CR, 3 after LF.
        /// recvBuffer carries an unfinished packet from one call to the next and holds the last
        /// finished one until the next ENQ.
        /// </summary>
        byte[] recvBuffer;
        /// <summary>受信したバイト列を解析する。
        /// 受信データは分割されて届くことがある為、
        /// <ENQ>から<CR><LF>までを取り出して１パケットとして処理する。
        /// </summary>
        /// <param name="data">受信したデータ</param>
        public void SetRecvData(byte[] data)
        {
            // Bytes are framed only while PLC 100 is selected; otherwise they are dropped, and a
            // half-received packet is left in its state until the next call.
            if (Properties.Settings.Default.PLCSIM_SELECT != 100) { // MCType4_Frame4C
                return;
            }
            // itemStart is where the current packet began in this chunk; itemCount counts its
            // bytes in this chunk, starting with the ENQ.
            int itemStart = -1;
            int itemCount = 0;
            int totalSize = 0;
            foreach (byte c in data) {
                // ENQ always starts a new packet, dropping any partial one, even in the middle of
                // another.
                if (c == 0x05) {
                    recvState = 1; // <Enq>をみつけたら１
                    recvBuffer = null;
                    itemStart = totalSize;
                    itemCount = 0;
                } else if (recvState == 1) {
                    if (c == 0x0D) { // <Enq>の後に<Cr>を見つけたら２
                        recvState = 2;
                    } else if (c < 0x20 || c > 0x7F) { // 範囲外が来たらリセット
                        recvState = 0;
                        itemCount = 0;
                    }
                } else if (recvState == 2) {
                    if (c == 0x0A) { // <Enq>..<Cr>の後に<Lf>を見つけたら３
                        recvState = 3;
                    } else { // どれでもなかったらリセット
                        recvState = 0;
                        itemCount = 0;
                    }
                }
                totalSize++;
                // The count is taken after the state update, so the ENQ itself is counted, while a
                // byte that reset the state is not.
                if (recvState != 0) {
                    itemCount++;
                }
                // State 3 means ENQ…CR LF is complete in this chunk, or finished here after
                // starting in an earlier one.
                if (recvState == 3) { // 3だったら次に移る
                    if (recvBuffer == null) { // 全体の塊をもたない場合
                        // <ENQ>見つけた位置から<Lf>見つけた位置までの
                        // バイト列を、全体の塊にして、delegateを呼び出す
                        recvBuffer = new byte[itemCount];
                        // Example: a chunk "xx", ENQ, "ABC", CR, LF gives itemStart 2 and
                        // itemCount 6, copying ENQ through LF.
                        Array.Copy(data, itemStart, recvBuffer, 0, itemCount);
                    } else { // もっていたら追加して、delegateを呼び出す
                        // A packet that began in an earlier chunk continues from offset 0 of this
                        // one, so those bytes are appended to what was carried over.
                        if (itemCount > 0) {
                            int offset = recvBuffer.Length;
                            Array.Resize<byte>(ref recvBuffer, offset + itemCount);
                            Array.Copy(data, 0, recvBuffer, offset, itemCount);
                        }
                    }
                    // 状態遷移
                    this.BeginInvoke(
                         new RecvDataDelegate(MCT4F4CrecvData),
                         new object[] { recvBuffer }
                        );
                    // The packet was queued with BeginInvoke, so parsing and any reply happen
                    // later on the form's thread; this needs the window handle to exist. The
                    // counters are cleared so a following packet in the same chunk starts fresh.
                    recvState = 0;
                    itemCount = 0;
                }
            }
            // A packet still open at the end of the chunk is saved or extended, so the next call
            // can complete it.
            if (itemCount > 0) {
                // 終端が<CR><LF>でない場合は、次の受信まで保持する
                if (recvBuffer == null) {
                    // recvBufferが未作成だったら新規作成
                    recvBuffer = new byte[itemCount];
                    // A packet that started in this chunk is copied from its ENQ onward.
                    Array.Copy(data, itemStart, recvBuffer, 0, itemCount);
                } else {
                    // recvBufferが作成ずみだったら足す
                    if (itemCount > 0) {
                        int offset = recvBuffer.Length;
                        Array.Resize<byte>(ref recvBuffer, offset + itemCount);
                        Array.Copy(data, 0, recvBuffer, offset, itemCount);
                    }
                }
            }
        }
        #endregion

        #region デザイナ
        /// <summary>
        /// Designer container for components; it is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip1;
        private Panel panel4;
        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label1;
        private ComboBox comboBox1;
        private Panel panel6;
        private GroupBox groupBox2;
        private TableLayoutPanel tableLayoutPanel4;
        /// <summary>
        /// The 32 command buttons are laid out and wired in InitializeComponent through
        /// SetupCommandButton; initControl later replaces their designer names with ids 6301–6332.
        /// </summary>
        private Button fbutton32;
        private Button fbutton31;
        private Button fbutton30;
        private Button fbutton29;
        private Button fbutton28;
        private Button fbutton27;
        private Button fbutton26;
        private Button fbutton25;
        private Button fbutton24;
        private Button fbutton23;
        private Button fbutton22;
        private Button fbutton21;
        private Button fbutton20;
        private Button fbutton19;
        private Button fbutton18;
        private Button fbutton17;
        private Button fbutton16;
        private Button fbutton15;
        private Button fbutton14;
        private Button fbutton13;
        private Button fbutton12;
        private Button fbutton11;
        private Button fbutton10;
        private Button fbutton9;
        private Button fbutton8;
        private Button fbutton7;
        private Button fbutton6;
        private Button fbutton5;
        private Button fbutton4;
        private Button fbutton3;
        private Button fbutton2;
        private Button fbutton1;
        private Button button9;
        private Button button10;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label14;
        private Panel panel10;
        private TableLayoutPanel tableLayoutPanel8;
        private GroupBox groupBox5;
        private TableLayoutPanel tableLayoutPanel7;
        private Label label10;
        private TextBox textBox7;
        private Label label11;
        private ComboBox comboBox4;
        private Label label12;
        private Label label13;
        private Button button7;
        private Button button8;
        private Panel panel3;
        private PictureBox memWpictureBox;
        private ComboBox comboBox7;
        private GroupBox groupBox4;
        private GroupBox groupBox3;
        private TableLayoutPanel tableLayoutPanel5;
        private Label label2;
        private TextBox textBox1;
        private Label label3;
        private ComboBox comboBox2;
        private Panel panel1;
        private PictureBox memSpictureBox;
        private Button button4;
        private Label label4;
        private Label label5;
        private Button button3;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label6;
        private TextBox textBox4;
        private Label label7;
        private ComboBox comboBox3;
        private Label label8;
        private Label label9;
        private Button button5;
        private Button button6;
        private Panel panel2;
        private PictureBox memRpictureBox;
        private ComboBox comboBox6;
        private ComboBox comboBox5;
        private DataInputTextBox dataInputTextBox3;
        private DataInputTextBox dataInputTextBox2;
        private DataInputTextBox dataInputTextBox1;

        /// <summary>使用中のリソースをすべてクリーンアップ。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal; the base class then releases the
            // controls.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up one command button in the 8 × 4 grid; Location and Size are only starting
        /// values, since Dock Fill sizes the button to its cell.
        /// </summary>
        private void SetupCommandButton(Button btn, string name, int col, int row, int tabIndex)
        {
            btn.Dock = DockStyle.Fill;
            btn.Location = new Point(4 + col * 100, 4 + row * 43);
            btn.Margin = new Padding(1);
            btn.Name = name;
            // The last column's button is 3 pixels wider, matching the wider last grid column in
            // the designer layout.
            btn.Size = new Size(col == 7 ? 101 : 98, 41);
            btn.TabIndex = tabIndex;
            btn.Text = name;
            btn.UseVisualStyleBackColor = true;
            // Every command button shares commandButton_Click, which tells buttons apart by their
            // Name.
            btn.Click += new EventHandler(commandButton_Click);
        }

        /// <summary>
        /// Lays out one memory area's table: address box and format combo on top, the scrolling
        /// dump panel in the stretching middle row, then the address combo, data box and write and
        /// clear buttons. leftWidth, rightX and buttonX only feed initial sizes and positions; Dock
        /// Fill decides the final layout.
        /// </summary>
        private void SetupDumpArea(TableLayoutPanel table, Label lblAddr, TextBox tbAddr, Label lblDisp, ComboBox cmbDisp,
            Label lblSel, Label lblData, Button btnWrite, Button btnClear, Panel pnl, ComboBox cmbAddr, DataInputTextBox dataInput,
            int leftWidth, int rightX, int buttonX)
        {
            // Two 25% columns on each side with a 20-pixel gap column between them.
            table.ColumnCount = 5;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.Controls.Add(lblAddr, 0, 0);
            table.Controls.Add(tbAddr, 0, 1);
            table.Controls.Add(lblDisp, 3, 0);
            table.Controls.Add(cmbDisp, 3, 1);
            table.Controls.Add(lblSel, 0, 3);
            table.Controls.Add(lblData, 3, 3);
            table.Controls.Add(btnWrite, 3, 5);
            table.Controls.Add(btnClear, 3, 6);
            table.Controls.Add(pnl, 0, 2);
            table.Controls.Add(cmbAddr, 0, 4);
            table.Controls.Add(dataInput, 3, 4);
            table.Dock = DockStyle.Fill;
            table.Location = new Point(3, 15);
            table.RowCount = 7;
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            // Row 2 takes all remaining height, so only the dump panel grows with the window.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            //
            lblAddr.AutoSize = true;
            table.SetColumnSpan(lblAddr, 2);
            lblAddr.Dock = DockStyle.Fill;
            lblAddr.Location = new Point(3, 0);
            lblAddr.Size = new Size(leftWidth, 24);
            lblAddr.TabIndex = 0;
            lblAddr.TextAlign = ContentAlignment.BottomCenter;
            //
            table.SetColumnSpan(tbAddr, 2);
            tbAddr.Dock = DockStyle.Fill;
            tbAddr.Location = new Point(3, 27);
            tbAddr.Size = new Size(leftWidth, 19);
            tbAddr.TabIndex = 1;
            //
            lblDisp.AutoSize = true;
            table.SetColumnSpan(lblDisp, 2);
            lblDisp.Dock = DockStyle.Fill;
            lblDisp.Location = new Point(rightX, 0);
            lblDisp.Size = new Size(115, 24);
            lblDisp.TabIndex = 2;
            lblDisp.TextAlign = ContentAlignment.BottomCenter;
            //
            table.SetColumnSpan(cmbDisp, 2);
            cmbDisp.Dock = DockStyle.Fill;
            cmbDisp.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDisp.FormattingEnabled = true;
            cmbDisp.Location = new Point(rightX, 27);
            cmbDisp.Size = new Size(115, 20);
            cmbDisp.TabIndex = 3;
            //
            lblSel.AutoSize = true;
            table.SetColumnSpan(lblSel, 3);
            lblSel.Dock = DockStyle.Fill;
            lblSel.Location = new Point(3, 380);
            lblSel.Size = new Size(leftWidth + 20, 26);
            lblSel.TabIndex = 4;
            lblSel.TextAlign = ContentAlignment.BottomCenter;
            //
            lblData.AutoSize = true;
            table.SetColumnSpan(lblData, 2);
            lblData.Dock = DockStyle.Fill;
            lblData.Location = new Point(rightX, 380);
            lblData.Size = new Size(115, 26);
            lblData.TabIndex = 5;
            lblData.TextAlign = ContentAlignment.BottomCenter;
            //
            table.SetColumnSpan(btnWrite, 2);
            btnWrite.Dock = DockStyle.Fill;
            btnWrite.Location = new Point(buttonX, 433);
            btnWrite.Margin = new Padding(1);
            btnWrite.Size = new Size(119, 24);
            btnWrite.TabIndex = 8;
            btnWrite.UseVisualStyleBackColor = true;
            //
            table.SetColumnSpan(btnClear, 2);
            btnClear.Dock = DockStyle.Fill;
            btnClear.Location = new Point(buttonX, 459);
            btnClear.Margin = new Padding(1);
            btnClear.Size = new Size(119, 24);
            btnClear.TabIndex = 9;
            btnClear.UseVisualStyleBackColor = true;
            //
            pnl.AutoScroll = true;
            // The dump panel scrolls; the constructor sets its AutoScrollMinSize to the picture
            // size after each format change.
            pnl.BackColor = SystemColors.Window;
            pnl.BorderStyle = BorderStyle.Fixed3D;
            table.SetColumnSpan(pnl, 5);
            pnl.Dock = DockStyle.Fill;
            pnl.Location = new Point(1, 51);
            pnl.Margin = new Padding(1);
            pnl.TabIndex = 10;
            //
            table.SetColumnSpan(cmbAddr, 3);
            cmbAddr.Dock = DockStyle.Fill;
            cmbAddr.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAddr.FormattingEnabled = true;
            cmbAddr.Location = new Point(3, 409);
            cmbAddr.Size = new Size(leftWidth + 20, 20);
            //
            table.SetColumnSpan(dataInput, 2);
            dataInput.Dock = DockStyle.Fill;
            dataInput.ImeMode = ImeMode.Disable;
            // ASCII is only the starting mode; initDataInput switches it to match the stored
            // format during construction.
            dataInput.InputMode = DataInputTextBox.enInputMode.ASCII;
            dataInput.Location = new Point(rightX, 409);
            dataInput.Size = new Size(115, 19);
        }

        /// <summary>
        /// Creates and arranges all controls, then wires the event handlers; the three memory areas
        /// are built through SetupDumpArea and the command grid through SetupCommandButton. It runs
        /// first in the constructor, so every control exists before initControl renames and fills
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPLCSIM));
            this.menuStrip1 = new MenuStrip();
            this.panel4 = new Panel();
            this.groupBox1 = new GroupBox();
            this.button9 = new Button();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label1 = new Label();
            this.comboBox1 = new ComboBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label14 = new Label();
            this.panel6 = new Panel();
            this.groupBox2 = new GroupBox();
            this.button10 = new Button();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.fbutton32 = new Button();
            this.fbutton31 = new Button();
            this.fbutton30 = new Button();
            this.fbutton29 = new Button();
            this.fbutton28 = new Button();
            this.fbutton27 = new Button();
            this.fbutton26 = new Button();
            this.fbutton25 = new Button();
            this.fbutton24 = new Button();
            this.fbutton23 = new Button();
            this.fbutton22 = new Button();
            this.fbutton21 = new Button();
            this.fbutton20 = new Button();
            this.fbutton19 = new Button();
            this.fbutton18 = new Button();
            this.fbutton17 = new Button();
            this.fbutton16 = new Button();
            this.fbutton15 = new Button();
            this.fbutton14 = new Button();
            this.fbutton13 = new Button();
            this.fbutton12 = new Button();
            this.fbutton11 = new Button();
            this.fbutton10 = new Button();
            this.fbutton9 = new Button();
            this.fbutton8 = new Button();
            this.fbutton7 = new Button();
            this.fbutton6 = new Button();
            this.fbutton5 = new Button();
            this.fbutton4 = new Button();
            this.fbutton3 = new Button();
            this.fbutton2 = new Button();
            this.fbutton1 = new Button();
            this.panel10 = new Panel();
            this.tableLayoutPanel8 = new TableLayoutPanel();
            this.groupBox5 = new GroupBox();
            this.tableLayoutPanel7 = new TableLayoutPanel();
            this.label10 = new Label();
            this.textBox7 = new TextBox();
            this.label11 = new Label();
            this.comboBox4 = new ComboBox();
            this.label12 = new Label();
            this.label13 = new Label();
            this.button7 = new Button();
            this.button8 = new Button();
            this.panel3 = new Panel();
            this.memWpictureBox = new PictureBox();
            this.comboBox7 = new ComboBox();
            this.dataInputTextBox3 = new DataInputTextBox();
            this.groupBox4 = new GroupBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.label6 = new Label();
            this.textBox4 = new TextBox();
            this.label7 = new Label();
            this.comboBox3 = new ComboBox();
            this.label8 = new Label();
            this.label9 = new Label();
            this.button5 = new Button();
            this.button6 = new Button();
            this.panel2 = new Panel();
            this.memRpictureBox = new PictureBox();
            this.comboBox6 = new ComboBox();
            this.dataInputTextBox2 = new DataInputTextBox();
            this.groupBox3 = new GroupBox();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.label2 = new Label();
            this.textBox1 = new TextBox();
            this.label3 = new Label();
            this.comboBox2 = new ComboBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.button3 = new Button();
            this.button4 = new Button();
            this.panel1 = new Panel();
            this.memSpictureBox = new PictureBox();
            this.comboBox5 = new ComboBox();
            this.dataInputTextBox1 = new DataInputTextBox();
            this.panel4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panel10.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memWpictureBox)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memRpictureBox)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memSpictureBox)).BeginInit();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(815, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            //
            // panel4
            //
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Dock = DockStyle.Top;
            this.panel4.Location = new Point(0, 24);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new Padding(0, 4, 0, 0);
            this.panel4.Size = new Size(815, 180);
            this.panel4.TabIndex = 2;
            //
            // groupBox1
            //
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.button9);
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(815, 176);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            //
            // button9
            //
            this.button9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button9.BackgroundImage = TorviZa.Properties.Resources.up;
            this.button9.BackgroundImageLayout = ImageLayout.Zoom;
            this.button9.Location = new Point(794, 0);
            this.button9.Margin = new Padding(3, 3, 20, 3);
            this.button9.Name = "button9";
            this.button9.Size = new Size(22, 19);
            this.button9.TabIndex = 1;
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new EventHandler(this.button9_Click);
            //
            // tableLayoutPanel2
            //
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel2.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.comboBox1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label14, 3, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 15);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(809, 158);
            this.tableLayoutPanel2.TabIndex = 0;
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(53, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(230, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            //
            // comboBox1
            //
            this.tableLayoutPanel2.SetColumnSpan(this.comboBox1, 2);
            this.comboBox1.Cursor = Cursors.IBeam;
            this.comboBox1.Dock = DockStyle.Fill;
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(289, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(466, 20);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel2.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(53, 33);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(466, 122);
            this.tableLayoutPanel1.TabIndex = 2;
            //
            // label14
            //
            this.label14.AutoSize = true;
            this.label14.BackColor = SystemColors.Window;
            this.label14.BorderStyle = BorderStyle.Fixed3D;
            this.label14.Dock = DockStyle.Fill;
            this.label14.Location = new Point(525, 30);
            this.label14.Name = "label14";
            this.label14.Size = new Size(230, 128);
            this.label14.TabIndex = 3;
            this.label14.TextAlign = ContentAlignment.MiddleLeft;
            //
            // panel6
            //
            this.panel6.Controls.Add(this.groupBox2);
            this.panel6.Dock = DockStyle.Top;
            this.panel6.Location = new Point(0, 204);
            this.panel6.Name = "panel6";
            this.panel6.Padding = new Padding(0, 4, 0, 0);
            this.panel6.Size = new Size(815, 200);
            this.panel6.TabIndex = 8;
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.button10);
            this.groupBox2.Controls.Add(this.tableLayoutPanel4);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(0, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(815, 196);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox2";
            //
            // button10
            //
            this.button10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button10.BackgroundImage = TorviZa.Properties.Resources.up;
            this.button10.BackgroundImageLayout = ImageLayout.Center;
            this.button10.Location = new Point(794, 0);
            this.button10.Margin = new Padding(3, 3, 20, 3);
            this.button10.Name = "button10";
            this.button10.Size = new Size(22, 19);
            this.button10.TabIndex = 2;
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new EventHandler(this.button10_Click);
            //
            // tableLayoutPanel4
            //
            this.tableLayoutPanel4.ColumnCount = 8;
            for (int i = 0; i < 8; i++) {
                this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12.5F));
            }
            Button[] fbuttons = new Button[] {
                this.fbutton1, this.fbutton2, this.fbutton3, this.fbutton4,
                this.fbutton5, this.fbutton6, this.fbutton7, this.fbutton8,
                this.fbutton9, this.fbutton10, this.fbutton11, this.fbutton12,
                this.fbutton13, this.fbutton14, this.fbutton15, this.fbutton16,
                this.fbutton17, this.fbutton18, this.fbutton19, this.fbutton20,
                this.fbutton21, this.fbutton22, this.fbutton23, this.fbutton24,
                this.fbutton25, this.fbutton26, this.fbutton27, this.fbutton28,
                this.fbutton29, this.fbutton30, this.fbutton31, this.fbutton32,
            };
            for (int i = fbuttons.Length - 1; i >= 0; i--) {
                this.tableLayoutPanel4.Controls.Add(fbuttons[i], i % 8, i / 8);
            }
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(3, 15);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.Padding = new Padding(3);
            this.tableLayoutPanel4.RowCount = 4;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel4.Size = new Size(809, 178);
            this.tableLayoutPanel4.TabIndex = 0;
            //
            // fbutton1 - fbutton32
            //
            for (int i = fbuttons.Length - 1; i >= 0; i--) {
                SetupCommandButton(fbuttons[i], "fbutton" + (i + 1).ToString(), i % 8, i / 8, i);
            }
            //
            // panel10
            //
            this.panel10.Controls.Add(this.tableLayoutPanel8);
            this.panel10.Dock = DockStyle.Top;
            this.panel10.Location = new Point(0, 404);
            this.panel10.Name = "panel10";
            this.panel10.Padding = new Padding(0, 4, 0, 0);
            this.panel10.Size = new Size(815, 512);
            this.panel10.TabIndex = 12;
            //
            // tableLayoutPanel8
            //
            this.tableLayoutPanel8.ColumnCount = 3;
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel8.Controls.Add(this.groupBox5, 2, 0);
            this.tableLayoutPanel8.Controls.Add(this.groupBox4, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.groupBox3, 0, 0);
            this.tableLayoutPanel8.Dock = DockStyle.Fill;
            this.tableLayoutPanel8.Location = new Point(0, 4);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel8.Size = new Size(815, 508);
            this.tableLayoutPanel8.TabIndex = 0;
            //
            // groupBox5
            //
            this.groupBox5.Controls.Add(this.tableLayoutPanel7);
            this.groupBox5.Dock = DockStyle.Fill;
            this.groupBox5.Location = new Point(545, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(267, 502);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "groupBox5";
            //
            // tableLayoutPanel7 (W領域)
            //
            SetupDumpArea(this.tableLayoutPanel7, this.label10, this.textBox7, this.label11, this.comboBox4,
                this.label12, this.label13, this.button7, this.button8, this.panel3, this.comboBox7, this.dataInputTextBox3,
                114, 143, 141);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.Size = new Size(261, 484);
            this.tableLayoutPanel7.TabIndex = 1;
            this.label10.Name = "label10";
            this.label10.Text = "label10";
            this.textBox7.Name = "textBox7";
            this.label11.Name = "label11";
            this.label11.Text = "label11";
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.SelectedIndexChanged += new EventHandler(this.comboBox4_SelectedIndexChanged);
            this.label12.Name = "label12";
            this.label12.Text = "label12";
            this.label13.Name = "label13";
            this.label13.Text = "label13";
            this.button7.Name = "button7";
            this.button7.Text = "button7";
            this.button7.Click += new EventHandler(this.button7_Click);
            this.button8.Name = "button8";
            this.button8.Text = "button8";
            this.button8.Click += new EventHandler(this.button8_Click);
            this.panel3.Controls.Add(this.memWpictureBox);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(259, 328);
            //
            // memWpictureBox
            //
            this.memWpictureBox.Location = new Point(0, 0);
            this.memWpictureBox.Name = "memWpictureBox";
            this.memWpictureBox.Size = new Size(100, 50);
            this.memWpictureBox.TabIndex = 0;
            this.memWpictureBox.TabStop = false;
            this.memWpictureBox.MouseClick += new MouseEventHandler(this.memWpictureBox_MouseClick);
            //
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.TabIndex = 11;
            this.comboBox7.SelectedIndexChanged += new EventHandler(this.comboBox7_SelectedIndexChanged);
            this.dataInputTextBox3.Name = "dataInputTextBox3";
            this.dataInputTextBox3.TabIndex = 12;
            this.dataInputTextBox3.KeyDown += new KeyEventHandler(this.dataInputTextBox3_KeyDown);
            //
            // groupBox4
            //
            this.groupBox4.Controls.Add(this.tableLayoutPanel3);
            this.groupBox4.Dock = DockStyle.Fill;
            this.groupBox4.Location = new Point(274, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(265, 502);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "groupBox4";
            //
            // tableLayoutPanel3 (R領域)
            //
            SetupDumpArea(this.tableLayoutPanel3, this.label6, this.textBox4, this.label7, this.comboBox3,
                this.label8, this.label9, this.button5, this.button6, this.panel2, this.comboBox6, this.dataInputTextBox2,
                112, 141, 139);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.Size = new Size(259, 484);
            this.tableLayoutPanel3.TabIndex = 4;
            this.label6.Name = "label6";
            this.label6.Text = "label6";
            this.textBox4.Name = "textBox4";
            this.label7.Name = "label7";
            this.label7.Text = "label7";
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.SelectedIndexChanged += new EventHandler(this.comboBox3_SelectedIndexChanged);
            this.label8.Name = "label8";
            this.label8.Text = "label8";
            this.label9.Name = "label9";
            this.label9.Text = "label9";
            this.button5.Name = "button5";
            this.button5.Text = "button5";
            this.button5.Click += new EventHandler(this.button5_Click);
            this.button6.Name = "button6";
            this.button6.Text = "button6";
            this.button6.Click += new EventHandler(this.button6_Click);
            this.panel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.memRpictureBox);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(257, 328);
            //
            // memRpictureBox
            //
            this.memRpictureBox.Location = new Point(0, 0);
            this.memRpictureBox.Name = "memRpictureBox";
            this.memRpictureBox.Size = new Size(109, 63);
            this.memRpictureBox.TabIndex = 1;
            this.memRpictureBox.TabStop = false;
            this.memRpictureBox.MouseClick += new MouseEventHandler(this.memRpictureBox_MouseClick);
            //
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.TabIndex = 11;
            this.comboBox6.SelectedIndexChanged += new EventHandler(this.comboBox6_SelectedIndexChanged);
            this.dataInputTextBox2.Name = "dataInputTextBox2";
            this.dataInputTextBox2.TabIndex = 12;
            this.dataInputTextBox2.KeyDown += new KeyEventHandler(this.dataInputTextBox2_KeyDown);
            //
            // groupBox3
            //
            this.groupBox3.Controls.Add(this.tableLayoutPanel5);
            this.groupBox3.Dock = DockStyle.Fill;
            this.groupBox3.Location = new Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(265, 502);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "groupBox3";
            //
            // tableLayoutPanel5 (S領域)
            //
            SetupDumpArea(this.tableLayoutPanel5, this.label2, this.textBox1, this.label3, this.comboBox2,
                this.label4, this.label5, this.button3, this.button4, this.panel1, this.comboBox5, this.dataInputTextBox1,
                112, 141, 139);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.Size = new Size(259, 484);
            this.tableLayoutPanel5.TabIndex = 0;
            this.label2.Name = "label2";
            this.label2.Text = "label2";
            this.textBox1.Name = "textBox1";
            this.label3.Name = "label3";
            this.label3.Text = "label3";
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.SelectedIndexChanged += new EventHandler(this.comboBox2_SelectedIndexChanged);
            this.label4.Name = "label4";
            this.label4.Text = "label4";
            this.label5.Name = "label5";
            this.label5.Text = "label5";
            this.button3.Name = "button3";
            this.button3.Text = "button3";
            this.button3.Click += new EventHandler(this.button3_Click);
            this.button4.Name = "button4";
            this.button4.Text = "button4";
            this.button4.Click += new EventHandler(this.button4_Click);
            this.panel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.memSpictureBox);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(257, 328);
            //
            // memSpictureBox
            //
            this.memSpictureBox.Location = new Point(0, 0);
            this.memSpictureBox.Name = "memSpictureBox";
            this.memSpictureBox.Size = new Size(109, 63);
            this.memSpictureBox.TabIndex = 1;
            this.memSpictureBox.TabStop = false;
            this.memSpictureBox.MouseClick += new MouseEventHandler(this.memSpictureBox_MouseClick);
            //
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.TabIndex = 13;
            this.comboBox5.SelectedIndexChanged += new EventHandler(this.comboBox5_SelectedIndexChanged);
            this.dataInputTextBox1.Name = "dataInputTextBox1";
            this.dataInputTextBox1.TabIndex = 14;
            this.dataInputTextBox1.KeyDown += new KeyEventHandler(this.dataInputTextBox1_KeyDown);
            //
            // FormPLCSIM
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new Size(15, 15);
            this.AutoScrollMinSize = new Size(800, 900);
            this.ClientSize = new Size(784, 562);
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.menuStrip1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new Size(800, 600);
            this.Name = "FormPLCSIM";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "FormPLCSIM";
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memWpictureBox)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memRpictureBox)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memSpictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
