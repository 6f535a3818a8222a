/*
 * Unit tests for the input text boxes, used directly without a window or port. DataInputTextBox
 * must turn text into bytes by width, base and endianness, and must reject keys outside its mode.
 * DecNumTextBox and HexTextBox are checked for overwrite-at-caret editing and deletion. Keys are
 * delivered by calling the protected OnKeyPress and OnKeyDown through PlcSim.Raise.
 */
using System.Windows.Forms;
using Xunit;
using Mode = TorviZa.DataInputTextBox.enInputMode;

namespace TorviZa.Tests
{
    public class InputTests
    {
        /// <summary>
        /// Returns what GetByteData makes of text in the given mode; an empty array means the value
        /// was refused.
        /// </summary>
        private static byte[] Bytes(Mode mode, string text)
        {
            DataInputTextBox box = new DataInputTextBox();
            box.InputMode = mode;
            box.Text = text;
            return box.GetByteData();
        }

        /// <summary>
        /// True when the box marked the key press Handled, meaning it swallowed the character.
        /// </summary>
        private static bool Refused(Mode mode, char key)
        {
            DataInputTextBox box = new DataInputTextBox();
            box.InputMode = mode;
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            PlcSim.Raise(box, "OnKeyPress", e);
            return e.Handled;
        }

        [Fact]
        public void DataInputGivesBytesInMemoryOrderForEachWidthAndEndian()
        {
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, Bytes(Mode.HEX32LE, "12345678"));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, Bytes(Mode.HEX32BE, "12345678"));
            // 258 is 0x0102: big-endian pads on the left to 4 bytes, and the 16-bit little-endian
            // case below puts the low byte 0x02 first.
            Assert.Equal(new byte[] { 0x00, 0x00, 0x01, 0x02 }, Bytes(Mode.DEC32BE, "258"));
            Assert.Equal(new byte[] { 0x02, 0x01 }, Bytes(Mode.DEC16LE, "258"));
            // Hex digits are accepted in lower case.
            Assert.Equal(new byte[] { 0xAB }, Bytes(Mode.HEXBYTE, "ab"));
            Assert.Equal(new byte[] { 0x41, 0x42 }, Bytes(Mode.ASCII, "AB"));
        }

        [Fact]
        public void DataInputRefusesValuesTooLargeAndKeysOutsideTheMode()
        {
            // Out-of-range values give no bytes rather than a truncated value: 300 exceeds a
            // byte's 255 and 65536 exceeds 16 bits, while 65535 just fits.
            Assert.Empty(Bytes(Mode.DECBYTE, "300"));
            Assert.Empty(Bytes(Mode.DEC16BE, "65536"));
            Assert.Equal(new byte[] { 0xFF, 0xFF }, Bytes(Mode.DEC16BE, "65535"));
            Assert.Empty(Bytes(Mode.HEX16LE, ""));
            Assert.True(Refused(Mode.DEC32LE, 'A'));
            Assert.False(Refused(Mode.HEX32LE, 'f'));
            Assert.True(Refused(Mode.HEX32LE, 'G'));
            Assert.False(Refused(Mode.ASCII, '~'));
            Assert.True(Refused(Mode.ASCII, 'あ'));
            // Backspace is not refused, even in a decimal mode.
            Assert.False(Refused(Mode.DECBYTE, '\b'));
        }

        [Fact]
        public void DecNumOverwritesTheDigitAtTheCaretWithinItsRange()
        {
            DecNumTextBox box = new DecNumTextBox();
            box.MinValue = 10;
            box.MaxValue = 255;
            box.ulongValue = 42;
            // Zero-padded to the three digits that 255 needs.
            Assert.Equal("042", box.Text);
            PlcSim.Type(box, "9");      // 942: 大きすぎる
            // The rejected digit leaves both the value and the text as they were.
            Assert.Equal(42ul, box.ulongValue);
            PlcSim.Type(box, "0");      // 042: 0桁目はそのまま、次の桁へ
            PlcSim.Type(box, "0");      // 002: 小さすぎる
            Assert.Equal("042", box.Text);
            PlcSim.Type(box, "x");
            box.SelectionStart = 0;
            PlcSim.Type(box, "2");
            // With the caret at 0, the digit 2 turns 042 into 242, which is inside 10..255, and
            // the caret moves one place right.
            Assert.Equal(242ul, box.ulongValue);
            Assert.Equal(1, box.SelectionStart);
        }

        [Fact]
        public void HexIPModeKeepsAPartlyTypedAddressAndDeletesTheOctetAtTheCaret()
        {
            HexTextBox box = new HexTextBox();
            box.ByteCount = 4;
            box.IPMode = true;
            PlcSim.Type(box, "192");    // 残りのオクテットは空欄のまま
            // Index 3 is the leftmost octet: the partly typed address keeps 192 there and leaves
            // the rest blank.
            Assert.Equal(192, box.GetData(3));
            box.SetData(2, 168);
            Assert.Equal("192.168.___.___", box.Text);
            box.SelectionStart = 5;
            PlcSim.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Back));    // 2番目のオクテット (168) を消す
            // The caret at 5 is inside the second octet; deleting that octet moves 192 one octet
            // to the right, so it is now at index 2.
            Assert.Equal("___.192.___.___", box.Text);
            Assert.Equal(192, box.GetData(2));
        }

        [Fact]
        public void HexTextDeleteAtTheEndOfAFullBoxLeavesItAndBackDeletesTheLastByte()
        {
            HexTextBox box = new HexTextBox();
            box.ByteCount = 2;
            // Characters are stored as their codes, as GetByteData's 0x41 below shows.
            PlcSim.Type(box, "AB");
            box.SelectionStart = 2;
            PlcSim.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            // Delete with the caret after the last character changes nothing.
            Assert.Equal("AB", box.Text);
            PlcSim.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Back));
            Assert.Equal(new byte[] { 0x41 }, box.GetByteData());
        }
    }
}
