/*
 * Sends calibration frames from the host to robot controllers of several client types and, except
 * where a protocol check skips it, reads each write back to confirm it. The public extension
 * methods on IRobotController check the concrete client type with the Is* helpers and require a
 * connection. They then derive the values to store (a whole pose, or a frame origin plus points
 * along its X and Y axes), write them to numbered or named controller variables, and compare what
 * they read back within tolerances. Failures are logged and reported as false. The internal
 * Kawasaki helpers throw on a mismatch, and the calling method's catch turns that into false.
 */
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.Math;
using LotusAPI.Robotics;
using LotusAPI.Robotics.ABB;
using LotusAPI.Robotics.Doosan;
using LotusAPI.Robotics.Fanuc;
using LotusAPI.Robotics.Hyundai;
using LotusAPI.Robotics.Kawasaki;
using LotusAPI.Robotics.TMRobot;
using LotusAPI.Robotics.Yaskawa;
using System;
using System.Collections.Generic;
using System.Text;

namespace WELDEFEN.Common
{
    /// <summary>
    /// Stateless static class: every method takes the controller as an argument, and nothing is
    /// kept between calls.
    /// </summary>
    public static class IRobotControllerExtension
    {
        #region Intellij Type Helper
        /// <summary>
        /// Uses the is operator, so subclasses of either client type also count, and a null
        /// controller yields false rather than throwing.
        /// </summary>
        public static bool IsHyundai(this IRobotController robot) => robot is HyundaiRobotRPCClient || robot is HyundaiHi6RobotClient;

        /// <summary>
        /// Unlike IsHyundai, these compare the exact runtime type, so a subclass of the named
        /// client returns false. A null controller throws NullReferenceException from GetType();
        /// the Send methods call these inside their try blocks, so that case ends as a logged error
        /// and false.
        /// </summary>
        public static bool IsYaskawa(this IRobotController robot) => robot.GetType() == typeof(YaskawaRobotClient);
        public static bool IsKawasaki(this IRobotController robot) => robot.GetType() == typeof(KawasakiRobotClient);
        public static bool IsDoosan(this IRobotController robot) => robot.GetType() == typeof(DoosanRobotClient);
        public static bool IsFanuc(this IRobotController robot) => robot.GetType() == typeof(FanucRobotClient);
        public static bool IsTM(this IRobotController robot) => robot.GetType() == typeof(TMRobotClient);
        public static bool IsAbb(this IRobotController robot) => robot.GetType() == typeof(AbbRobotClient);
        #endregion Intellij Type Helper



        #region Kawasaki Method Helpers
        /// <summary>
        /// Parses the first three space-separated tokens of a controller reply into a point and
        /// ignores any extra tokens. Each token goes through double.TryParse, which uses the
        /// current culture's number format.
        /// </summary>
        internal static Point3d GetPoint(string s)
        {
            // Splitting on a single space keeps empty tokens. For example, "1  2 3" gives "1", "",
            // "2", "3", and the empty second token fails to parse and throws.
            string[] s_tk = s.Trim().Split(' ');
            if (s_tk.Length < 3) throw new Exception("Invalid point data (" + s + ")");

            double x = 0, y = 0, z = 0;

            if (!double.TryParse(s_tk[0], out x)) throw new Exception("Failed to parse FLOAT (" + s_tk[0] + ")");
            if (!double.TryParse(s_tk[1], out y)) throw new Exception("Failed to parse FLOAT (" + s_tk[1] + ")");
            if (!double.TryParse(s_tk[2], out z)) throw new Exception("Failed to parse FLOAT (" + s_tk[2] + ")");

            return new Point3d(x, y, z);
        }

        /// <summary>
        /// Prints the X, Y and Z members of the named variable on the controller, parses the one
        /// reply line with GetPoint, and throws if it lies more than 0.01 from the expected point.
        /// The reply line is read first, and WaitPrompt is called after it.
        /// </summary>
        internal static void VerifyPoint(KawasakiRobotClient robot, Point3d p, string name)
        {
            robot.Send("PRINT " + name + ".X," + name + ".Y," + name + ".Z", "");
            string s = robot.ReadLine();
            robot.WaitPrompt();
            Logger.Log("READ " + name + ": " + s);

            // Example: with an expected point of (100, 0, 0), the reply "100.005 0 0" is 0.005
            // away and passes, while "100.02 0 0" is 0.02 away and throws.
            if (GetPoint(s).Distance(p) > 0.01) throw new Exception("Failed to verify " + name + " data");
        }

