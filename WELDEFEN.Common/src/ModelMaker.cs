/*
 * Collects scan point clouds and robot poses for a work cell one action at a time, then writes
 * them to disk. Execute either runs a named scan action through ScanUtils.Scan or captures a
 * robot's current pose for a named install pose, and stores the result in two dictionaries keyed
 * by lower-cased name. GetState reports which actions and poses are filled so a UI can show
 * progress. Save writes the clouds, the combined group clouds and a merged pose file to a chosen
 * folder. Clear empties both dictionaries after confirmation.
 */
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.MV;
using LotusAPI.Robotics;
using WELDEFEN.Common.WorkCell;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace WELDEFEN.Common
{
    public class ModelMaker
    {
        /// <summary>
        /// The key is the lower-cased scan action name; the value is the cloud already moved into
        /// its target frame by ScanUtils.Scan.
        /// </summary>
        private Dictionary<string, Pointcloud> _clouds = new Dictionary<string, Pointcloud>();
        /// <summary>
        /// Keys are lower-cased action or install-pose names, so every lookup elsewhere must
        /// lower-case the name too.
        /// </summary>
        private Dictionary<string, RobotPoseEx> _poses = new Dictionary<string, RobotPoseEx>();
        private List<ScanActionGroup> _scanActionGroups = new List<ScanActionGroup>();
        private List<RobotPoseDef> _installRobotPoses = new List<RobotPoseDef>();
        /// <summary>
        /// Passed to ScanUtils.Scan as the allowed deviation when it checks that an eye-on-hand
        /// robot reports a null-tool pose.
        /// </summary>
        private float _nulltoolTolerance = 20f;

        public ModelMaker(List<ScanActionGroup> scan_action_groups, List<RobotPoseDef> install_robot_poses = null, float nulltool_tolerance = 20)
        {
            _scanActionGroups = scan_action_groups;
            // A null install list becomes an empty list, so GetState and Execute can search it
            // without null checks.
            _installRobotPoses = install_robot_poses ?? new List<RobotPoseDef>();
            _nulltoolTolerance = nulltool_tolerance;
        }

        public void Clear()
        {
            if (!DialogUtils.AskForConfirmation("Do you want to clear data?"))
                return;
            _poses.Clear();
            _clouds.Clear();
            // Forces a collection so the memory held by the dropped clouds can be reclaimed right
            // away.
            GC.Collect();
        }

        public void Save()
        {
            try
            {
                var path = DialogUtils.ShowFolderBrowserDialog("Save model");
                // An empty string is treated as a cancelled dialog, and nothing is written.
                if (path == "")
                    return;
                Directory.CreateDirectory(path + "/scan");

                foreach (var kv in _clouds)
                {
                    var save_path = path + $"/scan/{kv.Key}_wc_raw.asd";
                    kv.Value?.WriteASD(save_path);
                }

                // For each group flagged Combine, only actions that already have a cloud are
                // merged. Missing scans are skipped rather than failing the save.
                foreach (var group in _scanActionGroups.FindAll(x => x.Combine))
                {
                    List<Pointcloud> pcs = new List<Pointcloud>();
                    foreach (var act in group.ScanActions)
                    {
                        if (_clouds.TryGetValue(act.Name.ToLower(), out var pc))
                        {
                            pcs.Add(pc);
                        }
                    }
                    var save_path = path + $"/scan/{group.Name.ToLower()}_wc_raw.ply";
                    Pointcloud.Combine(pcs.ToArray())?.WritePLY(save_path);
                }

                var saveposes = _poses;
                var savepath = path + "/robot_poses.json";
                // Poses already in the file are kept, and current poses overwrite matching keys.
                // For example, a file holding a and b, saved with current b and c, ends up with a,
                // the new b, and c. If the file reads back as null, only the current poses are
                // written.
                if (File.Exists(savepath))
                {
                    saveposes = JsonUtils.ReadFromFile_<Dictionary<string, RobotPoseEx>>(savepath);
                    if (saveposes == null) saveposes = new Dictionary<string, RobotPoseEx>();
                    foreach (var kv in _poses)
                    {
                        saveposes[kv.Key] = kv.Value;
                    }
                    JsonUtils.WriteToFile(savepath, saveposes);
                }
                else
                {
                    JsonUtils.WriteToFile(savepath, _poses);
                }

                DialogUtils.ShowInfoMsg("Data saved!");
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }

        public Json GetState()
        {
            var ret = new Json();
            var posejson = ret["poses"];
            var groups = ret["groups"];
            // Each groups[i] entry is created by indexing it. Each action reports whether its
            // cloud exists, using the lower-cased name to match the _clouds keys.
            foreach (var (group, groupi) in _scanActionGroups.Select((x, xi) => (x, xi)))
            {
                var title = groups[groupi];
                title["title"] = group.Name;
                var actions = title["actions"];
                foreach (var (act, i) in group.ScanActions.Select((x, xi) => (x, xi)))
                {
                    actions[i] = new Json()
                    {
                        ["name"] = act.Name,
                        ["ok"] = _clouds.ContainsKey(act.Name.ToLower()),
                        ["combine"] = group.Combine
                    };
                }
            }

            if ((_installRobotPoses?.Count ?? 0) > 0)
            {
                // Install poses are appended as one extra group after the scan groups, at the
                // index equal to the group count.
                var title = groups[_scanActionGroups.Count];
                title["title"] = "Install poses";
                var actions = title["actions"];
                foreach (var (posedef, i) in _installRobotPoses.Select((x, i) => (x, i)))
                {
                    actions[i] = new Json()
                    {
                        ["name"] = posedef.Name,
                        ["ok"] = _poses.ContainsKey(posedef.Name.ToLower())
                    };
                }
            }

            // Poses are listed sorted by their lower-cased key, each with the pose rendered as
            // text.
            foreach (var ((name, pose), i) in _poses.Select(kv => (kv.Key, kv.Value)).OrderBy(x => x.Key).Select((x, i) => (x, i)))
            {
                posejson[i] = new Json()
                {
                    ["name"] = name,
                    ["value"] = pose.Pose.ToString()
                };
            }

            return ret;
        }

        public async Task Execute(SceneViewer viewer, WorkCell.WorkCell wc, string action_name)
        {
            action_name = action_name.ToLower();
            // ToDictionary throws if two actions share a name when case is ignored.
            var actions = _scanActionGroups.SelectMany(g => g.ScanActions).
                                            ToDictionary(x => x.Name.ToLower(), x => x);
            if (actions.TryGetValue(action_name, out var act))
            {
                // Scan stores robot poses in the cloud's info under "RobotPose_" plus the action
                // name or pose-def name; the code below reads those keys back.
                Pointcloud pc = await ScanUtils.Scan(wc, act, nulltool_tolerance: _nulltoolTolerance);
                if (pc.HasInfo("RobotPose_" + act.Name))
                {
                    var pose = pc.GetJsonInfo<RobotPoseEx>("RobotPose_" + act.Name);
                    _poses[act.Name.ToLower()] = pose;
                    viewer["CLOUDS"].AddCoordinates("Pose_" + act.Name, pose.Matrix, 200f);
                }

                if (act.RobotPoseDef != null)
                {
                    if (pc.HasInfo("RobotPose_" + act.RobotPoseDef.Name))
                    {
                        var pose = pc.GetJsonInfo<RobotPoseEx>("RobotPose_" + act.RobotPoseDef.Name);
                        _poses[act.RobotPoseDef.Name.ToLower()] = pose;
                        viewer["CLOUDS"].AddCoordinates("Pose_" + act.RobotPoseDef.Name, pose.Matrix, 200f);
                    }
                }

                _clouds[act.Name.ToLower()] = pc;
                // The viewer gets a copy decimated by 5 for display, while the full cloud is kept
                // for saving.
                viewer["CLOUDS"][act.Name].UpdateObject(pc.Decimate(5), Color.Gray);
                viewer.Render();
            }
            else
            {
                // This branch runs only when no scan action has this name. If no install pose
                // matches either, the call does nothing.
                var posedef = _installRobotPoses.Find(x => x.Name.ToLower() == action_name.ToLower());
                if(posedef != null)
                {
                    var robot_name = posedef.RobotName;
                    if (!wc.RobotClients.ContainsKey(robot_name))
                        throw new Exception($"Robot client not exist! (name={robot_name})");
                    var robot = wc.RobotClients[robot_name];
                    if (robot == null)
                        throw new Exception("Robot (" + robot_name + ") is null");

                    var pose = await robot.GetCurrentPose(3000);
                    viewer["CLOUDS"].AddCoordinates("InsPose_"+posedef.Name, pose.Matrix, 200f);
                    viewer.Render();
                    _poses[posedef.Name.ToLower()] = pose;
                }
                
            }
        }
    }


}
