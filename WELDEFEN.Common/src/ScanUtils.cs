/*
 * Runs one scan action and returns its point cloud. It checks the scanner and robot clients the
 * action names, reads robot poses and the cloud concurrently, and validates the results. It then
 * moves the cloud into the action's target frame and tags it with the poses as JSON info under
 * "RobotPose_" plus a name. The first two overloads only unpack a manager pair or a WorkCell into
 * dictionaries and forward the call. The other two repeat the same flow, one for clients with
 * blocking Scan and GetCurrentPose calls and one for clients with awaitable ones. Their tasks
 * write captured locals that are read only after Task.WhenAll returns.
 */
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.MV;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Graph;
using WELDEFEN.Common.WorkCell;
using System;
using System.Threading.Tasks;

namespace WELDEFEN.Common
{
    public static class ScanUtils
    {
        public static async Task<Pointcloud> Scan(WorkCellGraph wc, AbeoScanManager scanner_manager, RobotManager robot_manager, ScanAction act, int try_cnt = 3, int min_point_count = 10000, double nulltool_tolerance = 20)
        {
           // Forwards to the overload taking AbeoScan and IRobotController dictionaries, using the
           // dictionaries the managers return.
           return await Scan(wc, scanner_manager.GetDict(), robot_manager.GetDict(), act, try_cnt, min_point_count, nulltool_tolerance);
        }

        public static async Task<Pointcloud> Scan(WorkCell.WorkCell wc, ScanAction act, int try_cnt = 3, int min_point_count = 10000, double nulltool_tolerance = 20)
        {
            // Forwards the WorkCell's graph and client dictionaries to whichever overload matches
            // their types.
            return await Scan(wc.Graph, wc.ScannerClients, wc.RobotClients, act, try_cnt, min_point_count, nulltool_tolerance);
        }

        /// <summary>
        /// Throws on the first missing piece: no ScanDef, a missing or null robot for an
        /// eye-on-hand scanner, a disconnected robot, or a missing, null or disconnected scanner.
        /// try_cnt bounds the scan attempts, while pose reads always get three attempts.
        /// </summary>
        public static async Task<Pointcloud> Scan(WorkCellGraph wc, System.Collections.Generic.Dictionary<string, AbeoScan> scanners, System.Collections.Generic.Dictionary<string, IRobotController> robots, ScanAction act, int try_cnt = 3, int min_point_count = 10000, double nulltool_tolerance = 20)
        {
            if (act.ScanDef == null)
                throw new Exception("ScanDef is null!");

            var scanner_name = act.ScanDef.ScannerName;
            var robot_name = act.ScanDef.RobotName;
            var target_frame = act.ScanDef.TargetFrame;

            Logger.Debug($"Scanning {act} with {scanner_name}+{robot_name} converted to {target_frame}...");
            // An eye-on-hand scanner moves with the robot, so its frame depends on the robot's
            // pose and that robot must exist and be connected. Otherwise no robot is needed and
            // pose stays null.
            var requires_pose = wc.GetNode(scanner_name.ToString()).IsEyeOnHand;
            IRobotController robot = null;
            if (requires_pose)
            {
                if (!robots.ContainsKey(robot_name))
                    throw new Exception($"Robot client not exist! (name={robot_name})");
                robot = robots[robot_name];
                if (robot == null)
                    throw new Exception("Robot (" + robot_name + ") is null");

                if (!robot.IsConnected)
                    throw new Exception("Robot (" + robot_name + ") not connected!");
            }

            if (!scanners.ContainsKey(scanner_name))
                throw new Exception($"Scanner client not exist! (name={scanner_name})");
            var scanner = scanners[scanner_name];
            if (scanner == null)
                throw new Exception("Scanner (" + scanner_name + ") is null");

            if (!scanner.IsConnected)
                throw new Exception("Scanner (" + scanner_name + ") not connected!");


            RobotPoseEx pose = null;
            RobotPoseEx pose1 = null;
            Pointcloud pc = null;
            // Unused tasks start as completed, so Task.WhenAll below can always wait on all three.
            Task task_pose = Task.CompletedTask;
            Task task_pose1 = Task.CompletedTask;
            Task task_scan = Task.CompletedTask;

            if (requires_pose)
            {
                task_pose = Task.Run(() =>
                {
                    // Each attempt clears pose first and again on failure. After three failed
                    // attempts pose is null, and the check after WhenAll throws.
                    for (int i = 0; i < 3; i++)
                    {
                        pose = null;
                        try
                        {
                            pose = robot.GetCurrentPose();
                            Logger.Log(robot_name + ".Pose=" + pose.SimpleString);

                            // A pose whose tool is not the null tool within nulltool_tolerance
                            // throws into the catch below. It therefore counts as a failed attempt
                            // and is retried.
                            if (!wc.RobotPoseIsNullToolPose(wc.GetNode(robot_name.ToString()), pose, nulltool_tolerance))
                            {
                                throw new Exception(robot_name + ".Tool is not tool null!!!");
                            }
                        }
                        catch (Exception ex)
                        {
                            pose = null;
                            Logger.Warn($"Failed to read {robot_name} pose (reason: {ex.Message}) => Retrying({i})...");
                            Logger.Error("Failed to read " + robot_name + " pose!");
                            continue;
                        }
                        return;
                    }
                });
            }

            // The robot named by RobotPoseDef is read only to record its pose with the scan. Its
            // pose is not checked against the null tool and does not enter the cloud's transform.
            if (act.RobotPoseDef != null)
            {
                var robot1_name = act.RobotPoseDef.RobotName;
                if (!robots.ContainsKey(robot1_name))
                    throw new Exception($"Robot client not exist! (name={robot1_name})");
                var robot1 = robots[act.RobotPoseDef.RobotName];
                if (!robot1.IsConnected)
                    throw new Exception("Robot (" + robot1_name + ") not connected!");
                task_pose1 = Task.Run(() =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        pose1 = null;
                        try
                        {
                            pose1 = robot1.GetCurrentPose();
                            Logger.Log(robot1_name + ".Pose=" + pose1.SimpleString);
                        }
                        catch (Exception ex)
                        {
                            Logger.Warn($"Failed to read {robot1_name} pose (reason: {ex.Message}) => Retrying({i})...");
                            Logger.Error("Failed to read " + robot1_name + " pose!");
                            continue;
                        }
                        return;
                    }
                });
            }

