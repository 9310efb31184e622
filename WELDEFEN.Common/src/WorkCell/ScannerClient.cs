/*
 * Gets a point cloud from a remote scanner service over the connection that HwClientBase provides.
 * It connects, sends a "Scan" JSON request, checks the response, and decodes the response's data
 * buffer into a Pointcloud. An overload reads the robot's current pose first and attaches it to
 * the cloud as "RobotPose".
 */
using LotusAPI;
using LotusAPI.MV;
using LotusAPI.OS;
using LotusAPI.Robotics;
using System;
using System.Threading.Tasks;

namespace WELDEFEN.Common.WorkCell
{
    /// <summary>
    /// 用于与远程的3D扫描器通信并获取扫描结果的客户端类，它通过TCP连接进行通信，
	/// 在发送扫描命令后等待响应，并根据需要结合机器人位姿丰富结果
    /// </summary>
    public class ScannerClient : HwClientBase
    {
        public ScannerClient(string name) : base(name) { }
        
        #region 通用 TCP 异步通讯重构
      

        /// <summary>
        /// 执行扫描并获取点云
        /// </summary>
        public async Task<Pointcloud> Scan(int timeout_ms = 20000)
        {
            // 1. 连接设备
            await TryConnectAsync(timeout_ms).ConfigureAwait(false);

            // 2. 一键发送
            var response = await _client.SendAsync(new JsonRequest("Scan"), timeout_ms).ConfigureAwait(false);

            // 3. 校验
            JsonResponse.ThrowIfFailedOrNoData(response);

            return new Pointcloud(GObject.Decode(response.Data.Buffer));
        }
        #endregion

        /// <summary>
        /// 扫描并记录机器人Pose
        /// </summary>
        public async Task<Pointcloud> Scan(RobotClient robot_client, int timeout_ms=20000)
        {
            // The pose is read before the scan starts, with its own fixed 3000 ms timeout. That
            // timeout does not depend on timeout_ms.
            RobotPoseEx pose = await robot_client.GetCurrentPose(3000).ConfigureAwait(false);
            Pointcloud pc = await Scan(timeout_ms).ConfigureAwait(false);
            pc.SetJsonInfo("RobotPose", pose);
            return pc;
        }
    }
}
