using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection;
using WELDEFEN.App.SealerInspection.UI;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>
    /// Starts the program once, through Program.Main on its own UI thread, after pointing the
    /// registry at this machine: controller server on 127.0.0.1 and a free port, result and sample
    /// folders under a temporary folder.
    /// </summary>
    public sealed class App : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "weldefen-tests-" + Guid.NewGuid().ToString("N"));
        public string ResultDir => Root + "/Results";
        public string SampleDir => Root + "/Samples";
        public readonly int Port = FreePort();
        public FormMain Main => Global.MainForm;

        public App()
        {
            LotusAPI.Registry.SetApplicationName(@"WELDEFEN\SealerInspection");
            LotusAPI.Registry.SetValue("Setting", "ServerIP", "127.0.0.1");
            LotusAPI.Registry.SetValue("Setting", "ServerPort", Port);
            LotusAPI.Registry.SetValue("Setting", "LinkType", "Ethernet");
            LotusAPI.Registry.SetValue("ResultDir", ResultDir);
            LotusAPI.Registry.SetValue("SampleDir", SampleDir);
            LotusAPI.Registry.SetValue("StartMaximized", false);
            Directory.CreateDirectory(ResultDir);
            Directory.CreateDirectory(SampleDir);
            File.Delete(Global.GetDatabasePath());
            File.Delete(Global.GetCameraSettingPath());
            File.WriteAllText(Global.GetModelSettingPath(), "[]");

            var ui = new Thread(() =>
            {
                typeof(Global).Assembly.GetType("WELDEFEN.App.SealerInspection.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Wait(() => Main != null && Main.IsHandleCreated && Main.Visible, 30000);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Invoke(Action a) => Main.Invoke(a);
        public T Invoke<T>(Func<T> f) => (T)Main.Invoke(f);

        /// <summary>Runs the UI thread's queued work, then returns a field of FormMain.</summary>
        public T Field<T>(object o, string name) => Invoke(() => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o));

        /// <summary>A field (On or Text) of the status bar item of the given name, e.g. CTL or CAM1.</summary>
        public T Status<T>(string item, string field = "On") => Invoke(() =>
        {
            var items = Field<System.Collections.IEnumerable>(Field<Abeo.Controls.ZeroCode.FlatStatusBar>(Main, "statusbar").StatusItems, "m_items");
            var x = items.Cast<object>().First(i => (string)i.GetType().GetField("Name").GetValue(i) == item);
            return (T)x.GetType().GetField(field).GetValue(x);
        });

        /// <summary>The shown forms of type T, read under the lock that Mono takes to add or remove
        /// a form: read without it while another thread opens or closes one, the list can throw.</summary>
        public static System.Collections.Generic.List<T> Shown<T>() where T : Form
        {
            lock (Application.OpenForms) return Application.OpenForms.OfType<T>().Where(f => f.Visible && f.IsHandleCreated).ToList();
        }

        public static void Wait(Func<bool> cond, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not met in " + ms + " ms");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            // The program's own shutdown work, without its closing prompts.
            try { Global.Terminate(); } catch (Exception) { }
            try { Invoke(() => Application.ExitThread()); } catch (Exception) { }
        }
    }

    /// <summary>
    /// Plays the line controller over Ethernet: connects to the program's server, sends framed
    /// STX text ETX messages and collects the framed replies.
    /// </summary>
    public sealed class Line : IDisposable
    {
        public TcpClient Client { get; private set; }
        readonly System.Collections.Concurrent.BlockingCollection<string> m_replies = new System.Collections.Concurrent.BlockingCollection<string>();

        public Line(int port, int ms = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (true)
            {
                // Each try on a new socket: a socket whose connect failed is not reused.
                try { Client = new TcpClient(); Client.Connect(IPAddress.Loopback, port); break; }
                catch (SocketException) { Client.Close(); if (DateTime.Now > end) throw; Thread.Sleep(200); }
            }
            new Thread(() =>
            {
                var text = new System.Text.StringBuilder();
                try
                {
                    var ns = Client.GetStream();
                    int b;
                    while ((b = ns.ReadByte()) >= 0)
                    {
                        if (b == 2) text.Clear();
                        else if (b == 3) m_replies.Add(text.ToString());
                        else text.Append((char)b);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Send(string text)
        {
            var data = System.Text.Encoding.ASCII.GetBytes("\u0002" + text + "\u0003");
            Client.GetStream().Write(data, 0, data.Length);
        }

        /// <summary>The next reply, or null when none comes in time.</summary>
        public string Reply(int ms = 10000) => m_replies.TryTake(out var r, ms) ? r : null;

        /// <summary>Waits for a reply equal to the given text, skipping others (e.g. RY1 answers).</summary>
        public bool WaitFor(string text, int ms = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            for (string r; (r = Reply(Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds))) != null;)
                if (r == text) return true;
            return false;
        }

        public void Dispose() => Client.Close();
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<App> { }

    /// <summary>
    /// Answers the program's modal dialogs as a user would: finds the open dialog by name, types
    /// the password if asked, and presses OK or Cancel.
    /// </summary>
    public static class User
    {
        public static Task<string> Answer(string dialog, bool ok = true, string password = null, int ms = 15000)
        {
            return Task.Run(() =>
            {
                Form f = null;
                App.Wait(() => (f = App.Shown<Form>().FirstOrDefault(x => x.Name == dialog)) != null, ms);
                var answer = (string)f.Invoke((Func<string>)(() =>
                {
                    var tb = f.Controls.Find("tbPassword", true).FirstOrDefault();
                    if (tb != null) tb.Text = password ?? LotusAPI.Registry.GetStringValue("Password", "1111");
                    var text = f.Controls.Find("lblMessage", true).FirstOrDefault()?.Text;
                    ((Button)f.Controls.Find(ok ? "btOK" : "btCancel", true).First()).PerformClick();
                    return text ?? "";
                }));
                // The dialog closes when its loop next looks: until then a second answer would find it again.
                App.Wait(() => !f.Visible || f.IsDisposed, ms);
                return answer;
            });
        }

        public static Task<string> Permit(string password = null) => Answer("DialogPermission", true, password);
        public static Task<string> Confirm(bool yes = true) => Answer("DialogUtilsMessage", yes);
    }
}
