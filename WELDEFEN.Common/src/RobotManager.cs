/*
 * Creates, connects, indexes and disconnects a fixed-size set of robot controllers from the
 * LotusAPI robotics library. Either Init overload first calls Terminate, then builds one client
 * per slot, either all of one brand or one brand per entry, points each client's settings at a
 * per-index JSON file in the setting directory and tries to connect it. Callers then reach the
 * robots by index, through GetDict or by enumeration, while AssertRobotConnected and IsConnected
 * check a slot before use. Terminate, also run from the finalizer, disconnects every connected
 * robot.
 */
using LotusAPI;
using LotusAPI.Math;
using LotusAPI.Misc;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Doosan;
using LotusAPI.Robotics.Fanuc;
using LotusAPI.Robotics.Hyundai;
using LotusAPI.Robotics.Kawasaki;
using LotusAPI.Robotics.TMRobot;
using LotusAPI.Robotics.Yaskawa;
using LotusAPI.Settings;
using System;
using System.Collections;
using System.Collections.Generic;


namespace WELDEFEN.Common
{
    /// <summary>
    /// Enumerating yields the array slots in index order, null slots included, so Init has to run
    /// first because the array starts out null.
    /// </summary>
    public class RobotManager : IEnumerable<IRobotController>
    {
        /// <summary>
        /// Null until Init; after Init its length is the requested robot count and the slot index
        /// is the robot id every accessor uses.
        /// </summary>
        private IRobotController[] _robots = null;

        private string _settingDir = "";

        /// <summary>
        /// Holds Huyndai until Init sets it to the chosen brand, or to Mix when the per-robot
        /// overload is used.
        /// </summary>
        public RobotTypeEnum Type { get; protected set; } = RobotTypeEnum.Huyndai;

        /// <summary>
        /// Builds the settings path by plain appending: directory "cfg" and index 1 give
        /// "cfg/robot1.json", always with a forward slash.
        /// </summary>
        private string RobotSettingFile(int idx) => _settingDir + string.Format("/robot{0}.json", idx);

        private void AssertRobotArr()
        {
            if (_robots == null) throw new Exception("Robot Array is NULL!!!");
            if (_robots.Length == 0) throw new Exception("Robot Array is EMPTY!!!");
        }
        /// <summary>
        /// Throws rather than returning false, checking in order that the array exists and is
        /// non-empty, the index is in range, the slot is filled and the robot is connected; with 3
        /// robots, id 3 reports Range=0-&gt;2.
        /// </summary>
        public void AssertRobotConnected(int id)
        {
            AssertRobotArr();

            if (id < 0 || id >= _robots.Length) throw new Exception($"Invalid robot index ({id}) (Range={0}->{_robots.Length - 1})");
            if (_robots[id] == null) throw new Exception($"Robot[{id}] is NULL!!!");
            if (!_robots[id].IsConnected) throw new Exception($"Robot[{id}] is not connected!");
        }

        /// <summary>
        /// Non-throwing counterpart of AssertRobotConnected: every failed check, including a null
        /// array before Init, gives false.
        /// </summary>
        public bool IsConnected(int idx)
        {
            if (_robots == null) return false;
            if (idx < 0 || idx >= _robots.Length) return false;
            if (_robots[idx] == null) return false;
            if (!_robots[idx].IsConnected) return false;
            return true;
        }

        /// <summary>
        /// Returns the slot as stored, which can be null when Init stopped early; only the range is
        /// checked.
        /// </summary>
        public IRobotController this[int id]
        {
            get
            {
                if (id < 0 || id >= _robots.Length) throw new Exception($"Invalid scanner index ({id}) (Range={0}->{_robots.Length - 1})");
                return _robots[id];
            }
        }

        /// <summary>
        /// Keys are "R" plus the index, so three robots give R0, R1 and R2, each mapped to the same
        /// controller object held in the array.
        /// </summary>
        public Dictionary<string, IRobotController> GetDict()
        {
            Dictionary<string, IRobotController> robotDict = new Dictionary<string, IRobotController>();
            for (int ii = 0; ii < _robots.Length; ii++)
            {
                robotDict[$"R{ii}"] = _robots[ii];
            }

            return robotDict;
        }

        /// <summary>
        /// When the manager is collected, the finalizer disconnects any robots still connected.
        /// </summary>
        ~RobotManager() { Terminate(); }

