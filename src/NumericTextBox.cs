/*
 * TextBox subclasses for constrained numeric and byte entry, each with an empty context menu and
 * the IME disabled. HexNumTextBox and DecNumTextBox keep a ulong shown as fixed-width, zero-padded
 * hex or decimal, and edit it in overwrite mode. They keep a keystroke only if the result lies
 * within MinValue and MaxValue. HexTextBox holds bytes with per-byte enabled flags and renders
 * them as hex pairs, reversed dotted decimals or text, then re-parses edited text back into the
 * buffer. NumTextBox filters keys to digits and parses Text on demand.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace TorviZa
{
	class HexNumTextBox : TextBox
	{
		ulong _min_value = 0;
		public ulong MinValue
		{
			get { return _min_value; }
			set { _min_value = value; }
		}
		
		ulong _max_value = 0xFFFFFFFFFFFFFFFF;
		public ulong MaxValue
		{
			get { return _max_value; }
			set
			{ 
				// Width is the hex digit count of the bound, e.g. 0xFFF gives MaxLength 3;
				// MaxLength is set only here.
				this.MaxLength = value.ToString("X").Length;
				_max_value = value;
			}
		}
		
		/// <summary>
		/// Checks the stored value, not Text, against both bounds.
		/// </summary>
		public bool IsValid
		{
			get
			{
				try{
					ulong check = _ulongValue;
					if(_min_value > check || _max_value < check)
					   return false;
				}
				catch(Exception)
				{
					return false;
				}
				return true;
			}
		}
		
		ulong _ulongValue;
		/// <summary>
		/// No range check; redraws and collapses the caret to the first digit.
		/// </summary>
		public ulong ulongValue
		{
			get
			{
				try{
					return _ulongValue;
				}
				catch(Exception)
				{
					return 0;
				}
			}
			set
			{
				_ulongValue = value;
				updateText();
				this.SelectionLength = 0;
				this.SelectionStart = 0;
			}
		}
		
		/// <summary>
		/// Fits uppercase hex to MaxLength: longer strings keep their leftmost characters (0x1234
		/// at width 2 shows "12"), and shorter ones are zero-padded (0xA at width 3 shows "00A").
		/// </summary>
		void updateText()
		{
			string str = _ulongValue.ToString("X");
			if(str.Length > this.MaxLength)
			{
				str = str.Remove(this.MaxLength,str.Length - this.MaxLength);
				this.Text = str;
				return;
			}
			if(str.Length < this.MaxLength)
			{
				// Captured because str grows in the loop.
				int len = str.Length;
				for(int i=0;i<this.MaxLength - len;i++)
					str = "0" + str;
				this.Text = str;
				return;
			}
			this.Text = str;
		}
		public HexNumTextBox()
		{
			this.ContextMenu = new ContextMenu();
			this.ImeMode = ImeMode.Disable;
			this.AcceptsTab = false;
			this.Text="";
		}
		
		/// <summary>
		/// Overwrites the digit at the caret, re-parses the text four bits per character and keeps
		/// the result only if it is in range. Example: "00A", caret 1, key 'f' gives 0xFA; with
		/// MaxValue 0xFFF it is stored and the caret moves to 2.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			int selstart = this.SelectionStart;
			if((e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar >= 'A' && e.KeyChar <= 'F') || (e.KeyChar >= 'a' && e.KeyChar <= 'f'))
			{
				char[] chars = this.Text.ToArray();
				// A caret at the end, or an empty Text, replaces nothing.
				if(selstart >= 0 && selstart < chars.Length)
				{
					chars[selstart] = char.ToUpper(e.KeyChar);
					ulong value = 0;
					foreach(char ch in chars)
					{
						value <<= 4;
						if(ch >= '0' && ch <= '9')
							value += (ulong)(ch - '0');
						else if(ch >= 'A' && ch <= 'F')
							value += (ulong)(ch - 'A' + 0xA);
						else if(ch >= 'a' && ch <= 'f')
							value += (ulong)(ch - 'a' + 0xA);
					}
					if(value >= _min_value && value <= _max_value)
					{
						_ulongValue = value;
						updateText();
						selstart++;
					}
				}
				this.SelectionStart = selstart;
			}
			// Every key is handled, so the base TextBox never edits the text itself.
			e.Handled = true;
			
			base.OnKeyPress(e);
		}
		
		/// <summary>
		/// Deleting keys only move the caret left, so the width stays fixed; Right stops at
		/// MaxLength.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			int selstart = this.SelectionStart;
			if(e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back || e.KeyCode == Keys.Left)
			{
				if(selstart > 0)
					selstart--;
				this.SelectionStart = selstart;
			}
			else if(e.KeyCode == Keys.Right)
			{
				if(selstart < this.MaxLength)
					selstart++;
				this.SelectionStart = selstart;
			}
			e.Handled = true;
			base.OnKeyDown(e);
		}
		
		/// <summary>
		/// Editing works on the single character at SelectionStart, so selections are collapsed.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			this.SelectionLength = 0;
			base.OnMouseDoubleClick(e);
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.SelectionLength = 0;
			base.OnMouseMove(e);
		}
		
		protected override void OnGotFocus(EventArgs e)
		{
			this.SelectionLength = 0;
			this.SelectionStart = 0;
			base.OnGotFocus(e);
		}
	}	
	class HexTextBox : TextBox
	{
		/// <summary>
		/// Both arrays are kept at this length; a slot whose enable flag is false counts as absent.
		/// </summary>
		private int _bytecount;
		private byte[] _bytedata;
		private bool[] _byteenable; 
		/// <summary>
		/// Hex mode wins when both mode flags are set.
		/// </summary>
		private bool bHexMode;
		private bool bIPMode;
		/// <summary>
		/// When false, Delete and Backspace remove no byte.
		/// </summary>
		private bool bHexDelete=true;
		
		public HexTextBox()
		{
			// ByteCount is 0 here, so the arrays stay empty until it is set.
			_bytedata = new byte[_bytecount];
			_byteenable = new bool[_bytecount];
			this.ContextMenu = new ContextMenu();
			this.ImeMode = ImeMode.Disable;
			this.AcceptsTab = false;
			this.Text="";
		}
		
		/// <summary>
		/// Shrinking truncates; growing copies into new arrays whose extra slots are zero and
		/// disabled.
		/// </summary>
		public int ByteCount
		{
			get { return _bytecount; }
			set
			{
				if(_bytecount == value)
					return;
				if(_bytecount > value)
				{
					_bytecount = value;
					Array.Resize(ref _byteenable, value);
					Array.Resize(ref _bytedata, value);
				}
				else
				{
					bool[] __byteenable = new bool[value];
					byte[] __bytedata = new byte[value];
					for(int i=0;i<_bytecount;i++)
					{
						__byteenable[i] = _byteenable[i];
						__bytedata[i] = _bytedata[i];
					}
					_byteenable = __byteenable;
					_bytedata = __bytedata;
					_bytecount = value;
				}
				updateText();
			}
		}
		
		public bool HexMode
		{
			get{ return bHexMode; }
			set
			{
				if(bHexMode == value)
					return;
				
				bHexMode = value;
				updateText();
			}
		}
		
		public bool IPMode
		{
			get{ return bIPMode; }
			set
			{
				if(bIPMode == value)
					return;
				bIPMode = value;
				updateText();
			}
		}
		
		public bool HexDelete
		{
			get{ return bHexDelete; }
			set{ bHexDelete = value; }
		}
		
		/// <summary>
		/// Bytes past ByteCount are ignored; slots beyond buf.Length keep their old state.
		/// </summary>
		public void SetData(byte[] buf)
		{
			for(int i=0;i<buf.Length;i++)
			{
				if(i < _bytecount)
				{
					_bytedata[i] = buf[i];
					_byteenable[i] = true;
				}
			}
			updateText();
		}
		
		public void SetData(int index,byte data)
		{
			if(index >=0 && index < _bytecount)
			{
				_byteenable[index] = true;
				_bytedata[index] = data;
			}
			updateText();
		}
		
		/// <summary>
		/// 0 is returned for disabled or out-of-range slots as well.
		/// </summary>
		public byte GetData(int index)
		{
			if(index >=0 && index < _bytecount && _byteenable[index] == true)
				return _bytedata[index];
			else
				return 0;
		}
		
		/// <summary>
		/// Returns only the leading run of enabled bytes: flags true,true,false,true give two
		/// bytes.
		/// </summary>
		public byte[] GetByteData()
		{
			int len = 0;
			foreach(bool check in _byteenable)
			{
				if(check==false)
					break;
				len++;
			}
			byte[] re = new byte[len];
			for(int i=0;i<len;i++)
				re[i] = _bytedata[i];
			return re;
		}
		
		public void ClearHex()
		{
			for(int i=0;i<_bytecount;i++)
				_byteenable[i] = false;
			updateText();
			this.SelectionStart = 0;
		}
		
		public bool IsEmpty()
		{
			for(int i=0;i<_bytecount;i++)
			{
				if(_byteenable[i] == true)
					return false;
			}
			return true;
		}
		
		private void updateText()
		{
			string str = "";
			int pos = this.SelectionStart;
			if(pos > _bytecount)
				pos = _bytecount;
			if(bHexMode)
			{
				for(int i=0;i<_bytecount;i++)
				{
					if(_byteenable[i])
						str += string.Format("{0:X2}",_bytedata[i]);
					else
					{
						str += "__";
					}
					if(i+1 < _bytecount)
						str += ",";
				}
				pos = Math.Min(this.SelectionStart, str.Length);
			}
			else if(bIPMode)
			{
				for(int i=0;i<_bytecount;i++)
				{
					if(_byteenable[_bytecount - i - 1])
						str += string.Format("{0:D3}",_bytedata[_bytecount - i - 1]);
					else
					{
						str += "___";
					}
					if(i+1 < _bytecount)
						str += ".";
				}
				pos = Math.Min(this.SelectionStart, str.Length);
			}
			else
			{
				for(int i=0;i<_bytecount;i++)
				{
					if(_byteenable[i] == false)
						break;
					str += Program.DisplayString(_bytedata[i],false);
				}
			}
			this.Text = str;
			this.SelectionStart = pos;
		}
		
		protected override void OnKeyDown(KeyEventArgs e)
		{
			int pos = this.SelectionStart;
			if(e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				e.Handled=true;
				int tmp = pos;
				if(e.KeyCode == Keys.Back)
				{
					if(pos <= 0)
						return;
					if(bHexMode && bHexDelete)
					{
						// Backspace removes a byte only when the caret sits right after its second
						// digit, and otherwise just steps left; caret 5 deletes slot 1 and lands
						// at 2.
						if(tmp % 3 != 2)
						{
							tmp--;
							this.SelectionStart = tmp;
							return;
						}
						else
						{
							tmp/=3;
							if(tmp > 0)
								pos =(tmp)*3 - 1;
							else
								pos = 0;
						}
					}
					else
					{
						pos--;
						tmp = pos;
					}
				}
				else if(bHexMode)
				{
					// Delete removes the byte only when the caret is on its first digit.
					if(tmp % 3 != 0)
					{
						tmp--;
						this.SelectionStart = tmp;
						return;
					}
					else
						tmp/=3;
				}
				// Groups are shown reversed, so with 4 bytes position 5 (group 1) maps to slot 2.
				if(bIPMode && !bHexMode)
					tmp = _bytecount - tmp/4 - 1;
				// Shifts later slots down one and disables the last.
				if(bHexDelete && tmp < _bytecount)
				{
					int i=tmp;
					for(;i<_bytecount-1;i++)
					{
						_bytedata[i] = _bytedata[i+1];
						_byteenable[i] = _byteenable[i+1];
					}
					_byteenable[i] = false;
					
					updateText();
				}
				this.SelectionStart = pos;
			}
			base.OnKeyDown(e);
		}
		
		/// <summary>
		/// Uppercase only, since typed digits are upper-cased first.
		/// </summary>
		private bool IsHex(char ch)
		{
			if(char.IsDigit(ch) == true)
				return true;
			
			if((ch >='A' && ch <= 'F'))
				return true;
			
			return false;
		}
		
		/// <summary>
		/// The first character is the high nibble: '3','F' gives 0x3F; other characters add 0.
		/// </summary>
		private byte HexByte(char c1,char c2)
		{
			byte re = 0;
			if(char.IsDigit(c1))
				re = (byte)((c1 - '0') << 4);
			else if((c1 >='A' && c1 <= 'F'))
				re = (byte)((c1 - 'A' + 10) <<4);
			
			if(char.IsDigit(c2))
				re |= (byte)((c2 - '0'));
			else if((c2 >='A' && c2 <= 'F'))
				re |= (byte)((c2 - 'A' + 10));
			return re;
		}
		
		/// <summary>
		/// A pair containing '_' or lying beyond the text disables its slot.
		/// </summary>
		private void updateByteData(char[] hex)
		{
			for(int i=0;i<_bytecount;i++)
			{
				if(hex.Length > i*3 + 1 && IsHex(hex[i*3]) && IsHex(hex[i*3+1]))
				{
					_byteenable[i] = true;
					_bytedata[i] = HexByte(hex[i*3],hex[i*3+1]);
				}
				else
					_byteenable[i] = false;
			}
		}
		
		/// <summary>
		/// Group i fills slot ByteCount-1-i, undoing the reversed display; "300" is stored as 255.
		/// </summary>
		private void updateIPData(char[] data)
		{
			for(int i=0;i<_bytecount;i++)
			{
				if(data.Length > i*4 + 1 
				   && char.IsDigit(data[i*4]) 
				   && char.IsDigit(data[i*4+1])
				   && char.IsDigit(data[i*4+2])
				  )
				{
					_byteenable[_bytecount - i - 1] = true;
					string str = data[i*4].ToString()+data[i*4+1].ToString()+data[i*4+2].ToString();
					if(int.Parse(str) > 255)
						_bytedata[_bytecount - i - 1] = 255;
					else
						_bytedata[_bytecount - i - 1] = byte.Parse(str);
				}
				else
					_byteenable[_bytecount -i - 1] = false;
			}
		}
		
		private void updateStringData(int pos)
		{
			string str = "";
			for(int i=0;i<_bytecount;i++)
			{
				if(_byteenable[i] == false)
					break;
				str += Program.DisplayString(_bytedata[i],false);
			}
			this.Text = str;
			this.SelectionStart = pos;
		}
		
		/// <summary>
		/// Each mode edits a copy of the displayed characters, parses it back into the buffer, then
		/// rewrites Text; every key is marked handled.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char[] str = this.Text.ToCharArray();
			int pos = this.SelectionStart;
			
			if(bHexMode)
			{
				if(char.IsDigit(e.KeyChar) || (e.KeyChar >='A' && e.KeyChar <= 'F') || (e.KeyChar >='a' && e.KeyChar <= 'f'))
				{
					char tmp;
					tmp = char.ToUpper(e.KeyChar);
					// Hex mode: typing 'a' then 'b' at the start of "__,__" gives "AB,__" with the
					// caret at 3, skipping the comma.
					if(pos % 3 == 0)
					{
						str[pos] = tmp;
						pos++;
					}
					else if(pos % 3 == 1)
					{
						str[pos] = tmp;
						if(str[pos-1] == '_')
							pos ++;
						else
							pos +=2;
					}
					else
					{
						if(str[pos-2] == '_')
							str[pos-2] = str[pos-1];
						str[pos-1] = tmp;
						if(str[pos-2] != '_' && str[pos-1] != '_')
							pos ++;
					}
					if(pos > _bytecount*3 -1)
						pos = _bytecount * 3 -1;
					updateByteData(str);
					this.Text=new string(str);
					this.SelectionStart = pos;
				}
				e.Handled = true;
			}
			else if(bIPMode)
			{
				// Groups other than the caret's that hold any digit get their blanks filled with
				// '0', so "1__" becomes "100".
				for(int i=0;i<str.Length;i++)
				{
					if(i/4 != pos/4)
					{
						if(i % 4 == 0)
						{
							if(char.IsDigit(str[i]) || char.IsDigit(str[i+1]) || char.IsDigit(str[i+2]))
							{
								if(str[i] == '_')
									str[i] = '0';
								if(str[i+1] == '_')
									str[i+1] = '0';
								if(str[i+2] == '_')
									str[i+2] = '0';
							}
						}
					}
				}
				if(char.IsDigit(e.KeyChar))
				{
					char tmp = e.KeyChar;
					// A first digit above '2' is refused; after a '2', later digits are lowered so
					// the group stays at most 255, e.g. '2' over "_79" gives "255".
					if(pos % 4 == 0)
					{
						if(tmp <= '2')
						{
							str[pos] = tmp;
							pos++;
						}
						if(tmp == '2')
						{
							if(char.IsDigit(str[pos]) && str[pos] >= '6')
							{
								str[pos] = '5';
								if(char.IsDigit(str[pos+1]))
									str[pos+1] = '5';
							}
							if(str[pos] == '5' && char.IsDigit(str[pos+1]) && str[pos+1] >= '6')
								str[pos+1] = '5';
						}
					}
					else if(pos % 4 == 1)
					{
						if(str[pos-1] != '2' || (str[pos-1] == '2' && tmp < '6'))
						{
							str[pos] = tmp;
							if(str[pos-1] == '_')
								str[pos-1] = '0';
							pos++;
							if(str[pos-2] == '2' && tmp == '5' && char.IsDigit(str[pos]) && str[pos] >= '6')
								str[pos] = '5';
						}
					}
					else if(pos % 4 == 2)
					{
						// Blanks before the third digit become '0' and the caret skips the dot.
						if(str[pos-2] != '2' || (str[pos-2] == '2' && str[pos-1] != '5' ) || (str[pos-2] == '2' && str[pos-1] == '5' && tmp < '6'))
						{
							str[pos] = tmp;
							if(str[pos-2] == '_')
								str[pos-2] = '0';
							if(str[pos-1] == '_')
								str[pos-1] = '0';
							pos += 2;
						}
					}
					else
					{
						// A caret on the dot rewrites the group's third digit under the same 255
						// limit.
						if(str[pos-3] != '2' || (str[pos-3] == '2' && str[pos-2] != '5' ) ||(str[pos-3] == '2' && str[pos-2] == '5' && tmp < '6'))
						{
							str[pos-1] = tmp;
							if(str[pos-3] == '_')
								str[pos-3] = '0';
							if(str[pos-2] == '_')
								str[pos-2] = '0';
							pos++;
						}
					}
					if(pos > _bytecount*4 -1)
						pos = _bytecount * 4 -1;
					updateIPData(str);
					this.Text=new string(str);
					this.SelectionStart = pos;
				}
				e.Handled = true;
			}
			else
			{
				// Printable ASCII only; an occupied slot pushes later bytes right, dropping the
				// last.
				if(pos >=0 && pos < _bytecount && e.KeyChar >= 0x20 && e.KeyChar <= 0x7E)
				{
					if(_byteenable[pos])
						for(int i=_bytecount-1;i>pos;i--)
						{
							_bytedata[i] = _bytedata[i-1];
							_byteenable[i] = _byteenable[i-1];
						}
					_bytedata[pos] = (byte)e.KeyChar;
					_byteenable[pos] = true;
					updateStringData(pos+1);
				}
				e.Handled = true;
			}
			base.OnKeyPress(e);
		}
	}
	
	class NumTextBox : TextBox
	{
		private ulong _min_value = 0;
		public ulong MinValue
		{
			get { return _min_value; }
			set { _min_value = value; }
		}
		/// <summary>
		/// Equals int.MaxValue; MaxLength is not derived from this default.
		/// </summary>
		private ulong _max_value = 2147483647;
		public ulong MaxValue
		{
			get { return _max_value; }
			set
			{ 
				this.MaxLength = value.ToString().Length;
				_max_value = value;
			}
		}
		
		/// <summary>
		/// Empty, unparseable or out-of-range Text gives false.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if(this.Text.Length <= 0)
					return false;
				try{
					ulong check = ulong.Parse(this.Text);
					if(_min_value > check || _max_value < check)
					   return false;
				}
				catch(Exception)
				{
					return false;
				}
				return true;
			}
		}
		
		/// <summary>
		/// Invalid text also yields 0.
		/// </summary>
		public ulong ulongValue
		{
			get
			{
				if(IsValid)
					return ulong.Parse(this.Text);
				return 0;
			}
		}
		public NumTextBox()
		{
			this.ContextMenu = new ContextMenu();
			this.ImeMode = ImeMode.Disable;
			this.AcceptsTab = false;
			this.Text="";
		}
		
		/// <summary>
		/// Non-digits other than Backspace (0x08) are dropped; digits are inserted by the base
		/// TextBox.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if(e.KeyChar < '0' || e.KeyChar > '9')
			{
				if(e.KeyChar != 0x08)
					e.Handled=true;
			}
			base.OnKeyPress(e);
		}
		
		
	}
	
	class DecNumTextBox : TextBox
	{
		ulong _min_value = 0;
		public ulong MinValue
		{
			get { return _min_value; }
			set { _min_value = value; }
		}
		
		ulong _max_value = 0xFFFFFFFFFFFFFFFF;
		public ulong MaxValue
		{
			get { return _max_value; }
			set
			{
				this.MaxLength = value.ToString().Length;
				_max_value = value;
			}
		}
		
		ulong _ulongValue;
		/// <summary>
		/// No range check; 42 with MaxLength 5 shows "00042".
		/// </summary>
		public ulong ulongValue
		{
			get { return _ulongValue; }
			set
			{
				_ulongValue = value;
				this.Text = value.ToString().PadLeft(this.MaxLength, '0');
				this.SelectionLength = 0;
				this.SelectionStart = 0;
			}
		}
		
		public DecNumTextBox()
		{
			this.ContextMenu = new ContextMenu();
			this.ImeMode = ImeMode.Disable;
			this.AcceptsTab = false;
			this.Text="";
		}
		
		/// <summary>
		/// Assigning ulongValue resets the caret to 0, so the caret is restored to one past the
		/// edit: "00042", caret 3, key '9' gives 92.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			int selstart = this.SelectionStart;
			if(e.KeyChar >= '0' && e.KeyChar <= '9' && selstart < this.Text.Length)
			{
				char[] chars = this.Text.ToCharArray();
				chars[selstart] = e.KeyChar;
				ulong value;
				if(ulong.TryParse(new string(chars), out value) && value >= _min_value && value <= _max_value)
				{
					this.ulongValue = value;
					selstart++;
				}
				this.SelectionStart = selstart;
			}
			e.Handled = true;
			base.OnKeyPress(e);
		}
		
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// 桁数は固定なので、削除キーはカーソルを戻すだけ
			if(e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				// Other keys keep their default handling.
				if(this.SelectionStart > 0)
					this.SelectionStart--;
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}
	}

}
