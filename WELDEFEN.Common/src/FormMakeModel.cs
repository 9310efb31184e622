/*
 * Builds a window of buttons that capture point clouds and robot poses and then save them to a
 * folder chosen by the user. Each constructor fills the flow panel with one label per scan action
 * group, followed by one button per scan action. Clicking a button runs a scan or reads a robot
 * pose and stores the result in the shared _clouds and _poses dictionaries, keyed by lower-case
 * name. The SAVE button writes those dictionaries to disk, while CLEAR empties them and raises
 * OnDataClear so that every button returns to its idle look.
 */
using WELDEFEN.Common.WorkCell;
using Abeo.Controls;
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Data;
using LotusAPI.HW;
using LotusAPI.MV;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public partial class FormMakeModel : Form
    {
        #region --- CONSTRUCTORS ---

        /// <summary>
        /// Unpacks the work cell into its graph, scanner clients and robot clients, then forwards
        /// them to the dictionary-based constructor.
        /// </summary>
        public FormMakeModel(
            SceneViewer viewer, 
            WorkCell.WorkCell wc, 
            List<ScanActionGroup> scan_action_groups,
            List<RobotPoseDef> install_robot_poses = null,
            float nulltool_tolerance = 20) 
            : this(viewer, wc.Graph, wc.ScannerClients, wc.RobotClients, scan_action_groups, install_robot_poses, nulltool_tolerance)
        {

        }

        /// <summary>
        /// Builds one button per scan action and, when install_robot_poses is given, one button per
        /// install pose. Every button writes into the shared _clouds and _poses dictionaries.
        /// </summary>
        public FormMakeModel(
            SceneViewer viewer, 
            WorkCellGraph wc, 
            Dictionary<string, ScannerClient> scanners, 
            Dictionary<string, RobotClient> robots,
            List<ScanActionGroup> scan_action_groups,
            List<RobotPoseDef> install_robot_poses = null,
            float nulltool_tolerance = 20)
        {
            InitializeComponent();

            // Layout stays suspended while the buttons are added and resumes after the last one.
            flowpanel.SuspendLayout();
            // Empties the viewer's CLOUDS layer so the form starts with no clouds or pose markers
            // drawn.
            viewer["CLOUDS"].Clear();

            // Only groups whose Combine flag is set are kept here; bt_SAVE_Click merges their
            // clouds into one extra PLY file.
            _combinedGroups = scan_action_groups.ToList().FindAll(g => g.Combine);

            // SCAN CLOUDS --------------------------------------------
            foreach (ScanActionGroup group in scan_action_groups)
            {
                var lblGroupName = new FlatLabel();
                lblGroupName.Text = group.ToString();
                lblGroupName.ForeColor = NiceColor.PeterRiver;
                lblGroupName.BackColor = System.Drawing.Color.Transparent;
                lblGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblGroupName.Size = new System.Drawing.Size(flowpanel.Width, 24);
                // Keeps the label as wide as the panel so that it fills a whole row and the
                // group's buttons wrap onto the rows below it.
                flowpanel.SizeChanged += (s, e) => lblGroupName.Width = flowpanel.Width;
                flowpanel.Controls.Add(lblGroupName);

                foreach (ScanAction action in group.ScanActions)
                {
                    var btn = new FlatButton();
                    btn.Text = action.ToString();
                    btn.Tag = action;
                    btn.AutoSize = true;

                    // CLEAR raises this event, which re-enables the button and hides its border so
                    // it looks unscanned again.
                    OnDataClear += (s, e) =>
                    {
                        btn.Enabled = true;
                        btn.BorderSize = 0;
                    };

                    // The border turns Alizarin while the scan runs and Emerald at width 2 on
                    // success; after a failure it stays at width 0, so no border shows.
                    btn.Click += async (s, e) =>
                    {
                        // Disabling the button stops a second click from starting another scan on
                        // the same action; the finally block enables it again.
                        btn.Enabled = false;
                        try
                        {
                            btn.BorderSize = 0;
                            btn.BorderColor = NiceColor.Alizarin;

                            // The action is read back from the Tag of the clicked button, which
                            // was set from this loop's action.
                            var action = (ScanAction)((FlatButton)s).Tag;

                            // call scan
                            var pc = await ScanUtils.Scan(wc, scanners, robots, action, 3, 10000, nulltool_tolerance);
                            // Clears the pose label first, so it shows only the poses found by
                            // this scan.
                            lbl_RobotPose.Text = "";

                            // The pose is read only if the scan stored it as info named after the
                            // action. It is then kept under the lower-case name, so an action
                            // "Left" is saved as key "left".
                            if (pc.HasInfo($"RobotPose_{action.Name}"))
                            {
                                var pose = pc.GetJsonInfo<RobotPoseEx>($"RobotPose_{action.Name}");
                                _poses[action.Name.ToLower()] = pose;
                                lbl_RobotPose.Text += $"{action.Name}: {pose.SimpleString}";
                                viewer["CLOUDS"].AddCoordinates("Pose_" + action.Name, pose.Matrix, size: 200);
                            }

                            // A second pose, named by the action's RobotPoseDef, is taken from the
                            // same cloud info when present.
                            if (action.RobotPoseDef != null && pc.HasInfo($"RobotPose_{action.RobotPoseDef.Name}"))
                            {
                                var pose = pc.GetJsonInfo<RobotPoseEx>($"RobotPose_{action.RobotPoseDef.Name}");
                                _poses[action.RobotPoseDef.Name.ToLower()] = pose;
                                lbl_RobotPose.Text += $"\n{action.RobotPoseDef.Name}: {pose.SimpleString}";
                                viewer["CLOUDS"].AddCoordinates("Pose_" + action.RobotPoseDef.Name, pose.Matrix, size: 200);
                            }

                            // A later scan of the same action replaces the earlier cloud. The
                            // viewer gets only the result of Decimate(5), while the cloud returned
                            // by the scan is the one kept for saving.
                            _clouds[action.Name.ToLower()] = pc;
                            viewer["CLOUDS"][action.Name].UpdateObject(pc.Decimate(5), System.Drawing.Color.Gray);

                            viewer.Render();

                            btn.BorderSize = 2;
                            btn.BorderColor = NiceColor.Emerald;
                        }
                        catch (Exception ex)
                        {
                            // Any failure, including one from the scan, shows an error dialog
                            // instead of escaping the async handler.
                            DialogUtils.ShowErr(ex);
                        }
                        finally
                        {
                            ((FlatButton)s).Enabled = true;
                        }
                    };

                    flowpanel.Controls.Add(btn);
                }
            }

            // ROBOT POSES --------------------------------------------
            if (install_robot_poses != null)
            {
                // A single INSTALL POSES heading, sized and resized like the group labels above.
                var lblGroupName = new FlatLabel();
                lblGroupName.Text = "INSTALL POSES";
                lblGroupName.ForeColor = NiceColor.PeterRiver;
                lblGroupName.BackColor = System.Drawing.Color.Transparent;
                lblGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblGroupName.Size = new System.Drawing.Size(flowpanel.Width, 24);
                flowpanel.SizeChanged += (s, e) => lblGroupName.Width = flowpanel.Width;
                flowpanel.Controls.Add(lblGroupName);

                foreach (var pose in install_robot_poses)
                {
                    var btn = new FlatButton();
                    btn.Text = pose.Name;
                    btn.Tag = pose;
                    btn.AutoSize = true;

                    OnDataClear += (s, e) =>
                    {
                        btn.Enabled = true;
                        btn.BorderSize = 0;
                    };

                    // Unlike scan buttons, these read the robot's current pose directly, with no
                    // scan.
                    btn.Click += async (s, e) =>
                    {
                        btn.Enabled = false;
                        try
                        {
                            btn.BorderSize = 0;
                            btn.BorderColor = NiceColor.Alizarin;

                            // The definition names the robot to query. A missing key or a null
                            // client throws, and the catch block turns that into an error dialog.
                            var def = (RobotPoseDef)((FlatButton)s).Tag;
                            var robot_name = def.RobotName;
                            if (!robots.ContainsKey(robot_name))
                                throw new Exception("Robot client not exist! (name=" + robot_name + ")");

                            var robot = robots[robot_name];
                            if (robot == null)
                                throw new Exception("Robot (" + robot_name + ") is null");

                            lbl_RobotPose.Text = "";
                            var pose = await robot.GetCurrentPose(3000);
                            viewer["CLOUDS"].AddCoordinates("InsPose_" + def.Name, pose.Matrix, size: 200);
                            viewer.Render();

                            // Stored under the lower-case definition name, so it replaces any pose
                            // of the same name captured from scan info.
                            _poses[def.Name.ToLower()] = pose;
                            lbl_RobotPose.Text += def.Name + ": " + pose.SimpleString;

                            btn.BorderSize = 2;
                            btn.BorderColor = NiceColor.Emerald;
                        }
                        catch (Exception ex)
                        {
                            DialogUtils.ShowErr(ex);
                        }
                        finally
                        {
                            ((FlatButton)s).Enabled = true;
                        }
                    };

                    flowpanel.Controls.Add(btn);
                }
            }

            flowpanel.ResumeLayout();

            // When the form closes, the dynamically added buttons are removed and the panel is
            // disposed.
            this.FormClosed += (s, e) =>
            {
                flowpanel.Controls.Clear();
                flowpanel.Dispose();
                base.Dispose();
            };
        }

        /// <summary>
        /// The array of groups rules out the list-based overload, so this call resolves to the
        /// constructor below with a tolerance of 20.
        /// </summary>
        public FormMakeModel(SceneViewer viewer, WorkCellGraph wc, AbeoScanManager scanner_manager, RobotManager robot_manager, ScanActionGroup[] scan_action_groups)
            : this(viewer, wc, scanner_manager.GetDict(), robot_manager.GetDict(), scan_action_groups, 20)
        {

        }

        /// <summary>
        /// Builds only scan action buttons. Its handlers store poses and clouds like the list-based
        /// constructor does, but they draw no pose coordinates in the viewer.
        /// </summary>
        public FormMakeModel(SceneViewer viewer, WorkCellGraph wc, Dictionary<string, AbeoScan> scanners, Dictionary<string, IRobotController> robots, ScanActionGroup[] scan_action_groups, float nulltool_tolerance = 20)
        {
            InitializeComponent();

            flowpanel.SuspendLayout();
            viewer["CLOUDS"].Clear();

            _combinedGroups = scan_action_groups.ToList().FindAll(g => g.Combine);

            // SCAN CLOUDS --------------------------------------------
            foreach (ScanActionGroup group in scan_action_groups)
            {
                var lblGroupName = new FlatLabel();
                lblGroupName.Text = group.ToString();
                lblGroupName.ForeColor = NiceColor.PeterRiver;
                lblGroupName.BackColor = System.Drawing.Color.Transparent;
                lblGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblGroupName.Size = new System.Drawing.Size(flowpanel.Width, 24);
                flowpanel.SizeChanged += (s, e) => lblGroupName.Width = flowpanel.Width;
                flowpanel.Controls.Add(lblGroupName);

                foreach (ScanAction action in group.ScanActions)
                {
                    var btn = new FlatButton();
                    btn.Text = action.ToString();
                    btn.Tag = action;
                    btn.AutoSize = true;

                    OnDataClear += (s, e) =>
                    {
                        btn.Enabled = true;
                        btn.BorderSize = 0;
                    };

                    btn.Click += async (s, e) =>
                    {
                        btn.Enabled = false;
                        try
                        {
                            btn.BorderSize = 0;
                            btn.BorderColor = NiceColor.Alizarin;

                            var action = (ScanAction)((FlatButton)s).Tag;

                            // call scan
                            var pc = await ScanUtils.Scan(wc, scanners, robots, action, 3, 10000, nulltool_tolerance);
                            lbl_RobotPose.Text = "";

                            if (pc.HasInfo($"RobotPose_{action.Name}"))
                            {
                                var pose = pc.GetJsonInfo<RobotPoseEx>($"RobotPose_{action.Name}");
                                _poses[action.Name.ToLower()] = pose;
                                lbl_RobotPose.Text += $"{action.Name}: {pose.SimpleString}";
                            }

                            if (action.RobotPoseDef != null && pc.HasInfo($"RobotPose_{action.RobotPoseDef.Name}"))
                            {
                                var pose = pc.GetJsonInfo<RobotPoseEx>($"RobotPose_{action.RobotPoseDef.Name}");
                                _poses[action.RobotPoseDef.Name.ToLower()] = pose;
                                lbl_RobotPose.Text += $"\n{action.RobotPoseDef.Name}: {pose.SimpleString}";
                            }

                            _clouds[action.Name.ToLower()] = pc;
                            viewer["CLOUDS"][action.Name].UpdateObject(pc.Decimate(5), System.Drawing.Color.Gray);

                            viewer.Render();

                            btn.BorderSize = 2;
                            btn.BorderColor = NiceColor.Emerald;
                        }
                        catch (Exception ex)
                        {
                            DialogUtils.ShowErr(ex);
                        }
                        finally
                        {
                            ((FlatButton)s).Enabled = true;
                        }
                    };

                    flowpanel.Controls.Add(btn);
                }
            }

            flowpanel.ResumeLayout();
        }

        #endregion

        #region --- VARIABLES ---

        /// <summary>
        /// Scanned clouds keyed by lower-case action name. Written to disk on save and emptied by
        /// CLEAR.
        /// </summary>
        Dictionary<string, Pointcloud> _clouds = new Dictionary<string, Pointcloud>();
        /// <summary>
        /// Captured robot poses keyed by lower-case name. On save they are merged into
        /// robot_poses.json.
        /// </summary>
        Dictionary<string, RobotPoseEx> _poses = new Dictionary<string, RobotPoseEx>();
        /// <summary>
        /// Groups with Combine set, fixed at construction.
        /// </summary>
        List<ScanActionGroup> _combinedGroups = new List<ScanActionGroup>();

        #endregion

        #region --- EVENTS ---

        /// <summary>
        /// Raised by btClear_Click; each button subscribes once when it is created.
        /// </summary>
        event EventHandler OnDataClear;

        #endregion

        #region --- CONTROLS ---

        /// <summary>
        /// Writes each cloud to scan/&lt;key&gt;_wc_raw.asd, each combined group to
        /// scan/&lt;group&gt;_wc_raw.ply, and the poses to robot_poses.json, all under the chosen
        /// folder.
        /// </summary>
        private void bt_SAVE_Click(object sender, EventArgs e)
        {
            try
            {
                var path = DialogUtils.ShowFolderBrowserDialog("Save model");

                // An empty path ends the save before anything is written.
                if (path == "") return;

                // create directory "/scan"
                System.IO.Directory.CreateDirectory(path + "/scan");

                // write clouds
                foreach (var kvp in _clouds)
                {
                    // For example, key "left" with folder D:/m gives D:/m/scan/left_wc_raw.asd.
                    var filePath = path + "/scan/" + kvp.Key + "_wc_raw.asd";
                    kvp.Value?.WriteASD(filePath);
                }

                // write combined clouds
                foreach (var group in _combinedGroups)
                {
                    var clouds = new List<Pointcloud>();
                    foreach (var action in group.ScanActions)
                    {
                        // Actions in the group that have not been scanned are skipped, so the
                        // combined file holds only the clouds captured so far.
                        if (_clouds.TryGetValue(action.Name.ToLower(), out var pc))
                        {
                            clouds.Add(pc);
                        }
                    }

                    var filePath = path + "/scan/" + group.Name.ToLower() + "_wc_raw.ply";
                    // The null-conditional means that no PLY file is written when Combine returns
                    // null.
                    Pointcloud.Combine(clouds.ToArray())?.WritePLY(filePath);
                }

                // write robot poses
                var poses = _poses;
                var pose_json_path = path + "/robot_poses.json";
                // An existing pose file is merged rather than replaced. Entries from this session
                // overwrite keys with the same name and all other entries are kept. For example, a
                // file with {a, b} and a session with {b, c} is written back as {a, b from this
                // session, c}.
                if (System.IO.File.Exists(pose_json_path))
                {
                    poses = JsonUtils.ReadFromFile_<Dictionary<string, RobotPoseEx>>(pose_json_path);
                    // If the existing file reads as null, merging starts from an empty dictionary.
                    if (poses == null) poses = new Dictionary<string, RobotPoseEx>();
                    foreach (var kvp in _poses)
                    {
                        poses[kvp.Key] = kvp.Value;
                    }

                    JsonUtils.WriteToFile(pose_json_path, poses);
                }
                else
                {
                    JsonUtils.WriteToFile(pose_json_path, _poses);
                }

                DialogUtils.ShowInfoMsg("Data saved!");
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex);
            }
        }

        /// <summary>
        /// Needs the user's confirmation. It then drops every stored cloud and pose, resets all
        /// buttons through OnDataClear, and finally calls GC.Collect once the cloud references are
        /// gone.
        /// </summary>
        private void btClear_Click(object sender, EventArgs e)
        {
            if (!DialogUtils.AskForConfirmation("Do you want to clear data?"))
                return;

            _poses.Clear();
            _clouds.Clear();

            OnDataClear?.Invoke(this, e);

            GC.Collect();
        }

        #endregion
    }
}