        /// <summary>
        /// Reads the named pose from the controller and compares only its translation with the
        /// expected point; orientation is not checked.
        /// </summary>
        internal static void VerifyPose(KawasakiRobotClient robot, Point3d p, string name)
        {
            var pose = robot.GetPoseValue(name).T.ToPoint3d();
            Logger.Log("READ " + name + ": " + pose);

            if (pose.Distance(p) > 0.01) throw new Exception("Failed to verify " + name + " data");
        }

        /// <summary>
        /// Checks against a list already fetched with GetPoseList, so several names can be verified
        /// from one read. Names match case-insensitively, the first match is used, and its value
        /// must hold at least three numbers, taken as X, Y and Z.
        /// </summary>
        internal static void VerifyPose(List<KeyValuePair<string, List<double>>> poses, Point3d p, string name)
        {
            // Throws with its own message when the name is absent. Otherwise Find would return a
            // default pair whose null Value fails on indexing.
            if (!poses.Exists(x => x.Key.ToLower() == name.ToLower())) throw new Exception("Pose '" + name + "' does not exist!");
            var pose = poses.Find(x => x.Key.ToLower() == name.ToLower());
            var P = new Point3d(pose.Value[0], pose.Value[1], pose.Value[2]);
            Logger.Log("READ " + name + ": " + P);

            if (P.Distance(p) > 0.01) throw new Exception("Failed to verify " + name + " data");
        }
        #endregion Kawasaki Method Helpers

