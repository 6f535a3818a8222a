/*
 * Loads the embedded screen definition XML once into static tables of sentences, control
 * definitions and PLC settings, then runs the main form and owns the single serial port. The form
 * looks things up through the Find and Get methods by numeric ID, and a miss yields a default
 * struct whose enable is false rather than an exception. The port is opened when the form loads
 * and again whenever a port menu item is clicked. Each open first closes the previous port and
 * joins its reader thread, so at most one port and one reader exist. Received chunks go straight
 * to the form from the reader thread, and sends go out on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace TorviZa
{
    /// <summary>疑似PLCシミュレータの起動と、画面定義ファイル(TorviZa.xml)の参照。
    /// </summary>
    static class Program
    {
        /// <summary>コントロールの定義。
        /// </summary>
        public struct WindowObjectInfo
        {
            /// <summary>
            /// Set to true for every entry loaded from the XML; a lookup miss returns the default
            /// struct, so false marks "not found".
            /// </summary>
            public bool enable;
            public int status;      // 1:表示 2:無効で表示 それ以外:削除
            public int sentence;    // -1:文言なし
            /// <summary>
            /// Loaded entries fall back to the root element's font; only a not-found struct has
            /// null here.
            /// </summary>
            public string font;
            public float fontsize;
            /// <summary>
            /// Text of each command child in document order: an empty array when a window has none,
            /// null for an unknown ID.
            /// </summary>
            public string[] command;
        }

        /// <summary>PLC設定の定義。
        /// </summary>
        public struct PlcSettingInfo
        {
            /// <summary>
            /// True for every loaded setting; false only in the default struct returned for an
            /// unknown ID or when there is no next setting.
            /// </summary>
            public bool enable;
            public int _id;
            public int _hierarchy;
            public int _sentenceID;
            public int _textmessage;
            public int _attribute;
            public int _param_type;
            public int _datasize;
            public ulong _min;
            public ulong _max;
            /// <summary>
            /// _list_num and _list_sentence are built from the same list elements, so index i of
            /// each describes the same choice.
            /// </summary>
            public ulong[] _list_num;
            public int[] _list_sentence;
        }

        /// <summary>
        /// Both dictionaries are keyed by id, and a repeated id in the XML overwrites the earlier
        /// entry; the settings list instead keeps duplicates and file order, which
        /// GetNextPlcSettingInfo walks.
        /// </summary>
        private static Dictionary<int, string> sentences = new Dictionary<int, string>();
        private static Dictionary<int, WindowObjectInfo> windowObjects = new Dictionary<int, WindowObjectInfo>();
        private static List<PlcSettingInfo> plcSettings = new List<PlcSettingInfo>();
        private static FormPLCSIM mainForm;
        private static SerialPort serialPort;
        private static Thread recvThread;

        /// <summary>画面定義ファイルを読み込む。
        /// </summary>
        static Program()
        {
            // Any exception here, such as a required attribute that is missing (an explicit int
            // cast of a null XAttribute throws), makes Program fail to initialize, so none of its
            // members can be used.
            XElement root;
            using (var stream = typeof(Program).Assembly.GetManifestResourceStream("TorviZa.TorviZa.xml")) {
                root = XDocument.Load(stream).Root;
            }
            foreach (XElement e in root.Elements("sentence")) {
                sentences[(int)e.Attribute("id")] = e.Value;
            }
            foreach (XElement e in root.Elements("window")) {
                WindowObjectInfo info = new WindowObjectInfo();
                info.enable = true;
                info.status = (int)e.Attribute("status");
                info.sentence = (int)e.Attribute("sentence");
                info.font = (string)e.Attribute("font") ?? (string)root.Attribute("font");
                // The element's own fontsize wins; otherwise the root's fontsize is required.
                info.fontsize = (float?)e.Attribute("fontsize") ?? (float)root.Attribute("fontsize");
                info.command = e.Elements("command").Select(c => c.Value).ToArray();
                windowObjects[(int)e.Attribute("id")] = info;
            }
            foreach (XElement e in root.Elements("plc")) {
                PlcSettingInfo info = new PlcSettingInfo();
                info.enable = true;
                info._id = (int)e.Attribute("id");
                info._hierarchy = (int)e.Attribute("hierarchy");
                info._sentenceID = (int)e.Attribute("sentence");
                // -1 when absent, while the other optional numbers default to 0.
                info._textmessage = (int?)e.Attribute("textmessage") ?? -1;
                info._attribute = (int?)e.Attribute("attribute") ?? 0;
                info._param_type = (int?)e.Attribute("param_type") ?? 0;
                info._datasize = (int?)e.Attribute("datasize") ?? 0;
                info._min = (ulong?)e.Attribute("min") ?? 0;
                info._max = (ulong?)e.Attribute("max") ?? 0;
                info._list_num = e.Elements("list").Select(l => (ulong)l.Attribute("num")).ToArray();
                info._list_sentence = e.Elements("list").Select(l => (int)l.Attribute("sentence")).ToArray();
                plcSettings.Add(info);
            }
        }

        /// <summary>アプリケーションのメイン エントリ ポイント。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0) { // 引数はポート名
                // Stored before the form exists so the Load handler below opens this port; it is
                // also saved at exit and reused on the next start.
                Properties.Settings.Default.PortName = args[0];
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mainForm = new FormPLCSIM();
            mainForm.Load += delegate {
                OpenPort(Properties.Settings.Default.PortName);
            };
            mainForm.FormClosing += delegate {
                // 次回起動時に同じ位置、大きさで開く
                Properties.Settings.Default.WindowPos = mainForm.Location;
                Properties.Settings.Default.WindowSize = mainForm.ClientSize;
            };
            // Returns after the form closes; the port is closed and its thread joined before
            // settings are saved.
            Application.Run(mainForm);
            ClosePort();
            Properties.Settings.Default.Save();
        }

        /// <summary>シリアルポートを開き、受信スレッドを起こす。
        /// 開けないときは閉じたまま (何も送受信しない)。
        /// </summary>
        /// <param name="name">ポート名</param>
        private static void OpenPort(string name)
        {
            // Closing first keeps only one open port and one reader thread.
            ClosePort();
            // Stored even if opening fails, so the port menu still lists this name, unchecked
            // because serialPort stays null.
            Properties.Settings.Default.PortName = name;
            SerialPort port;
            try {
                port = new SerialPort(name, Properties.Settings.Default.BaudRate, Parity.None, 8, StopBits.One);
                port.Handshake = Handshake.None;
                // A short timeout lets the reader loop wake up and re-check IsOpen.
                port.ReadTimeout = 100;
                port.Open();
            } catch (Exception) {
                // Any failure to create or open the port leaves serialPort null, so sends are
                // dropped and nothing is received.
                return;
            }
            serialPort = port;
            // The port is passed as the argument, so the thread keeps using its own port even
            // after serialPort is replaced.
            recvThread = new Thread(RecvThread);
            // Background, so a thread still reading cannot keep the process alive.
            recvThread.IsBackground = true;
            recvThread.Start(port);
        }

        private static void ClosePort()
        {
            if (serialPort != null) {
                serialPort.Close();
                recvThread.Join(); // ポートを閉じると終わる
                serialPort = null;
            }
        }

        /// <summary>受信スレッド。
        /// (MonoではDataReceivedが起きないので読み続ける)
        /// 受信したかたまりを、そのままウィンドウに渡す。
        /// </summary>
        private static void RecvThread(object obj)
        {
            SerialPort port = (SerialPort)obj;
            // The buffer is reused on every read, so each chunk is copied into a new array of
            // exactly len bytes before it is handed off. One request may arrive split over several
            // chunks.
            byte[] buf = new byte[1024];
            while (port.IsOpen) {
                try {
                    int len = port.Read(buf, 0, buf.Length);
                    byte[] data = new byte[len];
                    Array.Copy(buf, data, len);
                    // Runs on this reader thread, not the UI thread.
                    mainForm.SetRecvData(data);
                } catch (TimeoutException) {
                } catch (Exception) {
                    break;
                }
            }
        }

        /// <summary>コントロールの定義を探す。
        /// </summary>
        /// <param name="id">コントロールID</param>
        /// <returns>定義 (見つからなければ enable が false)</returns>
        public static WindowObjectInfo FindWindowObjectInfo(int id)
        {
            WindowObjectInfo info;
            // On a miss, TryGetValue leaves info as default: enable false, status 0, font and
            // command null.
            windowObjects.TryGetValue(id, out info);
            return info;
        }

        /// <summary>文言を探す。
        /// </summary>
        /// <param name="id">文言ID</param>
        /// <returns>文言 (見つからなければ空文字列)</returns>
        public static string FindSentenceString(int id)
        {
            string str;
            if (sentences.TryGetValue(id, out str)) {
                return str;
            }
            // Never returns null, so callers can use the result as a caption directly.
            return "";
        }

        /// <summary>コントロールのフォント。
        /// </summary>
        public static Font GetAppFont(WindowObjectInfo info)
        {
            // Each call creates a new Font from the entry's name and size.
            return new Font(info.font, info.fontsize);
        }

        /// <summary>コマンド操作ボタンに割り当てられたコマンド。
        /// </summary>
        public static string[] GetCommandFromWindowObject(int id)
        {
            // Null for an ID with no window entry.
            return FindWindowObjectInfo(id).command;
        }

        /// <summary>PLC設定をファイル順で、指定IDの次を返す。
        /// </summary>
        /// <param name="id">PLC設定ID (-1:先頭を返す)</param>
        /// <returns>定義 (無ければ enable が false)</returns>
        public static PlcSettingInfo GetNextPlcSettingInfo(int id)
        {
            // FindIndex gives -1 when the id is absent, making index 0. With ids [10, 20, 30]: id
            // 20 gives index 2 and returns 30; id 30 gives 3, equal to Count, so default; id 99
            // gives 0 with id not -1, so default; id -1 gives 0 and returns 10.
            int index = plcSettings.FindIndex(p => p._id == id) + 1;
            // index > 0 means the id was found; index 0 is accepted only for -1, so an unknown id
            // does not restart from the top. An empty list always gives the default.
            if ((index > 0 || id == -1) && index < plcSettings.Count) {
                return plcSettings[index];
            }
            return new PlcSettingInfo();
        }

        /// <summary>PLC設定を探す。
        /// </summary>
        public static PlcSettingInfo FindPlcSettingInfo(int id)
        {
            // List.Find returns default(PlcSettingInfo) on a miss, so enable is false; with
            // duplicate ids, the first in file order wins.
            return plcSettings.Find(p => p._id == id);
        }

        /// <summary>メインメニューを作る。
        /// </summary>
        public static ToolStripMenuItem[] MakeMainMenu()
        {
            // Captions come from each menu ID's sentence and are empty when either lookup misses.
            ToolStripMenuItem file = new ToolStripMenuItem(FindSentenceString(FindWindowObjectInfo(6001).sentence));
            file.DropDownItems.Add(FindSentenceString(FindWindowObjectInfo(6002).sentence), null,
                delegate { mainForm.Close(); });
            ToolStripMenuItem port = new ToolStripMenuItem(FindSentenceString(FindWindowObjectInfo(6003).sentence));
            // Rebuilds the whole port list each time, so ports added or removed since the last
            // opening show up.
            EventHandler listPorts = delegate {
                port.DropDownItems.Clear();
                string current = Properties.Settings.Default.PortName;
                // Union drops duplicates and appends the remembered port if the system does not
                // list it, so that port can still be chosen again.
                foreach (string name in SerialPort.GetPortNames().Union(new string[] { current })) {
                    ToolStripMenuItem item = new ToolStripMenuItem(name);
                    // Checked only when this is the remembered name and a port is actually open.
                    item.Checked = (name == current && serialPort != null);
                    // Each iteration's name is captured separately, so every item opens its own
                    // port.
                    item.Click += delegate { OpenPort(name); };
                    port.DropDownItems.Add(item);
                }
            };
            // Filled once now so the menu already has items before it is first opened.
            listPorts(null, null);
            port.DropDownOpening += listPorts;
            return new ToolStripMenuItem[] { file, port };
        }

        /// <summary>1バイトを表示用の文字列にする。
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="hex">trueなら16進2桁、falseなら文字 (表示できない文字は".")</param>
        public static string DisplayString(byte data, bool hex)
        {
            if (hex) {
                return data.ToString("X2");
            }
            // Printable ASCII only: 0x41 gives "A" (or "41" in hex mode), and 0x0A gives ".".
            if (data >= 0x20 && data <= 0x7E) {
                return ((char)data).ToString();
            }
            return ".";
        }

        /// <summary>バイト列をシリアルポートに送信する。
        /// </summary>
        public static void SerialSendByteBuffer(byte[] buf)
        {
            // Silently drops the data when no port is open, and writes on the caller's thread.
            if (serialPort != null && serialPort.IsOpen) {
                serialPort.Write(buf, 0, buf.Length);
            }
        }

        /// <summary>コマンド文字列をシリアルポートに送信する。
        /// </summary>
        public static void SerialCommandSend(string cmd)
        {
            // Encoding.ASCII replaces any non-ASCII character with '?'.
            SerialSendByteBuffer(Encoding.ASCII.GetBytes(cmd));
        }
    }
}
