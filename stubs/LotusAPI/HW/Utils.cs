// Stand-in for the outside library LotusAPI (LotusAPI.HW.Utils), written from this project's callers.
using System.Collections.Generic;
using System.Reflection;

namespace LotusAPI.HW
{
    public static class Utils
    {
        // Builds the cameras listed in a camera setting document (a JSON array of camera settings)
        // and connects each; cameras that fail stay in the array, not connected.
        public static CameraDevice[] ConnectCameraArray(Json json)
        {
            var cameras = JsonUtils.Read<List<CameraDevice>>(json, BindingFlags.Instance | BindingFlags.Public);
            foreach (var cam in cameras)
                cam.Connect();
            return cameras.ToArray();
        }

        // Shares the link bandwidth among cameras on one network; file cameras share nothing.
        public static void OptimizeBandwidth(CameraDevice[] cameras)
        {
            Logger.Debug("Bandwidth shared by " + cameras.Length + " cameras");
        }
    }
}