            // Scanning runs concurrently with the pose reads; all three tasks are started before
            // any is awaited.
            task_scan = Task.Run(() =>
            {
                for (int i = 0; i < try_cnt; i++)
                {
                    try
                    {
                        pc = scanner.Scan();
                        // An empty cloud is retried as an exception would be. A non-empty cloud
                        // ends the loop even if it holds fewer than min_point_count points.
                        if (!pc.IsEmpty)
                            break;
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"Failed ({i}) to scan {act} (reason: {ex.Message}) => Retrying ({i})...");
                    }

                    // Reached after every attempt that did not break, that is, after an empty
                    // cloud or an exception.
                    Logger.Error("Failed to scan!");
                }
            });

            await Task.WhenAll(task_scan, task_pose, task_pose1).ConfigureAwait(false);

            if (requires_pose && pose == null)
            {
                throw new Exception("Failed to read " + robot_name + " pose!");
            }

            if (act.RobotPoseDef != null && pose1 == null)
            {
                throw new Exception("Failed to read " + act.RobotPoseDef.RobotName + " pose!");
            }

            // For example, with try_cnt 3 and three empty results, pc is empty with Count 0, so
            // this throws. A first scan of 5000 points stops the loop and also throws here under
            // the default of 10000.
            if (pc == null || pc.Count < min_point_count)
            {
                throw new Exception($"Failed to scan {act}");
            }

            // The "scanner->target" chain is resolved with the robot's node bound to its measured
            // pose matrix, so for eye-on-hand scanners the current arm position enters the
            // transform. For other scanners pose is null and the entry holds null. ApplyTransform
            // then bakes this matrix into the points.
            pc.Matrix = wc.GetMatrix($"{scanner_name}->{target_frame}", new System.Collections.Generic.Dictionary<string, LotusAPI.Math.Matrix44d>()
            {
                {robot_name,pose?.Matrix}
            });
            pc.ApplyTransform();

            if (pose != null)
            {
                // ModelMaker reads this info back with GetJsonInfo and stores the pose under the
                // action name.
                pc.SetInfo("RobotPose_" + act.Name, LotusAPI.JsonUtils.ToJson(pose).ToString(0));
            }

            if(pose1 != null)
            {
                // Keyed by the pose definition's name rather than the action's, so the second
                // robot's pose can be looked up separately.
                pc.SetInfo("RobotPose_" + act.RobotPoseDef.Name, LotusAPI.JsonUtils.ToJson(pose1).ToString(0));
            }

            await Task.CompletedTask;
            return pc;
        }
        
        /// <summary>
        /// Follows the same flow as the blocking overload, but scans and pose reads are awaited
        /// inside async lambdas and there are no IsConnected checks.
        /// </summary>
        public static async Task<Pointcloud> Scan(WorkCellGraph wc, System.Collections.Generic.Dictionary<string, ScannerClient> scanners, System.Collections.Generic.Dictionary<string, RobotClient> robots, ScanAction act, int try_cnt = 3, int min_point_count = 10000, double nulltool_tolerance = 20)
        {
            if (act.ScanDef == null)
                throw new Exception("ScanDef is null!");

            var scanner_name = act.ScanDef.ScannerName;
            var robot_name = act.ScanDef.RobotName;
            var target_frame = act.ScanDef.TargetFrame;

            Logger.Debug($"Scanning {act} with {scanner_name}+{robot_name} converted to {target_frame}...");
            var requires_pose = wc.GetNode(scanner_name.ToString()).IsEyeOnHand;
            RobotClient robot = null;
            if (requires_pose)
            {
                if (!robots.ContainsKey(robot_name))
                    throw new Exception($"Robot client not exist! (name={robot_name})");
                robot = robots[robot_name];
                if (robot == null)
                    throw new Exception("Robot (" + robot_name + ") is null");
            }

            if (!scanners.ContainsKey(scanner_name))
                throw new Exception($"Scanner client not exist! (name={scanner_name})");
            var scanner = scanners[scanner_name];
            if (scanner == null)
                throw new Exception("Scanner (" + scanner_name + ") is null");


            RobotPoseEx pose = null;
            RobotPoseEx pose1 = null;
            Pointcloud pc = null;
            Task task_pose = Task.CompletedTask;
            Task task_pose1 = Task.CompletedTask;
            Task task_scan = Task.CompletedTask;

            if (requires_pose)
            {
                // Task.Run with an async lambda returns a task that completes only when the
                // lambda's awaits finish, so WhenAll waits for the pose reads themselves.
                task_pose = Task.Run(async () =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        pose = null;
                        try
                        {
                            pose = await robot.GetCurrentPose(3000);
                            Logger.Log(robot_name + ".Pose=" + pose.SimpleString);

                            if (!wc.RobotPoseIsNullToolPose(wc.GetNode(robot_name.ToString()), pose, nulltool_tolerance))
                            {
                                throw new Exception(robot_name + ".Tool is not tool null!!!");
                            }
                        }
                        catch (Exception ex)
                        {
                            pose = null;
                            Logger.Warn($"Failed to read {robot_name} pose (reason: {ex.Message}) => Retrying({i})...");
                            Logger.Error("Failed to read " + robot_name + " pose!");
                            continue;
                        }
                        // break ends the loop here just as return does in the blocking overload.
                        break;
                    }
                });
            }

            if (act.RobotPoseDef != null)
            {
                var robot1_name = act.RobotPoseDef.RobotName;
                if (!robots.ContainsKey(robot1_name))
                    throw new Exception($"Robot client not exist! (name={robot1_name})");
                var robot1 = robots[act.RobotPoseDef.RobotName];
                task_pose1 = Task.Run(async () =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        pose1 = null;
                        try
                        {
                            pose1 = await robot1.GetCurrentPose(3000);
                            Logger.Log(robot1_name + ".Pose=" + pose1.SimpleString);
                        }
                        catch (Exception ex)
                        {
                            Logger.Warn($"Failed to read {robot1_name} pose (reason: {ex.Message}) => Retrying({i})...");
                            Logger.Error("Failed to read " + robot1_name + " pose!");
                            continue;
                        }
                        break;
                    }
                });
            }

            task_scan = Task.Run(async () =>
            {
                for (int i = 0; i < try_cnt; i++)
                {
                    try
                    {
                        pc = await scanner.Scan(20000);
                        if (!pc.IsEmpty)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"Failed ({i}) to scan {act} (reason: {ex.Message}) => Retrying ({i})...");
                    }

                    Logger.Error("Failed to scan!");
                }
            });

            await Task.WhenAll(task_scan, task_pose, task_pose1).ConfigureAwait(false);

            if (requires_pose && pose == null)
            {
                throw new Exception("Failed to read " + robot_name + " pose!");
            }

            if (act.RobotPoseDef != null && pose1 == null)
            {
                throw new Exception("Failed to read " + act.RobotPoseDef.RobotName + " pose!");
            }

            // Uses the same acceptance rule as the blocking overload: a null final result or one
            // with fewer than min_point_count points throws.
            if (pc == null || pc.Count < min_point_count)
            {
                throw new Exception($"Failed to scan {act}");
            }

            pc.Matrix = wc.GetMatrix($"{scanner_name}->{target_frame}", new System.Collections.Generic.Dictionary<string, LotusAPI.Math.Matrix44d>()
            {
                {robot_name,pose?.Matrix}
            });
            pc.ApplyTransform();

            if (pose != null)
            {
                pc.SetInfo("RobotPose_" + act.Name, LotusAPI.JsonUtils.ToJson(pose).ToString(0));
            }

            if (pose1 != null)
            {
                pc.SetInfo("RobotPose_" + act.RobotPoseDef.Name, LotusAPI.JsonUtils.ToJson(pose1).ToString(0));
            }

            return pc;
        }
    }
}