        public void Init(RobotTypeEnum robot_type,int num_robots, string setting_dir)
        {
            try
            {
                // Disconnects robots from an earlier Init before the array is replaced, so
                // re-initializing does not leave old connections open.
                Terminate();

                _settingDir = setting_dir;
                Type = robot_type;

                _robots = new IRobotController[num_robots];

                Logger.Log("Initializing Robots...");

                for (int ii = 0; ii < _robots.Length; ii++)
                {
                    // Each brand maps to its client class, named by brand and slot, e.g. slot 2
                    // with Fanuc becomes FanucRobot2.
                    switch(robot_type)
                    {
                        case RobotTypeEnum.Yaskawa:
                            _robots[ii] = new YaskawaRobotClient($"YaskawaRobot{ii}");
                            break;
                        case RobotTypeEnum.Huyndai:
                            _robots[ii] = new HyundaiRobotRPCClient($"HyundaiRobot{ii}");
                            break;
                        case RobotTypeEnum.Huyndai_Hi6:
                            _robots[ii] = new HyundaiHi6RobotClient($"HyundaiHi6Robot{ii}");
                            break;
                        case RobotTypeEnum.Kawasaki:
                            _robots[ii] = new KawasakiRobotClient($"KawasakiRobot{ii}");
                            break;
                        case RobotTypeEnum.Doosan:
                            _robots[ii] = new DoosanRobotClient($"DoosanRobot{ii}");
                            break;
                        case RobotTypeEnum.Fanuc:
                            _robots[ii] = new FanucRobotClient($"FanucRobot{ii}");
                            break;
                        case RobotTypeEnum.TM:
                            _robots[ii] = new TMRobotClient($"TMRobot{ii}");
                            break;                          
                        default:
                            // The outer handler catches this throw, so Init returns after logging
                            // and the slots from this index on stay null.
                            throw new Exception($"RobotType({robot_type}) is currently not supported!");
                    }

                    // The serializer is set before Connect, so the client's settings are tied to
                    // robot{index}.json by the time it connects.
                    _robots[ii].Setting.Serializer = new JsonSerializer(RobotSettingFile(ii));
                    // A failed connection is only logged; the robot stays in its slot unconnected
                    // and the loop moves on to the next slot.
                    try { _robots[ii].Connect(); } catch (Exception ex) { 
                        Logger.Error(ex.Message); 
                        Logger.Trace(ex.StackTrace);
                    }

                }
            }
            catch (Exception err)
            {
                Logger.Error(err.Message);
                Logger.Debug(err.StackTrace);
            }
        }

        public void Init(RobotTypeEnum[] robot_types, string setting_dir)
        {
            try
            {
                Terminate();

                _settingDir = setting_dir;
                // Mix marks that the brand differs per slot; the robot count comes from the length
                // of robot_types.
                Type = RobotTypeEnum.Mix;

                int num_robots = robot_types.Length;

                _robots = new IRobotController[num_robots];

                Logger.Log("Initializing Robots...");

                for (int ii = 0; ii < _robots.Length; ii++)
                {
                    // Uses the same brand-to-client mapping as the single-type overload, chosen
                    // per slot from robot_types.
                    switch (robot_types[ii])
                    {
                        case RobotTypeEnum.Yaskawa:
                            _robots[ii] = new YaskawaRobotClient($"YaskawaRobot{ii}");
                            break;
                        case RobotTypeEnum.Huyndai:
                            _robots[ii] = new HyundaiRobotRPCClient($"HyundaiRobot{ii}");
                            break;
                        case RobotTypeEnum.Huyndai_Hi6:
                            _robots[ii] = new HyundaiHi6RobotClient($"HyundaiHi6Robot{ii}");
                            break;
                        case RobotTypeEnum.Kawasaki:
                            _robots[ii] = new KawasakiRobotClient($"KawasakiRobot{ii}");
                            break;
                        case RobotTypeEnum.Doosan:
                            _robots[ii] = new DoosanRobotClient($"DoosanRobot{ii}");
                            break;
                        case RobotTypeEnum.Fanuc:
                            _robots[ii] = new FanucRobotClient($"FanucRobot{ii}");
                            break;
                        case RobotTypeEnum.TM:
                            _robots[ii] = new TMRobotClient($"TMRobot{ii}");
                            break;                        
                        default:
                            // Caught below as in the single-type case, leaving this slot and all
                            // later slots null.
                            throw new Exception($"RobotType({robot_types[ii]}) is currently not supported!");
                    }

                    _robots[ii].Setting.Serializer = new JsonSerializer(RobotSettingFile(ii));
                    // As in the single-type Init, a failed connection is logged and the loop goes
                    // on, so the remaining robots are still created and tried.
                    try { _robots[ii].Connect(); } catch (Exception ex) { 
                        Logger.Error(ex.Message); 
                        Logger.Trace(ex.StackTrace);
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Error(err.Message);
                Logger.Debug(err.StackTrace);
            }
        }

        public void Terminate()
        {
            // There is nothing to disconnect before the first Init.
            if (_robots == null) return;

            foreach (IRobotController robot in _robots)
            {
                try
                {
                    // Empty slots and robots that are not connected are skipped, so Disconnect is
                    // only called on live connections.
                    if (robot == null || !robot.IsConnected)
                        continue;
                    Logger.Log("Terminating Robot[" + robot.Name + "]...");
                    robot?.Disconnect();                    
                }
                catch (Exception err)
                {
                    // A failing disconnect is logged and the loop goes on with the next robot.
                    Logger.Error(err.Message);
                    Logger.Debug(err.StackTrace);
                }

                Logger.Log("All robot terminated");
            }
        }

        public IEnumerator<IRobotController> GetEnumerator()
        {
            foreach (IRobotController robot in _robots) yield return robot;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    }

}
