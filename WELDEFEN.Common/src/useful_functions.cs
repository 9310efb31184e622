/*
 * Provides extension helpers that scan a point cloud and tag it with the robot pose, plus a
 * hardware status poll that drives a status bar, an alarm dialog and PLC outputs. Both Scan
 * overloads check the scanner and hand-eye system, take one scan, move it into the frame chosen by
 * TargetCoordEnum, and store the pose and frame in the cloud's info so GetRobotPose can read the
 * pose back later. The two UpdateHwStatus overloads share one static busy flag, so a call made
 * while another is still running returns at once without doing anything. Each pass folds
 * per-device disconnection into one flag and a 16-bit field that it sends to the PLC.
 */
using Abeo.Controls.ZeroCode;
using LotusAPI;
using LotusAPI.Controls.Dialogs;
using LotusAPI.Data;
using LotusAPI.HW;
using LotusAPI.Math;
using LotusAPI.MV;
using LotusAPI.Robotics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WELDEFEN.Common
{
	/// <summary>
	/// Output frame for Scan: BASE, UF and CC pick the matching HandEyeSystem transform, while LZ
	/// falls through to the else branch and returns the cloud as the scanner produced it.
	/// </summary>
	public enum TargetCoordEnum
	{
		LZ = 0,
		BASE = 1,
		UF = 2,
		CC = 3
	}

	public static class Utils
	{


        /// <summary>
        /// 로봇 UF의 중심만 변경하고 새로운 핸드아이를 생성합니다.
        /// - 핸드아이 영상에서 스캔한 포인트를 로봇에 전달하려면 
        /// 로봇 UF를 감지하는 핸드아이 영상의 중심(group_jig.Findpoints의 중심)으로 설정해야 합니다.
        /// </summary>
        /// <param name="base_he">for_grab일 때의 베이스 핸드아이를 넘겨줍니다.</param>
        /// <param name="new_uf_cen">새로운 로봇 UF중심을 넘겨줍니다.</param>
        public static LotusAPI.Robotics.HandEyeSystem CreateWithNewUFCenter(this LotusAPI.Robotics.HandEyeSystem base_he, LotusAPI.Math.Point3f new_uf_cen)
		{
			// 그랩에서 얻은 포인트클라우드를 전달하려면 UF 오프셋을
			// 그랩 포인트를 검출하는 영상의 중심으로 설정해줘야 합니다.
			LotusAPI.Robotics.HandEyeSystem hec = base_he.Clone();
			// The x and y points keep their offsets from the old origin, so the frame's
			// orientation is unchanged and only its origin moves; e.g. old origin (10,0,0) and xx
			// point (110,0,0) with new_uf_cen (5,5,0) give an xx point of (105,5,0). The
			// differences are taken from hec before SetUF runs, because arguments are evaluated
			// before the call.
			hec.SetUF(LotusAPI.Robotics.UFRefFrame.UFOrigBase, new_uf_cen, new_uf_cen + (hec.UFxxBase - hec.UForgBase), new_uf_cen + (hec.UFxyBase - hec.UForgBase));
			hec.EnableUF = true;
			hec.Init();
			return hec;
		}

		/// <summary>
		/// Reads the robot pose itself rather than taking it from the caller; every failed check,
		/// null scan or exception ends in a null return, with errors logged except for a null scan.
		/// </summary>
		public static LotusAPI.MV.Pointcloud Scan(this LotusAPI.MV.AbeoScan scanner, LotusAPI.Robotics.IRobotController robot, LotusAPI.Robotics.HandEyeSystem handeye, TargetCoordEnum coord)
		{
			LotusAPI.MV.Pointcloud cloud = null;
			try
			{
				if (!scanner.IsConnected)
				{
					LotusAPI.Logger.Error($"[{scanner.Name}] Scanner is not connected!");
					return null;
				}

				if (handeye == null)
				{
					Logger.Error("Hand-eye system is null!");
					return null;
				}

				// A robot is needed only for an on-arm hand-eye with a non-LZ target; otherwise
				// the robot argument may be null or disconnected.
				bool is_at_arm = (handeye.HandEyeConfig == LotusAPI.Robotics.HandEyeConfig.OnTheArm);

				if (is_at_arm && coord != TargetCoordEnum.LZ)
				{
					if (robot == null)
					{
						LotusAPI.Logger.Error("Robot is null!");
						return null;
					}

					if (!robot.IsConnected)
					{
						LotusAPI.Logger.Error($"[{robot.Name}] Robot is not connected");
						return null;
					}
				}

				LotusAPI.MV.Pointcloud orig_pc = scanner.Scan();
				if (orig_pc == null)
				{
					return null;
				}


				// The default-constructed pose is what gets used, and recorded, whenever the live
				// pose is not read.
				LotusAPI.Robotics.RobotPose pose = new LotusAPI.Robotics.RobotPose();
				if (is_at_arm && coord != TargetCoordEnum.LZ)
				{
					// The pose is read after scanner.Scan() returns, so it is the robot's position
					// once the scan has finished.
					pose = robot.GetCurrentPose().Pose;
				}

				if (coord == TargetCoordEnum.BASE)
					cloud = handeye.EyeToBase(orig_pc, pose.Matrix);
				else if (coord == TargetCoordEnum.UF)
					cloud = handeye.EyeToUF(orig_pc, pose.Matrix);
				else if (coord == TargetCoordEnum.CC)
					cloud = handeye.EyeToCC(orig_pc, pose.Matrix);
				else
					cloud = orig_pc;

				// scan 기록용
				cloud.SetInfo("RobotPose", pose.ToSimpleString(4));
				// Pose and frame are stored as text, with the pose written to four decimals;
				// GetRobotPose parses the "RobotPose" entry back.
				cloud.SetInfo("Coord", coord.ToString());
				return cloud;
			}
			catch (System.Exception e)
			{
				// Only the message is logged, and control falls through to the null return.
				LotusAPI.Logger.Error(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Takes the pose from the caller instead of a robot. Unlike the other overload, an on-arm
		/// hand-eye requires robot_pose for every target frame, LZ included.
		/// </summary>
		public static LotusAPI.MV.Pointcloud Scan(this LotusAPI.MV.AbeoScan scanner, LotusAPI.Robotics.RobotPose robot_pose, LotusAPI.Robotics.HandEyeSystem handeye, TargetCoordEnum coord)
		{
			LotusAPI.MV.Pointcloud cloud = null;
			try
			{
				if (!scanner.IsConnected)
				{
					LotusAPI.Logger.Error($"[{scanner.Name}] Scanner is not connected!");
					return null;
				}

				if (handeye == null)
				{
					Logger.Error("Hand-eye system is null!");
					return null;
				}

				if (handeye.HandEyeConfig == LotusAPI.Robotics.HandEyeConfig.OnTheArm && robot_pose == null)
				{
					Logger.Error("Robot pose is null!");
					return null;
				}
				

				LotusAPI.MV.Pointcloud orig_pc = scanner.Scan();
				if (orig_pc == null)
				{
					return null;
				}

				// A null pose is allowed here only when the hand-eye is not on the arm, and then
				// the default pose stands in.
				LotusAPI.Robotics.RobotPose pose = robot_pose ?? new LotusAPI.Robotics.RobotPose(); ;

				if (coord == TargetCoordEnum.BASE)
					cloud = handeye.EyeToBase(orig_pc, pose.Matrix);
				else if (coord == TargetCoordEnum.UF)
					cloud = handeye.EyeToUF(orig_pc, pose.Matrix);
				else if (coord == TargetCoordEnum.CC)
					cloud = handeye.EyeToCC(orig_pc, pose.Matrix);
				else
					cloud = orig_pc;

				// scan 기록용
				cloud.SetInfo("RobotPose", pose.ToSimpleString(4));
				cloud.SetInfo("Coord", coord.ToString());
				return cloud;
			}
			catch (System.Exception e)
			{
				Logger.Error(e.Message);
			}

			return null;
		}

		/// <summary>
		/// <para>스캔에 사용했던 로봇의 포즈를 반환합니다. </para>
		/// </summary>
		public static LotusAPI.Robotics.RobotPose GetRobotPose(this LotusAPI.MV.Pointcloud cloud)
		{
			// Expects the text that Scan wrote under "RobotPose" and passes the first six numbers
			// found, in order, to the RobotPose constructor.
			List<double> pose = RegexUtils.GetRealValues(cloud.GetInfo("RobotPose"));
			return new LotusAPI.Robotics.RobotPose(pose[0], pose[1], pose[2], pose[3], pose[4], pose[5]);
		}


		/// <summary>
		/// Busy flag shared by both UpdateHwStatus overloads; it is set on entry and cleared in
		/// finally.
		/// </summary>
		static bool _is_updating_status = false;
		/// <summary>
		/// Updates one status light per device, optionally shows or hides an alarm listing every
		/// disconnected device, and then reports the combined state to the PLC.
		/// </summary>
		public static void UpdateHwStatus(FlatStatusBar statusbar, bool show_alarm, PLCManager plc_man = null, RobotManager robot_man = null, AbeoScanManager scanner_man = null, CameraManager cam_man = null, LZManager lz_man = null)
		{
			if (_is_updating_status) return;
			_is_updating_status = true;
			try
			{
				bool not_conn_hw_err = false;
				// bit_idx runs across all managers in a fixed order (robots, scanners, cameras,
				// LZ). With 2 robots, 1 scanner and 1 camera, bits 0-1 are the robots, bit 2 the
				// scanner and bit 3 the camera; a null manager shifts the later devices down.
				int bit_idx = 0;
				BitField not_conn_bits = new BitField(16);

				try
				{
					if (robot_man != null)
					{
						// Each manager has its own try, so an exception stops only that manager's
						// loop and is logged. The next manager then continues from whatever
						// bit_idx had reached.
						try
						{
							for (int i = 0; i < robot_man.Count(); i++)
							{
								statusbar.SetStatus($"ROBOT{i}", robot_man.IsConnected(i));
								bool not_conn = !robot_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (scanner_man != null)
					{
						try
						{
							for (int i = 0; i < scanner_man.Count(); i++)
							{
								statusbar.SetStatus($"SCANNER{i}", scanner_man.IsConnected(i));
								bool not_conn = !scanner_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (cam_man != null)
					{
						try
						{
							for (int i = 0; i < cam_man.Count(); i++)
							{
								statusbar.SetStatus($"CAMERA{i}", cam_man.IsConnected(i));
								bool not_conn = !cam_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (lz_man != null)
					{
						try
						{
							for (int i = 0; i < lz_man.Count(); i++)
							{
								statusbar.SetStatus($"LZ{i}", lz_man.IsConnected(i));
								bool not_conn = !lz_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					// The alarm text comes from a second pass that queries IsConnected again. The
					// PLC appears only in the alarm text, not in the bit field or the error flag.
					if (show_alarm)
					{
						StringBuilder sb = new StringBuilder();
						if (plc_man != null)
						{
							if (!plc_man.IsConnected)
								sb.AppendLine("PLC is not connected");
						}

						if (robot_man != null)
						{
							try
							{
								for (int i = 0; i < robot_man.Count(); i++)
								{
									if (!robot_man.IsConnected(i))
										sb.AppendLine($"ROBOT[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}

						if (scanner_man != null)
						{
							try
							{
								for (int i = 0; i < scanner_man.Count(); i++)
								{
									if (!scanner_man.IsConnected(i))
										sb.AppendLine($"SCANNER[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}

						if (cam_man != null)
						{
							try
							{
								for (int i = 0; i < cam_man.Count(); i++)
								{
									if (!cam_man.IsConnected(i))
										sb.AppendLine($"CAMERA[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}

						if (lz_man != null)
						{
							try
							{
								for (int i = 0; i < lz_man.Count(); i++)
								{
									if (!lz_man.IsConnected(i))
										sb.AppendLine($"LZ[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}


						// With show_alarm set, every call either shows the current list or hides
						// the dialog when nothing is disconnected.
						if (sb.Length > 0)
						{
							AlarmDialog.ShowAlarm(sb.ToString(), true, 500);
						}
						else AlarmDialog.HideAlarm();
					}
				}
				catch (Exception ex)
				{
					Logger.Error(ex.Message);
					Logger.Trace(ex.StackTrace);
				}

				// The PLC part sits in its own try, so it still runs if the device part threw, and
				// it uses whatever flag and bits were gathered by then.
				try
				{
					if (plc_man != null)
					{
						statusbar.SetStatus("PLC", plc_man.IsConnected);

						try
						{
							// The combined flag goes to the output pin mapped as "HW_ERR"; if that
							// pin is not in the map, the write is skipped.
							PinInfo pi = plc_man.Plc.PinMap[PinFunc.OUT, "HW_ERR"];
							if (pi != null)
							{
								plc_man.Plc.WriteDOBit(pi.Index, not_conn_hw_err);
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}

						try
						{
                            // The per-device bits go to the memory block named "HW_ERRCODE", which
                            // is written through the manager by name; without such a block nothing
                            // is sent.
                            IPLC.MemoryBlock block = plc_man.Plc.MemoryBlocks.Find(x => x.Name == "HW_ERRCODE");
							if (block != null)
							{
                                block.SetData(not_conn_bits.Data);
                                plc_man.WriteBlock(block.Name, block.Data);
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Error(ex.Message);
					Logger.Trace(ex.StackTrace);
				}
			}
			finally
			{
				_is_updating_status = false;
			}
		}

		/// <summary>
		/// Same as the other overload, except that devices whose manager entry appears in skip_objs
		/// get no status light, are left out of the alarm, and do not set the error flag.
		/// </summary>
		public static void UpdateHwStatus(FlatStatusBar statusbar, bool show_alarm, object[] skip_objs, PLCManager plc_man = null, RobotManager robot_man = null, AbeoScanManager scanner_man = null, CameraManager cam_man = null, LZManager lz_man = null)
		{
			if (_is_updating_status) return;
			_is_updating_status = true;
			try
			{
				bool not_conn_hw_err = false;
				BitField not_conn_bits = new BitField(16);
				int bit_idx = 0;
				// A null skip_objs becomes an empty array so the Contains calls below never see
				// null.
				if (skip_objs == null) skip_objs = new object[] { };

				try
				{
					if (robot_man != null)
					{
						try
						{
							for (int i = 0; i < robot_man.Count();i++)
							{
                                // Entries are matched with Equals, which is reference equality
                                // unless the device type overrides it.
                                if (skip_objs.Contains(robot_man[i]))
                                {
									// A skipped device still uses up its bit position, written as
									// false, so the bit layout matches the other overload and
									// later devices keep their positions.
									not_conn_bits[bit_idx++] = false;
                                    continue;
                                }

								statusbar.SetStatus($"ROBOT{i}", robot_man.IsConnected(i));
								bool not_conn = !robot_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (scanner_man != null)
					{
						try
						{
							for (int i = 0; i < scanner_man.Count(); i++)
							{
								if (skip_objs.Contains(scanner_man[i]))
								{
									not_conn_bits[bit_idx++] = false;
									continue;
								}

                                statusbar.SetStatus($"SCANNER{i}", scanner_man.IsConnected(i));
								bool not_conn = !scanner_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (cam_man != null)
					{
						try
						{
							for (int i = 0; i < cam_man.Count(); i++)
							{
								if (skip_objs.Contains(cam_man[i]))
								{
									not_conn_bits[bit_idx++] = false;
									continue;
								}

								statusbar.SetStatus($"CAMERA{i}", cam_man.IsConnected(i));
								bool not_conn = !cam_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (lz_man != null)
					{
						try
						{
							for (int i = 0; i < lz_man.Count(); i++)
							{
								if (skip_objs.Contains(lz_man[i]))
								{
									not_conn_bits[bit_idx++] = false;
									continue;
								}

								statusbar.SetStatus($"LZ{i}", lz_man.IsConnected(i));
								bool not_conn = !lz_man.IsConnected(i);
								not_conn_hw_err |= not_conn;
								not_conn_bits[bit_idx++] = not_conn;
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}

					if (show_alarm)
					{
						StringBuilder sb = new StringBuilder();
						if (plc_man != null)
						{
							if (!plc_man.IsConnected)
								sb.AppendLine("PLC is not connected");
						}

						if (robot_man != null)
						{
							try
							{
								for (int i = 0; i < robot_man.Count(); i++)
								{
									// The alarm pass skips the same objects, so skipped devices
									// never appear in the message.
									if (skip_objs.Contains(robot_man[i])) continue;
									if (!robot_man.IsConnected(i))
										sb.AppendLine($"ROBOT[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}

						if (scanner_man != null)
						{
							try
							{
								for (int i = 0; i < scanner_man.Count(); i++)
								{
									if (skip_objs.Contains(scanner_man[i])) continue;
									if (!scanner_man.IsConnected(i))
										sb.AppendLine($"SCANNER[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}

						if (cam_man != null)
						{
							try
							{
								for (int i = 0; i < cam_man.Count(); i++)
								{
									if (skip_objs.Contains(cam_man[i])) continue;
									if (!cam_man.IsConnected(i))
										sb.AppendLine($"CAMERA[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}

						if (lz_man != null)
						{
							try
							{
								for (int i = 0; i < lz_man.Count(); i++)
								{
									if (skip_objs.Contains(lz_man[i])) continue;
									if (!lz_man.IsConnected(i))
										sb.AppendLine($"LZ[{i}] is not connected");
								}
							}
							catch (Exception ex)
							{
								Logger.Error(ex.Message);
								Logger.Trace(ex.StackTrace);
							}
						}


						if (sb.Length > 0)
						{
							AlarmDialog.ShowAlarm(sb.ToString(), true, 500);
						}
						else AlarmDialog.HideAlarm();
					}
				}
				catch (Exception ex)
				{
					Logger.Error(ex.Message);
					Logger.Trace(ex.StackTrace);
				}

				try
				{
					if (plc_man != null)
					{
						statusbar.SetStatus("PLC", plc_man.IsConnected);

						try
						{
							PinInfo pi = plc_man.Plc.PinMap[PinFunc.OUT, "HW_ERR"];
							if (pi != null)
							{
								plc_man.Plc.WriteDOBit(pi.Index, not_conn_hw_err);
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}

						try
						{
							IPLC.MemoryBlock block = plc_man.Plc.MemoryBlocks.Find(x => x.Name == "HW_ERRCODE");
							if (block != null)
							{
								block.SetData(not_conn_bits.Data);
								plc_man.WriteBlock(block.Name, block.Data);
							}
						}
						catch (Exception ex)
						{
							Logger.Error(ex.Message);
							Logger.Trace(ex.StackTrace);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Error(ex.Message);
					Logger.Trace(ex.StackTrace);
				}
			}
			finally
			{
				// Clearing the flag in finally lets later calls run even after an unexpected
				// exception.
				_is_updating_status = false;
			}
		}
	}
}
