/*
 * Drives the other end of a serial cable. It builds MC protocol format 4 request frames with their
 * sum check, writes them, and collects whatever comes back within a time window. The cable end's
 * device path comes from an environment variable. The port is opened with its input discarded, so
 * earlier traffic is not mistaken for a reply.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace TorviZa.Tests
{
    /// <summary>ケーブル (stubs/cable.sh) の相手側の端で、MCプロトコル 形式4 のマスターを演じる。
    /// </summary>
    sealed class Master : IDisposable
    {
        public const string Route = "0000FF03FF0000";   // Settings既定の通信経路
        private readonly SerialPort port;

        public Master(string cableEnd)
        {
            // cableEnd is the variable's name, e.g. CABLE_MASTER1, not the device path.
            string path = Environment.GetEnvironmentVariable(cableEnd);
            if (path == null) {
                throw new InvalidOperationException(cableEnd + " is not set: run the tests through stubs/cable.sh");
            }
            port = new SerialPort(path, 9600, Parity.None, 8, StopBits.One);
            port.ReadTimeout = 100;
            port.Open();
            port.DiscardInBuffer();
        }

        public void Dispose()
        {
            port.Close();
        }

        /// <summary>サムチェック: 文字コードの和の下位1バイトを16進2桁で。
        /// </summary>
        public static string Sum(string text)
        {
            // Example: "AB" is 0x41 + 0x42 = 0x83, giving "83"; only the low byte is kept, so
            // larger sums wrap.
            return (Encoding.ASCII.GetBytes(text).Sum(b => b) & 0xFF).ToString("X2");
        }

        /// <summary>ENQ "F8" 通信経路 本体 サムチェック CR LF の要求。
        /// </summary>
        public static string Request(string body, string route = Route)
        {
            string text = "F8" + route + body;
            // The sum covers "F8", the route and the body, but not the leading ENQ.
            return "\x05" + text + Sum(text) + "\r\n";
        }

        public void Send(string text)
        {
            port.Write(text);
        }

        /// <summary>待ち時間の間に届いたものすべて。
        /// </summary>
        public string Receive(int milliseconds = 1500)
        {
            StringBuilder sb = new StringBuilder();
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end) {
                try {
                    // The 100 ms read timeout only marks a quiet moment; the loop keeps going
                    // until the deadline.
                    sb.Append((char)port.ReadByte());
                    // After each CRLF the deadline becomes 200 ms from now, so a single reply
                    // returns quickly, but a second reply would still be caught and fail an exact
                    // comparison.
                    if (sb.ToString().EndsWith("\r\n")) {
                        end = DateTime.Now.AddMilliseconds(200);    // 続きが来ないことを確かめる
                    }
                } catch (TimeoutException) {
                }
            }
            return sb.ToString();
        }

        public string Ask(string body, string route = Route)
        {
            Send(Request(body, route));
            return Receive();
        }
    }
}
