/*
 * Runs the real application inside the test process. Program.Main is invoked through reflection on
 * a dedicated STA thread, the form is captured on its first idle, and all control access goes back
 * to that thread through Invoke. Reflection also reads the form's private memory arrays and
 * fields, and calls protected On methods to simulate keys and clicks. Program and the memory
 * arrays are static and live for the whole process, so ResetState restores defaults before each
 * test. Dispose waits for Main to return, so settings are saved before the next start.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// ウィンドウは一度に1つ、メモリとSettingsは共有なので並列に動かさない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorviZa.Tests
{
    /// <summary>Program.Main を専用スレッドで起動し、開いたウィンドウをそのスレッドで操作する。
    /// Dispose でメニューの「終了」を押す。
    /// </summary>
    sealed class PlcSim : IDisposable
    {
        public readonly FormPLCSIM Form;
        private readonly Thread thread;

        /// <summary>Settingsを既定値に戻し、3つの領域を0にする。
        /// </summary>
        public static void ResetState()
        {
            // (MonoのReset()は保存済みの値に戻すだけなので、既定値を1つずつ入れる)
            foreach (SettingsProperty p in Properties.Settings.Default.Properties) {
                // Default values are stored as invariant strings, so each one is converted through
                // its property type's converter.
                Properties.Settings.Default[p.Name] = TypeDescriptor.GetConverter(p.PropertyType)
                    .ConvertFromInvariantString((string)p.DefaultValue);
            }
            foreach (char area in "SRW") {
                // Clears the first 256 bytes of each area.
                Array.Clear(Mem(area), 0, 256);
            }
        }

        public PlcSim(params string[] args)
        {
            FormPLCSIM form = null;
            ManualResetEventSlim opened = new ManualResetEventSlim();
            thread = new Thread(() => {
                // Subscribed on this thread, so it fires once this thread's message loop is idle,
                // by which time the form is open; the IsSet check makes later idle events do
                // nothing.
                Application.Idle += delegate {
                    if (!opened.IsSet && Application.OpenForms.Count > 0) {
                        form = (FormPLCSIM)Application.OpenForms[0];
                        opened.Set();
                    }
                };
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { args });
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // If Main fails before showing the form, this waits the full 30 seconds and then
            // fails.
            Assert.True(opened.Wait(30000), "window did not open");
            Form = form;
        }

        public void Dispose()
        {
            // Menu 0, item 0 is the exit item, which closes the form by the same path a user would
            // take.
            Ui(() => MenuItem(0, 0).PerformClick());
            // Main returns only after closing the port and saving settings.
            Assert.True(thread.Join(30000), "window did not close");
        }

        public void Ui(Action action)
        {
            // Blocks until the action has run on the form's thread; an assertion that fails inside
            // is rethrown here.
            Form.Invoke(action);
        }

        public ToolStripMenuItem MenuItem(int menu, int item)
        {
            ToolStripMenuItem top = (ToolStripMenuItem)Form.MainMenuStrip.Items[menu];
            return (ToolStripMenuItem)top.DropDownItems[item];
        }

        /// <summary>コントロールをID (FormPLCSIMが付けるName) で探す。
        /// </summary>
        public T Find<T>(object id) where T : Control
        {
            // Searches all nested controls by Name; the type filter separates controls that share
            // an ID, and First throws when none match.
            return Form.Controls.Find(id.ToString(), true).OfType<T>().First();
        }

        public static byte[] Mem(char area)
        {
            // Reads the form's private static memS, memR or memW. The array is returned by
            // reference, so the form sees writes through it and reads through it see the form's
            // changes.
            return (byte[])typeof(FormPLCSIM).GetField("mem" + area, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public object Field(string name)
        {
            return typeof(FormPLCSIM).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>コントロールの OnXxx を呼んで、キー入力やクリックを起こす。
        /// </summary>
        public static void Raise(Control c, string method, EventArgs e)
        {
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        public static void Type(Control c, string keys)
        {
            foreach (char ch in keys) {
                // Only OnKeyPress is raised, so keys handled in KeyDown, such as Back or Delete,
                // need Raise with OnKeyDown.
                Raise(c, "OnKeyPress", new KeyPressEventArgs(ch));
            }
        }
    }
}