        /// <summary>
        /// Writes a full base-frame pose to the pose variable selected by group and index, reads
        /// the same variable back, and returns true only when the two agree. A wrong client type, a
        /// lost connection or a mismatch is logged and reported as false.
        /// </summary>
        public static bool SendBaseShift_Fanuc(this IRobotController fanuc_robot, Matrix44d H_base, int var_idx, int group = 1)
        {
            try
            {
                if (!fanuc_robot.IsFanuc()) throw new Exception($"RobotClient is not Fanuc({fanuc_robot.GetType().FullName})");
                var robot = fanuc_robot as FanucRobotClient;
                if (robot == null) throw new Exception($"Robot is null");
                if (!robot.IsConnected) throw new Exception($"Robot[{robot.Name}] is not connected");

                // The homogeneous matrix is wrapped as a RobotPoseEx tagged with
                // RobotCoordinate.User0, with the remaining numeric arguments set to zero.
                RobotPoseEx H_base_robot = new RobotPoseEx(H_base, 0, 0, 0, RobotCoordinate.User0, 0);
                robot.SetPoseValue(group, var_idx, H_base_robot);
                Logger.Log($"Pose sent: {H_base_robot.Pose.ToSimpleString(3)}");

                // Reads back from the same group and index just written, so the comparison checks
                // the controller's stored value rather than the local object.
                var RH_base_robot = robot.GetPoseValue(group, var_idx);
                Logger.Log($"Pose read: {RH_base_robot.Pose.ToSimpleString(3)}");

                // M_dif maps the sent pose onto the read pose and is the identity when they agree
                // exactly.
                Matrix44d M_dif = H_base_robot.Matrix.Inv() * RH_base_robot.Matrix;
                // Adds the rotation error (norm of R minus identity) weighted by 1000 to the
                // translation norm. Example: a translation offset of 0.05 alone gives 0.05 and
                // passes, while a rotation error norm of 0.0002 alone gives 0.2 and fails.
                if ((M_dif.R3 - Matrix33d.Eye()).Norm() * 1000 + M_dif.T3.Norm() > 0.1)
                {
                    throw new Exception("Read pose != Sent pose");
                }
                return true;
            }
            catch (Exception e)
            {
                // Only the message is logged; the exception type and stack trace are not kept, and
                // the method reports false.
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Follows the same write, read-back and compare sequence as SendBaseShift_Fanuc, but for
        /// TMRobotClient, whose pose variables are addressed by index only.
        /// </summary>
        public static bool SendBaseShift_TM(this IRobotController tm_robot, Matrix44d H_base, int var_idx, int group = 1)
        {
            try
            {
                if (!tm_robot.IsTM()) throw new Exception($"RobotClient is not TM({tm_robot.GetType().FullName})");
                var robot = tm_robot as TMRobotClient;
                if (robot == null) throw new Exception($"Robot is null");
                if (!robot.IsConnected) throw new Exception($"Robot[{robot.Name}] is not connected");

                RobotPoseEx H_base_robot = new RobotPoseEx(H_base, 0, 0, 0, RobotCoordinate.User0, 0);
                robot.SetPoseValue(var_idx, H_base_robot);
                Logger.Log($"Pose sent: {H_base_robot.Pose.ToSimpleString(3)}");

                var RH_base_robot = robot.GetPoseValue(var_idx);
                Logger.Log($"Pose read: {RH_base_robot.Pose.ToSimpleString(3)}");

                Matrix44d M_dif = H_base_robot.Matrix.Inv() * RH_base_robot.Matrix;
                if ((M_dif.R3 - Matrix33d.Eye()).Norm() * 1000 + M_dif.T3.Norm() > 0.1)
                {
                    throw new Exception("Read pose != Sent pose");
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Defines a user frame on a YaskawaRobotClient by writing three pose variables, var_idx,
        /// var_idx + 1 and var_idx + 2. They hold the frame origin and points 1000 units along its
        /// X and Y axes, all tagged with coordinate User{uf_num}. If no RobotCoordinate member has
        /// that name, Enum.Parse throws and the method returns false.
        /// </summary>
        public static bool SendUFData_Yaskawa(this IRobotController yaskawa_robot, Matrix44d H_uf, int var_idx, int uf_num)
        {
            try
            {
                // Check
                if (!yaskawa_robot.IsYaskawa()) throw new Exception("RobotClient is not Yaskawa (" + yaskawa_robot.GetType().FullName + ")");
                var robot = yaskawa_robot as YaskawaRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Calculate
                RobotCoordinate rc_uf = (RobotCoordinate)Enum.Parse(typeof(RobotCoordinate), $"User{uf_num}");
                // Multiplying H_uf by a pure translation moves along the frame's own axes.
                // Example: if H_uf translates by (100, 200, 0) with no rotation, the origin is
                // (100, 200, 0), the X point (1100, 200, 0) and the Y point (100, 1200, 0).
                Matrix44d _uf_org = H_uf * LotusAPI.Math.Utils.Trans4(0, 0, 0);
                Matrix44d _uf_xx = H_uf * LotusAPI.Math.Utils.Trans4(1000, 0, 0);
                Matrix44d _uf_xy = H_uf * LotusAPI.Math.Utils.Trans4(0, 1000, 0);
                var UF_org = new RobotPoseEx(new RobotPose(_uf_org), 0, 0, 0, rc_uf);
                var UF_xx = new RobotPoseEx(new RobotPose(_uf_xx), 0, 0, 0, rc_uf);
                var UF_xy = new RobotPoseEx(new RobotPose(_uf_xy), 0, 0, 0, rc_uf);
                // Rotations are zeroed after construction, so the written variables hold positions
                // only and the frame's orientation is given solely by where the three points lie.
                UF_org.Rx = UF_org.Ry = UF_org.Rz = 0;
                UF_xx.Rx = UF_xx.Ry = UF_xx.Rz = 0;
                UF_xy.Rx = UF_xy.Ry = UF_xy.Rz = 0;

                Logger.Log($"UF.ORG : {UF_org.Pose}");
                Logger.Log($"UF.XX  : {UF_xx.Pose}");
                Logger.Log($"UF.XY  : {UF_xy.Pose}");

                // Send data
                robot.SetPoseValue(var_idx, UF_org);
                // The three writes go to consecutive indices in this order. An exception on a
                // later write leaves the earlier ones already sent.
                robot.SetPoseValue(var_idx + 1, UF_xx);
                robot.SetPoseValue(var_idx + 2, UF_xy);

                // Verify
                if (robot.WriteProtocol == ProtocolType.HighSpeed || robot.Protocol == ProtocolType.HighSpeed)
                {
                    // Read-back runs only when the read or write protocol is HighSpeed. With any
                    // other protocol the method returns true right after the writes, without
                    // comparing anything.
                    var UF_org2 = robot.GetPoseValue(var_idx);
                    var UF_xx2 = robot.GetPoseValue(var_idx + 1);
                    var UF_xy2 = robot.GetPoseValue(var_idx + 2);

                    Logger.Log($"READ UF.ORG : {UF_org2.Pose}");
                    Logger.Log($"READ UF.XX  : {UF_xx2.Pose}");
                    Logger.Log($"READ UF.XY  : {UF_xy2.Pose}");

                    // Only translations are compared, each within 0.01. Example: a read-back X
                    // point of (1100.005, 200, 0) against (1100, 200, 0) passes.
                    var is_data_ok = UF_org.T.ToPoint3d().Distance(UF_org2.T.ToPoint3d()) < 0.01 &&
                        UF_xx.T.ToPoint3d().Distance(UF_xx2.T.ToPoint3d()) < 0.01 &&
                        UF_xy.T.ToPoint3d().Distance(UF_xy2.T.ToPoint3d()) < 0.01;

                    if (is_data_ok) Logger.Log("Data is OK!");
                    else throw new Exception($"Failed to send UF data to Robot[{robot.Name}] (Data does not match)");
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes a tool pose as six real variables, var_idx through var_idx + 5, holding X, Y, Z,
        /// Rx, Ry and Rz of the RobotPose built from the matrix, then reads all six back. A
        /// mismatch is logged and returned as false directly; only exceptions go through the catch.
        /// </summary>
        public static bool SendToolData_Hyundai(this IRobotController hyundai_robot, Matrix44d tool_data, int var_idx)
        {
            IRobotController robot;
            RobotPose t;

            try
            {
                // Check
                if (!hyundai_robot.IsHyundai()) throw new Exception("RobotClient is not Hyundai(" + hyundai_robot.GetType().FullName + ")");
                robot = hyundai_robot as IRobotController;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Send
                Logger.Log(string.Format("Sending ToolData data V![{0} ~ {1}]...", var_idx, var_idx + 6));
                t = new RobotPose(tool_data);
                // Each value is a separate SetRealValue call, so an exception partway through
                // leaves the earlier variables updated and the later ones unchanged.
                robot.SetRealValue(var_idx, t.X);
                robot.SetRealValue(var_idx + 1, t.Y);
                robot.SetRealValue(var_idx + 2, t.Z);
                robot.SetRealValue(var_idx + 3, t.Rx);
                robot.SetRealValue(var_idx + 4, t.Ry);
                robot.SetRealValue(var_idx + 5, t.Rz);
                Logger.Log("NEW_TOOL=" + t);

                Logger.Log("Verifying data...");
                // The first three read-backs form the position, and the last three form the angle
                // triple compared below.
                var org = new Point3d(robot.GetRealValue(var_idx), robot.GetRealValue(var_idx + 1), robot.GetRealValue(var_idx + 2));
                var xdir = new Point3d(robot.GetRealValue(var_idx + 3), robot.GetRealValue(var_idx + 4), robot.GetRealValue(var_idx + 5));

                // Position must match within 0.01. The read angles are compared with RxRyRzDeg of
                // the same pose within 0.0001, a tolerance a hundred times tighter than the
                // position's.
                var is_data_correct = t.T.ToPoint3d().Distance(org) < 0.01 && t.RxRyRzDeg.ToPoint3d().Distance(xdir) < 0.0001;

                if (is_data_correct) Logger.Log("Tool data is OK!");
                else Logger.Error("Failed to send Tool data to Robot[" + robot.Name + "]");
                return is_data_correct;
            }
            catch(Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Convenience overload: it passes the pose's matrix to the matrix overload, which rebuilds
        /// a RobotPose from it before sending.
        /// </summary>
        public static bool SendToolData_Hyundai(this IRobotController hyundai_robot, RobotPose tool_data, int var_idx) => hyundai_robot.SendToolData_Hyundai(tool_data.Matrix, var_idx);

        /// <summary>
        /// Writes a user frame as nine real variables, var_idx through var_idx + 8: the origin, a
        /// point 1000 along X and a point 1000 along Y, each as X, Y and Z and all mapped through
        /// H_uf. The read-back compares each point within 0.01, and a mismatch is logged and
        /// returned as false without throwing.
        /// </summary>
        public static bool SendUFData_Hyundai(this IRobotController hyundai_robot, Matrix44d H_uf, int var_idx)
        {
            IRobotController robot;
            Point3d _uf_org, _uf_xx, _uf_xy, uf_org, uf_xx, uf_xy;

            try
            {
                // Check
                if (!hyundai_robot.IsHyundai()) throw new Exception("RobotClient is not Hyundai(" + hyundai_robot.GetType().FullName + ")");
                robot = hyundai_robot as IRobotController;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Calculate
                _uf_org = new Point3d(0, 0, 0);
                _uf_xx = new Point3d(1000, 0, 0);
                _uf_xy = new Point3d(0, 1000, 0);

                // Transform applies H_uf to each local point. Example: if H_uf translates by (10,
                // 0, 5) with no rotation, org is (10, 0, 5), xx (1010, 0, 5) and xy (10, 1000, 5).
                var org = _uf_org.Transform(H_uf);
                var xx = _uf_xx.Transform(H_uf);
                var xy = _uf_xy.Transform(H_uf);

                // Send
                Logger.Log(string.Format("Sending UF data V![{0} ~ {1}]...", var_idx, var_idx + 8));
                // The layout is origin XYZ, then the X point's XYZ, then the Y point's XYZ. It
                // must match the read-back below, which rebuilds uf_org, uf_xx and uf_xy from the
                // same offsets.
                robot.SetRealValue(var_idx, org.X);
                robot.SetRealValue(var_idx + 1, org.Y);
                robot.SetRealValue(var_idx + 2, org.Z);
                robot.SetRealValue(var_idx + 3, xx.X);
                robot.SetRealValue(var_idx + 4, xx.Y);
                robot.SetRealValue(var_idx + 5, xx.Z);
                robot.SetRealValue(var_idx + 6, xy.X);
                robot.SetRealValue(var_idx + 7, xy.Y);
                robot.SetRealValue(var_idx + 8, xy.Z);

                Logger.Log("UF.ORG : " + org);
                Logger.Log("UF.XX  : " + xx);
                Logger.Log("UF.XY  : " + xy);

                Logger.Log("Verifying data...");
                uf_org = new Point3d(robot.GetRealValue(var_idx), robot.GetRealValue(var_idx + 1), robot.GetRealValue(var_idx + 2));
                uf_xx = new Point3d(robot.GetRealValue(var_idx + 3), robot.GetRealValue(var_idx + 4), robot.GetRealValue(var_idx + 5));
                uf_xy = new Point3d(robot.GetRealValue(var_idx + 6), robot.GetRealValue(var_idx + 7), robot.GetRealValue(var_idx + 8));

                // Read-back values go to the debug log, while the sent values went to the normal
                // log.
                Logger.Debug("READ UF.ORG : " + uf_org);
                Logger.Debug("READ UF.XX  : " + uf_xx);
                Logger.Debug("READ UF.XY  : " + uf_xy);

                var is_data_correct = org.Distance(uf_org) < 0.01 && xx.Distance(uf_xx) < 0.01 && xy.Distance(uf_xy) < 0.01;

                if (is_data_correct) Logger.Log("Data is OK!");
                else Logger.Error("Failed to send UF data to Robot[" + robot.Name + "] (Data does not match)");

                return is_data_correct;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes a base frame and any number of user frames to named pose variables, three points
        /// each. First the UF2Base points go to uf.org__, uf.xx__ and uf.xy__ and are verified.
        /// Then each KawasakiUF is composed with UF2Base and written to variables suffixed by its
        /// UFid in brackets. The first mismatch throws, so frames already written stay on the
        /// controller and the method returns false.
        /// </summary>
        public static bool SendUFData_Kawasaki(this IRobotController kawasaki_robot, Matrix44d UF2Base, List<KawasakiUF> ufs)
        {
            try
            {
                // Check
                if (!kawasaki_robot.IsKawasaki()) throw new Exception("RobotClient is not Kawasaki(" + kawasaki_robot.GetType().FullName + ")");
                var robot = kawasaki_robot as KawasakiRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Calculate
                var _uf_org = new Point3d(0, 0, 0).Transform(UF2Base);
                var _uf_xx = new Point3d(1000, 0, 0).Transform(UF2Base);
                var _uf_xy = new Point3d(0, 1000, 0).Transform(UF2Base);

                // Send
                robot.SetPoseValue("uf.org__", _uf_org);
                robot.SetPoseValue("uf.xx__", _uf_xx);
                robot.SetPoseValue("uf.xy__", _uf_xy);

                // One wildcard list read fetches the variables, and VerifyPose looks up each name
                // case-insensitively, so a missing name also ends the method.
                var ufs_ = robot.GetPoseList("uf.*__");
                VerifyPose(ufs_, _uf_org, "uf.org__");
                VerifyPose(ufs_, _uf_xx, "uf.xx__");
                VerifyPose(ufs_, _uf_xy, "uf.xy__");

                // An empty ufs list leaves only the base points written and verified, and the
                // method returns true.
                for (var i = 0; i < ufs.Count; i++)
                {
                    // Each frame's points are carried through both transforms. Example: if UF2Base
                    // translates by (0, 0, 100) and UFMatrix translates by (50, 0, 0), both
                    // without rotation, org_ lands at (50, 0, 100).
                    var UF = UF2Base * ufs[i].UFMatrix;

                    var org_ = new Point3d(0, 0, 0).Transform(UF);
                    var xx_ = new Point3d(1000, 0, 0).Transform(UF);
                    var xy_ = new Point3d(0, 1000, 0).Transform(UF);

                    var ufid = ufs[i].UFid;
                    // Example: UFid 3 gives the suffix "[3]", so the variables are uf.org_[3],
                    // uf.xx_[3] and uf.xy_[3].
                    var ufid_param = $"[{ufid}]";

                    robot.SetPoseValue("uf.org_" + ufid_param, org_);
                    robot.SetPoseValue("uf.xx_" + ufid_param, xx_);
                    robot.SetPoseValue("uf.xy_" + ufid_param, xy_);

                    // The list is re-read for each frame, with a pattern carrying only this
                    // frame's suffix.
                    ufs_ = robot.GetPoseList("uf.*_" + ufid_param);
                    VerifyPose(ufs_, org_, "uf.org_" + ufid_param);
                    VerifyPose(ufs_, xx_, "uf.xx_" + ufid_param);
                    VerifyPose(ufs_, xy_, "uf.xy_" + ufid_param);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Single-frame variant. It writes the UF2Base points to uf.org[id], uf.xx[id] and
        /// uf.xy[id], writes the points of UF2Base * H_uf to new_uf.org[id], new_uf.xx[id] and
        /// new_uf.xy[id], and then verifies all six.
        /// </summary>
        public static bool SendUFData_Kawasaki(this IRobotController kawasaki_robot, Matrix44d UF2Base, Matrix44d H_uf, int uf_id)
        {
            try
            {
                // Check
                if (!kawasaki_robot.IsKawasaki()) throw new Exception("RobotClient is not Kawasaki(" + kawasaki_robot.GetType().FullName + ")");
                var robot = kawasaki_robot as KawasakiRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Calculate
                var _uf_org = new Point3d(0, 0, 0).Transform(UF2Base);
                var _uf_xx = new Point3d(1000, 0, 0).Transform(UF2Base);
                var _uf_xy = new Point3d(0, 1000, 0).Transform(UF2Base);

                // Example: if UF2Base translates by (0, 0, 100) and H_uf by (20, 0, 0), both
                // without rotation, uf_org is (20, 0, 100), uf_xx (1020, 0, 100) and uf_xy (20,
                // 1000, 100).
                var newUF2Base = UF2Base * H_uf;

                var uf_org = new Point3d(0, 0, 0).Transform(newUF2Base);
                var uf_xx = new Point3d(1000, 0, 0).Transform(newUF2Base);
                var uf_xy = new Point3d(0, 1000, 0).Transform(newUF2Base);

                // Send
                var idx = $"[{uf_id}]";
                // The current frame is written before the new one, and verification starts only
                // after all six writes, so a mismatch still leaves both sets stored.
                robot.SetPoseValue("uf.org" + idx, _uf_org);
                robot.SetPoseValue("uf.xx" + idx, _uf_xx);
                robot.SetPoseValue("uf.xy" + idx, _uf_xy);

                robot.SetPoseValue("new_uf.org" + idx, uf_org);
                robot.SetPoseValue("new_uf.xx" + idx, uf_xx);
                robot.SetPoseValue("new_uf.xy" + idx, uf_xy);

                // A single list read serves all six checks below; if any of the six names is
                // absent from it, VerifyPose throws.
                var ufs_ = robot.GetPoseList("*uf.*" + idx);
                VerifyPose(ufs_, _uf_org, "uf.org" + idx);
                VerifyPose(ufs_, _uf_xx, "uf.xx" + idx);
                VerifyPose(ufs_, _uf_xy, "uf.xy" + idx);

                VerifyPose(ufs_, uf_org, "new_uf.org" + idx);
                VerifyPose(ufs_, uf_xx, "new_uf.xx" + idx);
                VerifyPose(ufs_, uf_xy, "new_uf.xy" + idx);

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }            
        }

        /// <summary>
        /// Writes a base frame as three named points, b.org_[id], b.xx_[id] and b.xy_[id]: the
        /// frame origin and points axis_length along its X and Y axes. It then verifies them from
        /// one list read.
        /// </summary>
        public static bool SendBaseShiftData_Kawasaki(this IRobotController kawasaki_robot, Matrix44d H_base, int id, double axis_length)
        {
            try
            {
                // Check
                if (!kawasaki_robot.IsKawasaki()) throw new Exception("RobotClient is not Kawasaki(" + kawasaki_robot.GetType().FullName + ")");
                var robot = kawasaki_robot as KawasakiRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Calculate
                var _b_org = new Point3d(0, 0, 0).Transform(H_base);
                // Example: with axis_length 500 and H_base a translation of (0, 300, 0), the
                // points are (0, 300, 0), (500, 300, 0) and (0, 800, 0). An axis_length of zero
                // puts all three points on the origin.
                var _b_xx = new Point3d(axis_length, 0, 0).Transform(H_base);
                var _b_xy = new Point3d(0, axis_length, 0).Transform(H_base);

                // Send
                var idx = $"[{id}]";
                robot.SetPoseValue("b.org_" + idx, _b_org);
                robot.SetPoseValue("b.xx_" + idx, _b_xx);
                robot.SetPoseValue("b.xy_" + idx, _b_xy);
                
                var ufs_ = robot.GetPoseList("b.*" + idx);
                VerifyPose(ufs_, _b_org, "b.org_" + idx);
                VerifyPose(ufs_, _b_xx, "b.xx_" + idx);
                VerifyPose(ufs_, _b_xy, "b.xy_" + idx);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, with the axis length fixed at 1000, as in the frame senders
        /// above.
        /// </summary>
        public static bool SendBaseShiftData_Kawasaki(this IRobotController kawasaki_robot, Matrix44d H_base, int id)
        {
            try
            {
                // Check
                if (!kawasaki_robot.IsKawasaki()) throw new Exception("RobotClient is not Kawasaki(" + kawasaki_robot.GetType().FullName + ")");
                var robot = kawasaki_robot as KawasakiRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                // Calculate
                var _b_org = new Point3d(0, 0, 0).Transform(H_base);
                var _b_xx = new Point3d(1000, 0, 0).Transform(H_base);
                var _b_xy = new Point3d(0, 1000, 0).Transform(H_base);

                // Send
                var idx = $"[{id}]";
                robot.SetPoseValue("b.org_" + idx, _b_org);
                robot.SetPoseValue("b.xx_" + idx, _b_xx);
                robot.SetPoseValue("b.xy_" + idx, _b_xy);

                var ufs_ = robot.GetPoseList("b.*" + idx);
                VerifyPose(ufs_, _b_org, "b.org_" + idx);
                VerifyPose(ufs_, _b_xx, "b.xx_" + idx);
                VerifyPose(ufs_, _b_xy, "b.xy_" + idx);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends the frame data differently: one block of assignment text sets each coordinate of
        /// the current frame (org, xx, xy) and of the new frame (new_org, new_xx, new_xy) under
        /// names built from uf_id. Each point is then checked with a PRINT round trip through
        /// VerifyPoint.
        /// </summary>
        [Obsolete("This method is obsolete, please use SendUFData_Kawasaki instead")]
        public static bool SendGaugeData_Kawasaki(this IRobotController kawasaki_robot, int uf_id, Point3d org, Point3d xx, Point3d xy, Point3d new_org, Point3d new_xx, Point3d new_xy)
        {
            // The warning is logged before the try block, so it is written even when the checks
            // below fail.
            Logger.Warn("SendGaugeData_Kawasaki method is obsolete, please use SendUFData_Kawasaki!");

            try
            {
                if (!kawasaki_robot.IsKawasaki()) throw new Exception("RobotClient is not Kawasaki(" + kawasaki_robot.GetType().FullName + ")");
                var robot = kawasaki_robot as KawasakiRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                Logger.Log($"UF{uf_id}.ORG : " + new_org);
                Logger.Log($"UF{uf_id}.XX  : " + new_xx);
                Logger.Log($"UF{uf_id}.XY  : " + new_xy);

                // The block holds nine assignment lines for the current frame and nine for the new
                // one, separated by newlines with none after the last. F3 rounds each value to
                // three decimals; for example, 12.34567 becomes 12.346, an error of 0.00033 that
                // stays inside VerifyPoint's 0.01 tolerance.
                StringBuilder str = new StringBuilder();

                str.Append($"UF{uf_id}.ORG.X={org.X.ToString("F3")}\n");
                str.Append($"UF{uf_id}.ORG.Y={org.Y.ToString("F3")}\n");
                str.Append($"UF{uf_id}.ORG.Z={org.Z.ToString("F3")}\n");
                str.Append($"UF{uf_id}.XX.X={xx.X.ToString("F3")}\n");
                str.Append($"UF{uf_id}.XX.Y={xx.Y.ToString("F3")}\n");
                str.Append($"UF{uf_id}.XX.Z={xx.Z.ToString("F3")}\n");
                str.Append($"UF{uf_id}.XY.X={xy.X.ToString("F3")}\n");
                str.Append($"UF{uf_id}.XY.Y={xy.Y.ToString("F3")}\n");
                str.Append($"UF{uf_id}.XY.Z={xy.Z.ToString("F3")}\n");

                str.Append($"NEW_UF{uf_id}.ORG.X={new_org.X.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.ORG.Y={new_org.Y.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.ORG.Z={new_org.Z.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.XX.X={new_xx.X.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.XX.Y={new_xx.Y.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.XX.Z={new_xx.Z.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.XY.X={new_xy.X.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.XY.Y={new_xy.Y.ToString("F3")}\n");
                str.Append($"NEW_UF{uf_id}.XY.Z={new_xy.Z.ToString("F3")}");

                Logger.Info($"UF{uf_id} DATA: \n" + str.ToString());

                robot.Send(str.ToString(), "");
                robot.WaitPrompt(18);

                // Each VerifyPoint is its own PRINT round trip, six in all. The first mismatch
                // throws and skips the rest.
                VerifyPoint(robot, org, $"UF{uf_id}.ORG");
                VerifyPoint(robot, xx, $"UF{uf_id}.XX");
                VerifyPoint(robot, xy, $"UF{uf_id}.XY");
                VerifyPoint(robot, new_org, $"NEW_UF{uf_id}.ORG");
                VerifyPoint(robot, new_xx, $"NEW_UF{uf_id}.XX");
                VerifyPoint(robot, new_xy, $"NEW_UF{uf_id}.XY");

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, but the variable names carry no uf_id, so every call writes
        /// the same UF and NEW_UF variables.
        /// </summary>
        [Obsolete("This method is obsolete, please use SendUFData_Kawasaki instead")]
        public static bool SendGaugeData_Kawasaki(this IRobotController kawasaki_robot, Point3d org, Point3d xx, Point3d xy, Point3d new_org, Point3d new_xx, Point3d new_xy)
        {
            try
            {
                // In this overload the warning is inside the try block.
                Logger.Warn("SendGaugeData_Kawasaki method is obsolete, please use SendUFData_Kawasaki!");

                if (!kawasaki_robot.IsKawasaki()) throw new Exception("RobotClient is not Kawasaki(" + kawasaki_robot.GetType().FullName + ")");
                var robot = kawasaki_robot as KawasakiRobotClient;
                if (robot == null) throw new Exception("Robot is null");
                if (!robot.IsConnected) throw new Exception("Robot[" + robot.Name + "] is not connected");

                Logger.Log("UF.ORG : " + new_org);
                Logger.Log("UF.XX  : " + new_xx);
                Logger.Log("UF.XY  : " + new_xy);

                // Same eighteen-line layout as the other overload, using the unnumbered names and
                // F3 formatting.
                StringBuilder str = new StringBuilder();

                str.Append("UF.Org.X=" + org.X.ToString("F3") + "\n");
                str.Append("UF.Org.Y=" + org.Y.ToString("F3") + "\n");
                str.Append("UF.Org.Z=" + org.Z.ToString("F3") + "\n");
                str.Append("UF.XX.X=" + xx.X.ToString("F3") + "\n");
                str.Append("UF.XX.Y=" + xx.Y.ToString("F3") + "\n");
                str.Append("UF.XX.Z=" + xx.Z.ToString("F3") + "\n");
                str.Append("UF.XY.X=" + xy.X.ToString("F3") + "\n");
                str.Append("UF.XY.Y=" + xy.Y.ToString("F3") + "\n");
                str.Append("UF.XY.Z=" + xy.Z.ToString("F3") + "\n");

                str.Append("NEW_UF.Org.X=" + new_org.X.ToString("F3") + "\n");
                str.Append("NEW_UF.Org.Y=" + new_org.Y.ToString("F3") + "\n");
                str.Append("NEW_UF.Org.Z=" + new_org.Z.ToString("F3") + "\n");
                str.Append("NEW_UF.XX.X=" + new_xx.X.ToString("F3") + "\n");
                str.Append("NEW_UF.XX.Y=" + new_xx.Y.ToString("F3") + "\n");
                str.Append("NEW_UF.XX.Z=" + new_xx.Z.ToString("F3") + "\n");
                str.Append("NEW_UF.XY.X=" + new_xy.X.ToString("F3") + "\n");
                str.Append("NEW_UF.XY.Y=" + new_xy.Y.ToString("F3") + "\n");
                str.Append("NEW_UF.XY.Z=" + new_xy.Z.ToString("F3"));

                Logger.Info("UF DATA: \n" + str.ToString());

                robot.Send(str.ToString(), "");
                robot.WaitPrompt(18);

                // Checks run on the current frame's points first, then the new frame's; the first
                // mismatch throws and the method returns false.
                VerifyPoint(robot, org, "UF.ORG");
                VerifyPoint(robot, xx, "UF.XX");
                VerifyPoint(robot, xy, "UF.XY");
                VerifyPoint(robot, new_org, "NEW_UF.ORG");
                VerifyPoint(robot, new_xx, "NEW_UF.XX");
                VerifyPoint(robot, new_xy, "NEW_UF.XY");

                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return false;
            }
        }
    }
}
