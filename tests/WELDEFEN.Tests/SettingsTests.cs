/*
 * Drives the running settings UI end to end through reflection. Private click handlers are invoked
 * on the UI thread, property-grid rows are edited as a user would, and answers to the program's
 * permission and confirmation prompts are queued through User before each action that raises one.
 * InManual and InSettings bracket each test so that it starts from AUTO with Home shown and
 * returns there. OnModels also snapshots and restores the model list, its settings file and the
 * model data folder. Tests that change shared state (registry values, the controller link, the
 * camera and controller files, the help JSON) put it back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using PropertyGrid = System.Windows.Forms.PropertyGrid;
using LotusAPI;
using WELDEFEN.App.SealerInspection;
using WELDEFEN.App.SealerInspection.UI;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>
    /// Shares the App fixture with every class in the "App" collection, so xUnit runs them one
    /// after another against one running program instead of in parallel.
    /// </summary>
    [Collection("App")]
    public class SettingsTests
    {
        readonly App m_app;
        public SettingsTests(App app) { m_app = app; }

        /// <summary>
        /// Invokes a private instance handler with the (sender, EventArgs) pair WinForms handlers
        /// take, and arg becomes the sender. Page passes a button field here. Callers run this on
        /// the UI thread through m_app.Invoke.
        /// </summary>
        static void Call(object o, string name, object arg = null) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new[] { arg, EventArgs.Empty });

        /// <summary>
        /// Yields the item and then all its descendants depth-first, so rows nested under
        /// categories or expandable properties are searched too.
        /// </summary>
        static IEnumerable<GridItem> All(GridItem i) => new[] { i }.Concat(i.GridItems.Cast<GridItem>().SelectMany(All));

        static GridItem Item(PropertyGrid g, string prop)
        {
            // RootGridItem is not public, so it is read by reflection. Starting at the root, not
            // the selected row, lets any property of the selected object be found.
            var root = (GridItem)typeof(PropertyGrid).GetProperty("RootGridItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);
            // First throws when no row has that property name, which fails the test at the call
            // site.
            return All(root).First(i => i.PropertyDescriptor?.Name == prop);
        }

        /// <summary>Types a value into a property grid row as the user would (Mono's grid entry), on the UI thread.</summary>
        void Edit(PropertyGrid g, string prop, object value) => m_app.Invoke(() =>
        {
            var item = Item(g, prop);
            // SetValue is looked up on the entry's runtime type, including non-public members,
            // with null as the second argument. Because this runs synchronously inside Invoke,
            // callers arm any prompt answer before calling Edit and wait on it afterwards.
            item.GetType().GetMethod("SetValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(item, new[] { value, null });
        });

        /// <summary>
        /// Runs the action on the UI thread from a pool thread, so the test thread stays free to
        /// answer prompts the action raises. The Task completes when the action returns.
        /// </summary>
        Task Later(Action a) => Task.Run(() => m_app.Invoke(a));

        T Page<T>(FormSettings win, string button, string field)
        {
            // Passes the page's side button as sender to sideButton_Click, then reads the page
            // control from the named window field.
            m_app.Invoke(() => Call(win, "sideButton_Click", m_app.Field<object>(win, button)));
            return m_app.Field<T>(win, field);
        }

        void InManual(Action body)
        {
            // The same double-click is used to enter and to leave, so the call in finally switches
            // back even when body throws. InSettings checks afterwards that the program is in AUTO
            // again.
            m_app.Invoke(() => Call(m_app.Main, "autoManual_DoubleClick"));
            try { body(); }
            finally { m_app.Invoke(() => Call(m_app.Main, "autoManual_DoubleClick")); }
        }

        /// <summary>
        /// Read through FormMain's field on each access, so it gives whichever settings form the
        /// main form currently holds.
        /// </summary>
        FormSettings Window => m_app.Field<FormSettings>(m_app.Main, "m_formSettings");

        /// <summary>Settings window opened in MANUAL mode through the permission prompt; afterwards closed, AUTO and Home again.</summary>
        void InSettings(Action<FormSettings> body)
        {
            // Taken before the window opens, so the checks after closing look at the same instance
            // that was shown.
            var win = Window;
            InManual(() =>
            {
                // The answer is armed before the click that raises the permission prompt; p.Wait
                // then holds the test until that prompt has been dealt with.
                var p = User.Permit();
                m_app.Invoke(() => Call(m_app.Main, "btSetting_Click"));
                p.Wait();
                Assert.True(m_app.Invoke(() => win.Visible));
                try { body(win); }
                finally { m_app.Invoke(() => win.Close()); }
            });
            // After the window closes and the mode is toggled back, the program must be in AUTO
            // with the Home control as the first child of the centre panel, the state the next
            // test expects.
            Assert.False(m_app.Invoke(() => win.Visible));
            Assert.True(m_app.Field<bool>(m_app.Main, "m_isAuto"));
            Assert.Same(m_app.Field<Control>(m_app.Main, "m_uiHome"), m_app.Invoke(() => m_app.Field<Control>(m_app.Main, "panelCenterUI").Controls[0]));
        }

        /// <summary>Models page; Global.Models, model_setting.json and the model data folders are restored afterwards.</summary>
        void OnModels(Action<ModelEditUI, ListBox, PropertyGrid> body) => InSettings(win =>
        {
            // The list is copied and the settings file read as text before anything changes. The
            // finally block puts back both and deletes the whole model data folder, so models
            // created in body leave nothing on disk.
            var models = Global.Models.ToList();
            var file = File.ReadAllText(Global.GetModelSettingPath());
            try
            {
                var ui = Page<ModelEditUI>(win, "btModels", "m_modelEditUI");
                body(ui, m_app.Field<ListBox>(ui, "lbModelList"), m_app.Field<PropertyGrid>(ui, "pgrid"));
            }
            finally
            {
                Global.Models = models;
                File.WriteAllText(Global.GetModelSettingPath(), file);
                if (Directory.Exists(Global.GetModelDataPath())) Directory.Delete(Global.GetModelDataPath(), true);
            }
        });

        void AddModels(ModelEditUI ui, ListBox lb, int n) => m_app.Invoke(() =>
        {
            // Each btAdd_Click appends one model. Selecting the last list entry shows the newest
            // model in the grid, which the tests then edit.
            for (int i = 0; i < n; ++i) Call(ui, "btAdd_Click");
            lb.SelectedIndex = lb.Items.Count - 1;
        });

        /// <summary>Imports a sample folder and a model image into the selected model, as after the folder and file dialogs.</summary>
        void Import(PropertyGrid grid)
        {
            // Each of the two edits raises its own confirmation, so a fresh answer is armed before
            // each and awaited after it. The image path is the first Camera1 frame Sample(2, 2)
            // writes.
            var sample = Sample(2, 2);
            var c = User.Confirm();
            Edit(grid, "SampleDirectory", sample);
            c.Wait();
            c = User.Confirm();
            Edit(grid, "SampleModelImageFile", sample + "/Camera1/0_0.png");
            c.Wait();
        }

        /// <summary>A sample folder as the sampling cycle writes it: timing.json and n PNG frames per camera.</summary>
        string Sample(int n1, int n2)
        {
            // A GUID suffix gives each call its own folder under the app root.
            var dir = m_app.Root + "/sample" + Guid.NewGuid().ToString("N");
            foreach (var cam in new[] { "Camera1", "Camera2" })
            {
                Directory.CreateDirectory(dir + "/" + cam);
                // Camera1 gets n1 frames and Camera2 n2, so unequal counts can be made on purpose.
                // Frames are blank 64×48 PNGs named 0_0.png, 0_1.png and so on.
                for (int i = 0; i < (cam == "Camera1" ? n1 : n2); ++i)
                    using (var b = new Bitmap(64, 48)) b.Save($"{dir}/{cam}/0_{i}.png", System.Drawing.Imaging.ImageFormat.Png);
            }
            File.WriteAllText(dir + "/timing.json", "[[0, 100]]");
            return dir;
        }

        /// <summary>
        /// Every descendant, each parent before its children, but not c itself.
        /// </summary>
        static IEnumerable<Control> Tree(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Tree(x)));

        /// <summary>
        /// A button matches by Name or by Text; tests pass names such as "btOK" and texts such as
        /// "OK". PerformClick runs the form's click handlers. First throws when nothing matches.
        /// </summary>
        static void Click(Control f, string button) => ((IButtonControl)Tree(f).First(x => x is IButtonControl && (x.Name == button || x.Text == button))).PerformClick();

        /// <summary>
        /// SingleOrDefault gives null when no shown form has the name and throws when more than one
        /// does, so a duplicated dialog fails the test.
        /// </summary>
        static Form Open(string name) => App.Shown<Form>().SingleOrDefault(f => f.Name == name);

        Form Editor(ModelEditUI ui)
        {
            m_app.Invoke(() => Call(ui, "btEdit_Click"));
            // Null when the click did not leave a ModelConfigEditor shown.
            return m_app.Invoke(() => Open("ModelConfigEditor"));
        }

        [Fact]
        public void GeneralAndHardwarePages_PersistSettingsAndRestartTheLink()
        {
            InSettings(win =>
            {
                var general = m_app.Field<PropertyGrid>(m_app.Field<object>(win, "m_generalSettingUI"), "m_grid");
                // The general grid must edit Global.Settings itself, not a copy, so its edits are
                // what the rest of the program reads.
                Assert.Same(Global.Settings, m_app.Invoke(() => general.SelectedObject));
                var dir = m_app.Root + "/Results2";
                try
                {
                    // Setting ResultDirectory is expected to create the folder and store it under
                    // ResultDir. The finally block sets the fixture's folder back through the same
                    // grid.
                    Edit(general, "ResultDirectory", dir);
                    Assert.True(Directory.Exists(dir));
                    Assert.Equal(dir, Registry.GetStringValue("ResultDir", ""));
                }
                finally { Edit(general, "ResultDirectory", m_app.ResultDir); }

                var hw = m_app.Field<PropertyGrid>(Page<object>(win, "btHardware", "m_ctlServerUI"), "m_grid");
                Assert.Same(Global.ControllerServer, m_app.Invoke(() => hw.SelectedObject));
                // The program's own first start (2 s after FormMain) must not race the restart below.
                App.Wait(() => m_app.Field<ThreadSafeFlag>(Global.ControllerServer, "started"));
                // Held so the finally block checks the same server object the edits went to.
                var server = Global.ControllerServer;
                try
                {
                    // Moving to a free port should restart the listener there. A client on the new
                    // port sends RY and gets RY0 while MANUAL is on, against RY1 at the end of the
                    // test, back in AUTO.
                    int port = App.FreePort();
                    var p = User.Permit();
                    Edit(hw, "Port", port);
                    p.Wait();
                    using (var line = new Line(port))
                    {
                        line.Send("RY");
                        Assert.True(line.WaitFor("RY0"));
                    }
                    p = User.Permit();
                    Edit(hw, "Port", m_app.Port);
                    p.Wait();
                    // Checks that the port edit was also written to the registry.
                    Assert.Equal(m_app.Port, Registry.GetIntValue("Setting", "ServerPort", 0));
                    p = User.Permit();
                    Edit(hw, "Interface", WELDEFEN.App.SealerInspection.Hardware.ControllerServer.LinkType.RS232);
                    p.Wait();
                    // The interface is stored as the enum's name; the next edit returns it to
                    // Ethernet.
                    Assert.Equal("RS232", Registry.GetStringValue("Setting", "LinkType", ""));
                    p = User.Permit();
                    Edit(hw, "Interface", WELDEFEN.App.SealerInspection.Hardware.ControllerServer.LinkType.Ethernet);
                    p.Wait();
                }
                finally
                {
                    // The link is put back even when a step above failed, so that later tests find it.
                    if (server.Interface != WELDEFEN.App.SealerInspection.Hardware.ControllerServer.LinkType.Ethernet)
                    {
                        // Only a setting that still differs is edited, each with its own
                        // permission answer.
                        var permit = User.Permit();
                        Edit(hw, "Interface", WELDEFEN.App.SealerInspection.Hardware.ControllerServer.LinkType.Ethernet);
                        permit.Wait();
                    }
                    if (server.Port != m_app.Port)
                    {
                        var permit = User.Permit();
                        Edit(hw, "Port", m_app.Port);
                        permit.Wait();
                    }
                }

                // The controller map is read and deleted, so the save has to write the file anew.
                // The finally block restores the original text whether or not the save worked.
                var map = File.ReadAllText(Global.GetControllerSettingPath());
                File.Delete(Global.GetControllerSettingPath());
                string saved;
                try
                {
                    var p = User.Permit();
                    m_app.Invoke(() => Call(m_app.Field<object>(win, "m_ctlServerUI"), "btSaveMap_Click"));
                    p.Wait();
                    saved = File.ReadAllText(Global.GetControllerSettingPath());
                }
                finally { File.WriteAllText(Global.GetControllerSettingPath(), map); }
                // Every command name must appear quoted in the saved text, so the save writes the
                // whole command list.
                Assert.All(Global.ControllerServer.Commands, c => Assert.Contains("\"" + c.Name + "\"", saved));
            });
            // Back in AUTO after InSettings, the fixture's own port answers RY with RY1, showing
            // the link ended up where it started.
            using (var line = new Line(m_app.Port))
            {
                line.Send("RY");
                Assert.True(line.WaitFor("RY1"));
            }
        }

        [Fact]
        public void ModelsPage_ImportsRenamesReordersSavesAndDeletes()
        {
            OnModels((ui, lb, grid) =>
            {
                AddModels(ui, lb, 2);
                var m = Global.Models[1];
                Import(grid);
                // Import copies the sample into the model's data folder: both Camera2 frames, and
                // a timing count of 2.
                Assert.Equal(2, Directory.GetFiles(m.ModelDataDirectory + "/Camera2", "*.png").Length);
                Assert.Equal(2, m.TimingCount);
                Assert.Equal(1280, m.ModelImage.Width);
                // A rename moves the data folder to one named after the model, so the old path is
                // gone, model.png sits under Sedan, and the list shows the new name.
                var old = m.ModelDataDirectory;
                var c = User.Confirm();
                Edit(grid, "ModelName", "Sedan");
                c.Wait();
                Assert.False(Directory.Exists(old));
                Assert.True(File.Exists(Global.GetModelDataPath() + "/Sedan/model.png"));
                Assert.Equal("Sedan", m_app.Invoke(() => lb.Items[1].ToString()));

                // Declining to overwrite another folder cancels the rename.
                Directory.CreateDirectory(Global.GetModelDataPath() + "/Coupe");
                // Edit blocks until both prompts are answered, so they are answered from a pool
                // thread in order. The first is accepted, then the overwrite question is declined,
                // and its text comes back as Result.
                var asked = Task.Run(() => { User.Confirm().Wait(); return User.Confirm(false).Result; });
                Edit(grid, "ModelName", "Coupe");
                Assert.Contains("덮어", asked.Result);
                Assert.Equal("Sedan", m.ModelName);
                Assert.True(File.Exists(m.ModelDataDirectory + "/model.png"));

                // A rename rebuilds the list, which clears the selection.
                m_app.Invoke(() => { lb.SelectedIndex = 1; Call(ui, "btUp_Click"); });
                // Index 1 is selected again and moved up, so m goes from position 1 to 0 and the
                // selection follows it.
                Assert.Same(m, Global.Models[0]);
                Assert.Equal(0, m_app.Invoke(() => lb.SelectedIndex));
                // Saving asks for permission and then shows a message. Sedan before Model1 in the
                // file shows the list order is what gets saved.
                var p = User.Permit();
                var info = User.Confirm();
                m_app.Invoke(() => Call(ui, "btSave_Click"));
                p.Wait();
                info.Wait();
                var saved = File.ReadAllText(Global.GetModelSettingPath());
                Assert.True(saved.IndexOf("Sedan") < saved.IndexOf("Model1"));

                // Delete raises a confirmation whose text is checked. The model leaves
                // Global.Models, its data folder is removed, and one list entry is left.
                p = User.Permit();
                c = User.Confirm();
                m_app.Invoke(() => Call(ui, "btDelete_Click"));
                Assert.Contains("삭제", c.Result);
                Assert.DoesNotContain(m, Global.Models);
                Assert.False(Directory.Exists(m.ModelDataDirectory));
                Assert.Equal(1, m_app.Invoke(() => lb.Items.Count));
            });
        }

        [Fact]
        public void RoiEditor_RoisReachTheSavedModelsAndCancelRestores()
        {
            OnModels((ui, lb, grid) =>
            {
                AddModels(ui, lb, 1);
                var m = Global.Models[0];
                Import(grid);
                var ed = Editor(ui);
                // One ROI is added with OKPercent 70; OK applies it and disposes the editor.
                m_app.Invoke(() => Click(ed, "btAdd"));
                Edit(m_app.Field<PropertyGrid>(ed, "pgROI"), "OKPercent", 70.0);
                m_app.Invoke(() => Click(ed, "btOK"));
                Assert.True(ed.IsDisposed);

                // A second session adds a ROI and cancels. Models[0] is then a different object
                // from m yet holds only the first ROI, so Cancel puts back the model as it was
                // before that session.
                ed = Editor(ui);
                m_app.Invoke(() => { Click(ed, "btAdd"); Click(ed, "btCancel"); });
                Assert.NotSame(m, Global.Models[0]);
                Assert.Equal(70.0, Global.Models[0].ROIs.Single().OKPercent);

                var p = User.Permit();
                var info = User.Confirm();
                m_app.Invoke(() => Call(ui, "btSave_Click"));
                info.Wait();
                // Clearing the list and reloading from disk checks that the ROI round-trips
                // through the saved file with its percentage and stays valid.
                Global.Models = new List<ModelConfig>();   // as on the next start
                Global.LoadModelConfig();
                var roi = Global.Models.Single().ROIs.Single();
                Assert.Equal(70.0, roi.OKPercent);
                Assert.True(roi.Valid);

                // The list changes while the editor is open: Cancel restores the edited model where
                // it now is and leaves the other one alone.
                AddModels(ui, lb, 1);
                // The editor opens on model 0, then the list is reordered while it is open, so the
                // edited model moves to index 1 before Cancel.
                var other = Global.Models[1];
                m_app.Invoke(() => lb.SelectedIndex = 0);
                ed = Editor(ui);
                m_app.Invoke(() => { lb.SelectedIndex = 1; Call(ui, "btUp_Click"); Click(ed, "btCancel"); });
                Assert.Same(other, Global.Models[0]);
                Assert.Equal(70.0, Global.Models[1].ROIs.Single().OKPercent);
            });
        }

        [Fact]
        public void CameraDialog_LightPanelReachesTheLineAndSavedCamerasReconnect()
        {
            InSettings(win =>
            {
                // One frame per camera; only the Camera1 folder is used as the image source.
                var frames = Sample(1, 1) + "/Camera1";
                try
                {
                    // The client connects first so the light commands can be seen on it; RY0
                    // confirms MANUAL.
                    using (var line = new Line(m_app.Port))
                    {
                        line.Send("RY");
                        Assert.True(line.WaitFor("RY0"));
                        var p = User.Permit();
                        // Connecting cameras by hand sets Global.ManualConnect and opens both the
                        // camera dialog and the light panel.
                        m_app.Invoke(() => Call(win, "btCameraConnect_Click"));
                        p.Wait();
                        Assert.True(Global.ManualConnect);
                        var cam = m_app.Invoke(() => Open("CamConnectForm"));
                        var light = m_app.Invoke(() => App.Shown<FormLightControl>().Single());
                        // The two light buttons send L1 and then L0 to the connected client.
                        m_app.Invoke(() => Call(light, "roundButton1_Click"));
                        Assert.True(line.WaitFor("L1"));
                        m_app.Invoke(() => Call(light, "roundButton2_Click"));
                        Assert.True(line.WaitFor("L0"));

                        m_app.Invoke(() => Click(cam, "Add"));
                        // The added camera's ImageFolder is pointed at the sample frames.
                        Edit(m_app.Invoke(() => Tree(cam).OfType<PropertyGrid>().Single()), "ImageFolder", frames);
                        var c = User.Confirm();
                        // OK is clicked through Later, so the UI thread can block in the prompts
                        // it raises while this thread answers them.
                        var ok = Later(() => Click(cam, "OK"));
                        c.Wait();
                        // The next answer waits for the save, so that it cannot press the closing question again.
                        App.Wait(() => File.Exists(Global.GetCameraSettingPath()));
                        User.Confirm().Wait();
                        // After OK, the saved file names the frame folder, the light panel is
                        // disposed, ManualConnect is cleared, and capture restarts with exactly
                        // one connected camera.
                        Assert.Contains(frames, File.ReadAllText(Global.GetCameraSettingPath()));
                        ok.Wait();
                        Assert.True(light.IsDisposed);
                        Assert.False(Global.ManualConnect);
                        App.Wait(() => Global.CaptureThread.Cameras?.Length == 1 && Global.CaptureThread.Cameras[0].IsConnected && Global.CaptureThread.Started);
                    }
                }
                finally
                {
                    // Cameras are disconnected and camera 1 marked off on the UI thread, and the
                    // camera file removed, so later tests start without cameras.
                    m_app.Invoke(() => { m_app.Main.DisconnectAllCams(); m_app.Main.SetCamState(1, false); });
                    File.Delete(Global.GetCameraSettingPath());
                }
            });
        }

        [Fact]
        public void FactoryReset_WritesTheDefaultsOfTheSelectedPageOnly()
        {
            InSettings(win =>
            {
                try
                {
                    // On the Models page a reset leaves FontHeight at the 40 set just before, so
                    // it does not touch general settings.
                    Page<object>(win, "btModels", "m_modelEditUI");
                    Registry.SetValue("FontHeight", 40);
                    var p = User.Permit();
                    var info = User.Confirm();
                    m_app.Invoke(() => Call(win, "btFactoryReset_Click"));
                    info.Wait();
                    Assert.Equal(40, Registry.GetIntValue("FontHeight", 0));

                    // On the General page the reset writes FontHeight and the result folder back
                    // to their defaults but leaves the controller port alone.
                    Page<object>(win, "btGenerals", "m_generalSettingUI");
                    p = User.Permit();
                    info = User.Confirm();
                    m_app.Invoke(() => Call(win, "btFactoryReset_Click"));
                    info.Wait();
                    Assert.Equal(32, Registry.GetIntValue("FontHeight", 0));
                    Assert.Equal("D:/Results", Global.Settings.ResultDirectory);
                    Assert.Equal(m_app.Port, Global.ControllerServer.Port);

                    // Only the hardware page's reset puts the controller port back to its default.
                    Page<object>(win, "btHardware", "m_ctlServerUI");
                    p = User.Permit();
                    info = User.Confirm();
                    m_app.Invoke(() => Call(win, "btFactoryReset_Click"));
                    info.Wait();
                    Assert.Equal(5001, Global.ControllerServer.Port);
                }
                finally
                {
                    // The registry values the resets overwrite are set back to the fixture's
                    // values.
                    Registry.SetValue("ResultDir", m_app.ResultDir);
                    Registry.SetValue("SampleDir", m_app.SampleDir);
                    Registry.SetValue("Setting", "ServerIP", "127.0.0.1");
                    Registry.SetValue("Setting", "ServerPort", m_app.Port);
                    Registry.SetValue("Setting", "LinkType", "Ethernet");
                }
            });
        }

        [Fact]
        public void Localisation_HiddenPasswordOpensTheTextEditorAndEditsShowInTheGrid()
        {
            // The help JSON for GeneralSettings is kept so the finally block can write it back.
            var file = Global.GetHelpPath() + "/" + typeof(Global.GeneralSettings).FullName + ".json";
            var text = File.ReadAllText(file);
            InManual(() =>
            {
                // Started before the click so the dialog can be driven and closed even while the
                // click's handler waits for it. It polls until TypeEditorDialog is shown, then
                // edits on the UI thread.
                var editor = Task.Run(() =>
                {
                    Form f = null;
                    App.Wait(() => (f = m_app.Invoke(() => Open("TypeEditorDialog"))) != null);
                    m_app.Invoke(() =>
                    {
                        var types = (ComboBox)f.Controls.Find("cbType", true)[0];
                        types.SelectedItem = typeof(Global.GeneralSettings).FullName;
                        var grid = (DataGridView)f.Controls.Find("gridProps", true)[0];
                        var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Property"].Value == "ResultDirectory");
                        // Typed as a user would; a read-only cell refuses the edit and the text below is not saved.
                        grid.CurrentCell = row.Cells["DisplayName"];
                        if (grid.BeginEdit(true))
                        {
                            grid.EditingControl.Text = "결과 폴더";
                            grid.EndEdit();
                        }
                        Click(f, "btOK");
                    });
                });
                // Answering the prompt with the localisation password from the registry opens the
                // text editor instead of the settings window, as the check below confirms.
                var p = User.Permit(Registry.GetStringValue("LocalizationPasswd", "CHANGE_ME"));
                m_app.Invoke(() => Call(m_app.Main, "btSetting_Click"));
                editor.Wait();
                Assert.False(m_app.Invoke(() => Window.Visible));
            });
            try
            {
                // The new display name must be saved to the JSON and show as the ResultDirectory
                // row's label in the general grid.
                Assert.Contains("결과 폴더", File.ReadAllText(file));
                InSettings(win => Assert.Equal("결과 폴더", m_app.Invoke(() =>
                    Item(m_app.Field<PropertyGrid>(m_app.Field<object>(win, "m_generalSettingUI"), "m_grid"), "ResultDirectory").Label)));
            }
            finally
            {
                // The JSON is written back and Localize run again so grid labels return to the
                // saved text.
                File.WriteAllText(file, text);
                m_app.Invoke(() => Global.Localize());
            }
        }

        [Fact]
        public void ModelsPage_WarnsOnDuplicatesAndRejectsBadSamples()
        {
            OnModels((ui, lb, grid) =>
            {
                AddModels(ui, lb, 2);
                var m = Global.Models[1];
                // Frame counts of 2 and 1 differ, so the import is refused with an error and no
                // data folder is made.
                var err = User.Confirm();
                Edit(grid, "SampleDirectory", Sample(2, 1));
                Assert.Contains("이미지 수가 일치하지 않습니다", err.Result);
                Assert.False(Directory.Exists(m.ModelDataDirectory));

                err = User.Confirm();
                // A rename to an existing name is refused, and the model keeps Model2.
                Edit(grid, "ModelName", "Model1");
                Assert.Contains("이미 존재하는 모델명", err.Result);
                Assert.Equal("Model2", m.ModelName);

                // With both models on CarNumber 1, save warns with a message naming (1), still
                // writes CarNumber 1 twice, and only then is the last prompt answered, so that
                // answer cannot land on the warning.
                Edit(grid, "CarNumber", 1);
                var p = User.Permit();
                err = User.Confirm();
                var save = Later(() => Call(ui, "btSave_Click"));
                Assert.Contains("(1)", err.Result);
                App.Wait(() => System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(Global.GetModelSettingPath()), "\"CarNumber\":\\s*1\\b").Count == 2);
                User.Confirm().Wait();
                save.Wait();
            });
        }

        [Fact]
        public void Prompts_DeniedOrCancelledOrOffLinkEditsChangeNothing()
        {
            InManual(() =>
            {
                // A wrong password keeps the settings window closed.
                var denied = User.Permit("wrong");
                m_app.Invoke(() => Call(m_app.Main, "btSetting_Click"));
                denied.Wait();
                Assert.False(m_app.Invoke(() => Window.Visible));
            });
            InSettings(win =>
            {
                var general = m_app.Field<PropertyGrid>(m_app.Field<object>(win, "m_generalSettingUI"), "m_grid");
                int fps = Global.Settings.CaptureFPS;
                // Declining the permission dialog leaves CaptureFPS unchanged.
                var p = User.Answer("DialogPermission", false);
                Edit(general, "CaptureFPS", fps + 2);
                p.Wait();
                Assert.Equal(fps, Global.Settings.CaptureFPS);
                // With permission, the new rate reaches the capture thread; the last edit sets the
                // old rate back.
                p = User.Permit();
                Edit(general, "CaptureFPS", fps + 2);
                Assert.Equal(fps + 2, Global.CaptureThread.CaptureFPS);
                p = User.Permit();
                Edit(general, "CaptureFPS", fps);

                // Serial settings are not taken (and not asked for) while the link is Ethernet.
                var hw = m_app.Field<PropertyGrid>(Page<object>(win, "btHardware", "m_ctlServerUI"), "m_grid");
                // The stored PortName is read before the edit and compared after it.
                var port = Registry.GetStringValue("Setting", "PortName", "none");
                Edit(hw, "PortName", "/dev/ttyS9");
                Assert.Equal(port, Registry.GetStringValue("Setting", "PortName", "none"));
            });
        }
    }
}
