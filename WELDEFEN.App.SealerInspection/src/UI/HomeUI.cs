/*
 * Drives the main inspection screen, which shows the camera and model images, the profile graph,
 * OK/NG counters persisted in the registry, a history list and a signal map of controller
 * commands. The image, progress, graph, model and signal-map setters wrap their work in an action,
 * post it with BeginInvoke when called off the UI thread and run it directly otherwise. Three
 * toggle buttons bring the graph, the log panel or the signal map to the front. The signal map is
 * built from Global.ControllerServer.Commands and highlighted through two static color maps that
 * every instance shares. Double-clicking one of its rows raises CommandInfoDoubleClickEvent.
 */
using WELDEFEN.App.SealerInspection.Hardware;
using WELDEFEN.UIControls;
using LotusAPI;
using LotusAPI.Controls.Graph;
using LotusAPI.DB;
using LotusAPI.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection.UI
{
    public partial class HomeUI : UserControl
    {
        public WELDEFEN.UIControls.Panel LogPanel { get => panelLog; }
        /// <summary>
        /// Holds the signal map table last built by SetupSignalMap; null until the map is first
        /// shown or updated.
        /// </summary>
        DataTable m_signalTable = null;
        WELDEFEN.UIControls.Label Progress { get => lblStatusResult; }

        /// <summary>
        /// Static highlight rules for the most recent DI and DO command names, shared by all
        /// instances and combined by UpdateSignalMapView into the list's color maps.
        /// </summary>
        static ColorMap DI_map = null;
        static ColorMap DO_map = null;
        public void SetProgressBackColor(Color color)
        {
            // BeginInvoke only queues this action, so the color may change after the method has
            // returned.
            Action act = () =>
            {
                Progress.ContentBackColor = color;
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }                
            else
            {
                act();

            }
        }
        public void SetProgressText(String text)
        {
            Action act = () =>
            {
                Progress.Text = text;
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }
            else
            {
                act();
            }
        }

        public void AutoScaleGraph()
        {
            Action act = () =>
            {
                GraphView.AutoScaleAxes();
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }
            else
            {
                act();              
            }
        }
        public GraphView GraphView { get => gProfile; }
        /// <summary>
        /// The value passed to the setter is ignored; assigning any value recomputes OK plus NG
        /// from the labels and writes that sum to the total label.
        /// </summary>
        public int TotalCount
        {
            get => OKCount + NGCount;
            set => lblTotalCount.Text = TotalCount.ToString();
        }
        public int OKCount
        {
            // The label text is the only storage, so it must hold an integer or int.Parse throws.
            get => int.Parse(lblOKCount.Text);
            set
            {
                lblOKCount.Text = value.ToString();
                Registry.SetValue("OKCount", value);
                // Refreshes the total label after the OK label changes. In the constructor OKCount
                // is assigned first, so this refresh already parses lblNGCount's initial text.
                TotalCount = TotalCount;
            }
        }
        public int NGCount
        {
            get => int.Parse(lblNGCount.Text);
            set
            {
                lblNGCount.Text = value.ToString();
                Registry.SetValue("NGCount", value);
                TotalCount = TotalCount;
            }
        }

        public void SetImage(Image img)
        {
            Action act = () =>
            {
                ControlUtils.ResetExceptionState(imageView1);
                imageView1.Image = img;
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }
            else
            {
                act();
            }
        }
        public void SetVizImage(Image img)
        {
            Action act = () =>
            {
                ControlUtils.ResetExceptionState(imageView2);
                imageView2.Image = img;
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }
            else
            {
                act();
            }
        }
        public void SetCurrentModel(ModelConfig model)
        {
            Action act = () =>
            {
                try
                {
                    if (model == null)
                    {
                        SetVizImage(null);
                        lblModelName.Text = "None";
                        lblRobotName.Text = "None";
                        lblCar.Text = "None";
                    }
                    else
                    {
                        lblModelName.Text = model.ModelName;
                        lblCar.Text = model.CarNumber.ToString();
                        lblRobotName.Text = model.RobotName;
                        if (model.ModelImage != null)
                        {
                            SetVizImage(model.ModelImage.ToBitmap());
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }
            else
            {
                act();              
            }
        }
        /// <summary>
        /// Not marshaled, so callers must already be on the UI thread; SetHistory has the same
        /// rule.
        /// </summary>
        public void SetRobotname(string name)
        {
            lblRobotName.Text = name;
        }
        public void SetHistory(DataTable dt)
        {
            try
            {
                lvHistory.DataSource = dt;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Opens the result of a record row (history, database page) in the result viewer.
        /// </summary>
        internal static void OpenResult(Dictionary<string, string> data)
        {
            try
            {
                // A row without a "Date" key throws here and reaches the same error dialog as an
                // empty result.
                var tb = DbUtils.GetRecordByDate(data["Date"]);
                if (tb.Rows == null || tb.Rows.Count == 0)
                {
                    // Turns an empty lookup into an exception so the catch block reports it to the
                    // user in a dialog.
                    throw new Exception("No record found!");
                }
                Global.ShowResult(tb);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);

            }
        }

        public delegate void CommandInfoDoubleClickEventHandler(CommandInfo cmd);
        public event CommandInfoDoubleClickEventHandler CommandInfoDoubleClickEvent;
		
        public HomeUI()
        {
            InitializeComponent();
            OKCount = Registry.GetIntValue("OKCount", 0);
            NGCount = Registry.GetIntValue("NGCount", 0);
            // Starts with the "waiting for signal" status text until the first progress update
            // replaces it.
            lblStatusResult.Text = "신호 대기중...";

            // Calls the graph button handler directly so the graph starts as the visible panel
            // with its button checked.
            btGraph_Click(null, null);
            lvHistory.ColumnNameMap = DbUtils.ColumnNameMap;
            // Colors every history row whose Result column equals "NG".
            lvHistory.ColorMaps = new List<ColorMap>()
            {
                new ColorMap()
                {
                    ColumnName="Result",
                    Value="NG",
                    ForeColor = Color.FromArgb(0, 33, 44),
                    BackColor = Color.FromArgb(229, 59, 39)
                }
            };
            // OpenResult receives the double-clicked row's values keyed by column name and looks
            // the record up by its Date value.
            lvHistory.ItemDoubleClickEvent += OpenResult;

            lvSignalMap.View.MouseDoubleClick += lvSignalMap_MouseDoubleClick;
        }

        private void centerLayout_Paint(object sender, PaintEventArgs e)
        {
  
        }

        private void btMiniLog_Click(object sender, EventArgs e)
        {
            panelLog.BringToFront();
            btGraph.Checked = false;
            btMiniLog.Checked = true;
            btSignalMap.Checked = false;
        }

        private void btGraph_Click(object sender, EventArgs e)
        {
            gProfile.BringToFront();
            btGraph.Checked = true;
            btMiniLog.Checked = false;
            btSignalMap.Checked = false;
        }

        void SetupSignalMap()
        {
            // The column captions are assigned once; later calls only rebuild the rows.
            if(lvSignalMap.ColumnNameMap == null)
            {
                lvSignalMap.ColumnNameMap = new Dictionary<string, string>
                {
                    ["Name"] = "이름",
                    ["Function"] = "기능",
                    ["Command"] = "명령",
                    ["Text"] = "설명",
                };
            }
            // Rebuilds when no table exists yet or when the command count no longer matches the
            // row count. For example, 10 rows and 12 commands cause a rebuild. The null check
            // comes first, so DataSource is not read before a table has been assigned.
            if ((m_signalTable == null) || (lvSignalMap.DataSource.Rows.Count != Global.ControllerServer.Commands.Count))
            {

                // The column order here is relied on by lvSignalMap_MouseDoubleClick, which reads
                // the values back by position 0 to 3.
                DataTable tb = new DataTable();
                tb.Columns.Add("Name", typeof(string));
                tb.Columns.Add("Function", typeof(string));
                tb.Columns.Add("Command", typeof(string));
                tb.Columns.Add("Text", typeof(string));

                foreach (var cmd in Global.ControllerServer.Commands)
                {
                    var row = tb.NewRow();
                    row["Name"] = cmd.Name;
                    row["Function"] = cmd.Function;
                    row["Command"] = cmd.Command;
                    row["Text"] = cmd.Text;
                    tb.Rows.Add(row);
                }
                m_signalTable = tb;
                lvSignalMap.DataSource = tb;
            }            
        }
        private void btSignalMap_Click(object sender, EventArgs e)
        {
            SetupSignalMap();

            lvSignalMap.BringToFront();
            btGraph.Checked = false;
            btMiniLog.Checked = false;
            btSignalMap.Checked = true;
        }

        /// <summary>
        /// Highlights the latest DI and DO commands in the signal map. The DO highlight is cleared
        /// after 500 ms, and a KEEP_ALIVE highlight is also cleared after 500 ms.
        /// </summary>
        public void UpdateSignalMapView(CommandInfo cmd)
        {
            if(cmd == null)
            {
                return;
            }
            Action act = () =>
            {
                // Makes sure the table exists before color maps are applied, even if the signal
                // map tab has never been opened.
                SetupSignalMap();

                if (cmd.Function == CommandInfo.FunctionType.DI)
                {
                    // Each new DI command replaces the previous DI highlight, so at most one DI
                    // row and one DO row are lit at a time.
                    DI_map = new ColorMap()
                    {
                        ColumnName = "Name",
                        Value = cmd.Name,
                        BackColor = Color.FromArgb(134, 150, 0),
                        ForeColor = Color.FromArgb(0, 33, 44),
                    };
                    
                }
                if(cmd.Function == CommandInfo.FunctionType.DO)
                {
                    DO_map = new ColorMap()
                    {
                        ColumnName = "Name",
                        Value = cmd.Name,
                        BackColor = Color.FromArgb(134, 150, 0),
                        ForeColor = Color.FromArgb(0, 33, 44),
                    };
                }

                var maps = new List<ColorMap>();
                if (DI_map != null)
                {
                    maps.Add(DI_map);
                }
                if (DO_map != null)
                {
                    maps.Add(DO_map);
                }

                lvSignalMap.ColorMaps = maps;
                lvSignalMap.UpdateColor();
                // A DO highlight lasts only 500 ms. For example, DI "START" followed by DO "ACK"
                // lights both rows, and half a second later only START stays lit while DO_map
                // becomes null.
                if (DO_map != null)
                {
                    ThreadUtils.DelayExecute(()=>
                    {
                        // The delayed callback posts its change through BeginInvoke so the list is
                        // touched on the UI thread.
                        BeginInvoke(new Action(()=>
                        {
                            // Rebuilds the list from the current static fields at run time, so a
                            // DI that arrived during the delay is kept.
                            lvSignalMap.ColorMaps = DI_map == null ? new List<ColorMap>() : new List<ColorMap>() { DI_map };
                            lvSignalMap.UpdateColor();
                            DO_map = null;

                        }));
                    }, 500);
                }

                // KEEP_ALIVE is highlighted only briefly. After 500 ms the view keeps just the DO
                // highlight, and DI_map is dropped only if it still points at KEEP_ALIVE, so a
                // newer DI command is kept.
                if(cmd.Name == "KEEP_ALIVE")
                {
                    ThreadUtils.DelayExecute(() =>
                    {
                        BeginInvoke(new Action(() =>
                        {
                            lvSignalMap.ColorMaps = DO_map == null ? new List<ColorMap>() : new List<ColorMap>() { DO_map };
                            lvSignalMap.UpdateColor();
                            // This check uses the field's value when the delay ends, not when it
                            // was scheduled.
                            if (DI_map?.Value == "KEEP_ALIVE") DI_map = null;

                        }));
                    }, 500);
                }
            };
            if (InvokeRequired)
            {
                BeginInvoke(act);
            }
            else
            {
                act();
            }
        }
        
        private void lvSignalMap_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {

            var tb = lvSignalMap.DataSource;
            // A double-click on empty space hits no item and is ignored.
            var hitTest = lvSignalMap.View.HitTest(e.X, e.Y);
            if (hitTest.Item == null)
            {
                return;
            }
            // Treats the item's position in the view as its row index in the DataSource, which
            // assumes both share the same order.
            var idx = lvSignalMap.View.Items.IndexOf(hitTest.Item);

                var row = tb.Rows[idx];


                // Rebuilds a new CommandInfo from the row text. Function text that is not a
                // FunctionType name makes Enum.Parse throw, and the error is logged instead of
                // raising the event.
                var cmd = new CommandInfo()
                {
                    Name = row[0].ToString(),
                    Function = (CommandInfo.FunctionType)Enum.Parse(typeof(CommandInfo.FunctionType), row[1].ToString()),
                    Command = row[2].ToString(),
                    Text = row[3].ToString()
                };

                CommandInfoDoubleClickEvent?.Invoke(cmd);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
    }
}
