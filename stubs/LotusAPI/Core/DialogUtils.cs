// Stand-in for the outside library LotusAPI (message boxes and the operator password prompt), written
// from this project's callers. The dialogs are small forms of their own so they can be found in
// Application.OpenForms ("DialogUtilsMessage", "DialogPermission").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI
{
    // Runs a function on the UI thread when an open form lives on another thread.
    internal static class UiThread
    {
        // Mono keeps the thread that made a control here; on other runtimes every thread counts as running.
        private static readonly System.Reflection.FieldInfo s_creator =
            typeof(Control).GetField("creator_thread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        private static bool ThreadRuns(Control c) => !(s_creator?.GetValue(c) is System.Threading.Thread t) || t.IsAlive;

        // The first shown form whose thread still runs: a hidden form, or one whose thread has ended,
        // may belong to a thread that no longer pumps.
        internal static Form AnyForm()
        {
            // Read under the lock that Mono takes to add or remove a form: another thread may be
            // opening or closing one.
            lock (Application.OpenForms)
            {
                var shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible && !f.IsDisposed && ThreadRuns(f)).ToList();
                // A form of the calling thread first: the prompt then opens on that thread, beside it.
                return shown.FirstOrDefault(f => !f.InvokeRequired) ?? shown.FirstOrDefault();
            }
        }

        internal static T Run<T>(Func<T> f)
        {
            Form owner = AnyForm();
            if (owner == null || !owner.InvokeRequired) return f();
            // A form whose thread does not pump (e.g. one shown by a thread that went on to other work)
            // never starts the call: after a while the caller runs it itself.
            int state = 0;
            T result = default(T);
            var call = owner.BeginInvoke((Action)(() =>
            {
                if (System.Threading.Interlocked.CompareExchange(ref state, 1, 0) == 0) result = f();
            }));
            if (!call.AsyncWaitHandle.WaitOne(2000) && System.Threading.Interlocked.CompareExchange(ref state, 2, 0) == 0) return f();
            owner.EndInvoke(call);
            return result;
        }
    }

    public static class DialogUtils
    {
        public static void ShowErrMsg(string msg)
        {
            Logger.Error(msg);
            Show("Error", msg, false);
        }

        // The exception's message, with its stack trace when showTrace is set.
        public static void ShowErr(Exception ex, bool showTrace = false)
        {
            ShowErrMsg(showTrace ? ex.Message + "\n" + ex.StackTrace : ex.Message);
        }

        public static void ShowInfoMsg(string msg)
        {
            Logger.Info(msg);
            Show("Information", msg, false);
        }

        public static bool AskForConfirmation(string msg)
        {
            return Show("Confirmation", msg, true);
        }

        // Asks for the password; true when it equals the registry value "Password". A password
        // registered with DialogLogin.AddAction runs its action instead (and returns false).
        public static bool AskForPermission()
        {
            string text = UiThread.Run(() =>
            {
                using (var form = MakeForm("DialogPermission", "Permission", true))
                {
                    var tb = new TextBox { Name = "tbPassword", UseSystemPasswordChar = true, Location = new Point(12, 40), Width = 296 };
                    form.Controls.Add(new Label { Text = "Password", Location = new Point(12, 12), AutoSize = true });
                    form.Controls.Add(tb);
                    return form.ShowDialog() == DialogResult.OK ? tb.Text : null;
                }
            });
            if (text == null) return false;
            if (text == Registry.GetStringValue("Password", "1111")) return true;
            Action action = Dialogs.DialogLogin.Find(text);
            if (action != null)
            {
                UiThread.Run(() => { action(); return true; });
            }
            else
            {
                Logger.Warn("Permission denied: wrong password.");
            }
            return false;
        }

        // Asks for a folder ("DialogFolder": path box tbPath, "..." opens the system folder browser);
        // "" when cancelled.
        public static string ShowFolderBrowserDialog(string title)
        {
            return UiThread.Run(() =>
            {
                using (var form = MakeForm("DialogFolder", title, true))
                {
                    var tb = new TextBox { Name = "tbPath", Location = new Point(12, 40), Width = 256 };
                    var browse = new Button { Name = "btBrowse", Text = "...", Location = new Point(272, 39), Width = 36 };
                    browse.Click += (s, e) =>
                    {
                        using (var dlg = new FolderBrowserDialog { SelectedPath = tb.Text })
                            if (dlg.ShowDialog(form) == DialogResult.OK) tb.Text = dlg.SelectedPath;
                    };
                    form.Controls.Add(new Label { Text = title, Location = new Point(12, 12), AutoSize = true });
                    form.Controls.Add(tb);
                    form.Controls.Add(browse);
                    return form.ShowDialog() == DialogResult.OK ? tb.Text : "";
                }
            });
        }

        // A scan (.asd) file to open; "" when cancelled.
        public static string ShowOpenAsdFileDialog(string title) => FileDialog(new OpenFileDialog { Title = title, Filter = "Scan files|*.asd|All files|*.*" });

        // A file to save to; "" when cancelled.
        public static string ShowSaveFileDialog(string title, string filter) => FileDialog(new SaveFileDialog { Title = title, Filter = filter });

        // Asks for a file name and writes the cloud there as PLY.
        public static void SavePlyFile(MV.Pointcloud pc, string title)
        {
            string file = ShowSaveFileDialog(title, "PLY file|*.ply");
            if (file != "") pc.WritePLY(file);
        }

        private static string FileDialog(FileDialog dlg)
        {
            return UiThread.Run(() =>
            {
                using (dlg) return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            });
        }

        private static bool Show(string title, string msg, bool ask)
        {
            return UiThread.Run(() =>
            {
                using (var form = MakeForm("DialogUtilsMessage", title, ask))
                {
                    form.Controls.Add(new Label { Name = "lblMessage", Text = msg, Location = new Point(12, 12), Size = new Size(296, 60) });
                    return form.ShowDialog() == DialogResult.OK;
                }
            });
        }

        private static Form MakeForm(string name, string title, bool cancel)
        {
            var form = new Form
            {
                Name = name, Text = title, ClientSize = new Size(320, 120), FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, TopMost = true,
            };
            var ok = new Button { Name = "btOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(cancel ? 152 : 233, 84) };
            form.Controls.Add(ok);
            form.AcceptButton = ok;
            if (cancel)
            {
                var no = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 84) };
                form.Controls.Add(no);
                form.CancelButton = no;
            }
            else
            {
                form.CancelButton = ok;
            }
            return form;
        }
    }
}

namespace LotusAPI.Dialogs
{
    // Hidden passwords typed into the permission prompt that run an action.
    public static class DialogLogin
    {
        private static readonly Dictionary<string, Action> m_actions = new Dictionary<string, Action>();

        public static void AddAction(string password, Action action)
        {
            lock (m_actions) { m_actions[password] = action; }
        }

        internal static Action Find(string password)
        {
            lock (m_actions)
            {
                Action a;
                return m_actions.TryGetValue(password, out a) ? a : null;
            }
        }
    }
}
