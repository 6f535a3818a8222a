/*
 * A TextBox subclass limits typed characters to the current input mode and turns the entered value
 * into bytes in memory order. Setting InputMode clears the text and sets MaxLength. GetByteData
 * then parses hex or decimal text, rejects values wider than the mode, and lays the bytes out
 * little- or big-endian.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace TorviZa
{
	/// <summary>メモリダンプへ書き込むデータの入力欄。
	/// ダンプの表示形式と同じ形式で値を1つ入力し、メモリ上の並びのバイト列にする。
	/// </summary>
	class DataInputTextBox : TextBox
	{
		public enum enInputMode
		{
			HEX32LE, HEX32BE, DEC32LE, DEC32BE,
			HEX16LE, HEX16BE, DEC16LE, DEC16BE,
			HEXBYTE, DECBYTE, ASCII
		}
		
		enInputMode _inputmode = enInputMode.ASCII;
		public enInputMode InputMode
		{
			get { return _inputmode; }
			set
			{
				_inputmode = value;
				this.Text = "";
				// MaxLength counts hex digits (4 for 16-bit) or the decimal digits of the maximum
				// (65535 gives 5).
				if(ByteCount == 0)
					this.MaxLength = 32767;
				else if(IsHex)
					this.MaxLength = ByteCount * 2;
				else
					this.MaxLength = MaxValue.ToString().Length;
			}
		}
		
		// 値のバイト数 (ASCIIは0)
		int ByteCount
		{
			get
			{
				// These range checks depend on the enum's declaration order.
				if(_inputmode <= enInputMode.DEC32BE)
					return 4;
				if(_inputmode <= enInputMode.DEC16BE)
					return 2;
				if(_inputmode <= enInputMode.DECBYTE)
					return 1;
				return 0;
			}
		}
		
		ulong MaxValue
		{
			// For 2 bytes, (1<<16)-1 gives 65535.
			get { return (1UL << (ByteCount * 8)) - 1; }
		}
		
		bool IsHex
		{
			get { return _inputmode.ToString().StartsWith("HEX"); }
		}
		
		public DataInputTextBox()
		{
			this.ContextMenu = new ContextMenu();
			this.ImeMode = ImeMode.Disable;
			this.AcceptsTab = false;
			this.Text="";
		}
		
		/// <summary>入力した値を、メモリに書く順のバイト列にする。
		/// 値が幅に収まらなければ空。
		/// </summary>
		public byte[] GetByteData()
		{
			if(_inputmode == enInputMode.ASCII)
				return Encoding.ASCII.GetBytes(this.Text);
			ulong value;
			NumberStyles style = IsHex ? NumberStyles.AllowHexSpecifier : NumberStyles.None;
			if(!ulong.TryParse(this.Text, style, CultureInfo.InvariantCulture, out value) || value > MaxValue)
				return new byte[0];
			bool bigendian = _inputmode.ToString().EndsWith("BE");
			byte[] buf = new byte[ByteCount];
			for(int i=0;i<buf.Length;i++)
			{
				// For HEX16BE 0x1234, i=0 shifts by 8 to give 0x12 and i=1 gives 0x34; LE reverses
				// the order.
				int shift = 8 * (bigendian ? buf.Length - 1 - i : i);
				buf[i] = (byte)(value >> shift);
			}
			return buf;
		}
		
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			bool accept;
			if(ch < 0x20)	// Backspace等
				accept = true;
			else if(_inputmode == enInputMode.ASCII)
				accept = ch <= 0x7E;
			else if(IsHex)
				accept = (ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f');
			else
				accept = ch >= '0' && ch <= '9';
			// Marking the key handled drops the character, while base still raises KeyPress.
			if(!accept)
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
