/*
 * Saves the non-null cameras among Global.Cam1 and Global.Cam2 as a JSON array of their public
 * instance members. It also connects cameras from such a file, putting the first in Cam1, the
 * second in Cam2, and null in either slot when the array is too short.
 */
using System.Linq;
using System.Reflection;
using LotusAPI;
using LotusAPI.HW;

namespace WELDEFEN.App.SealerInspection.Hardware
{
    /// <summary>
    /// Saves and loads the two cameras of Global.Cam1/Cam2 as the camera_setting.json array.
    /// </summary>
    public static class CameraUtils
    {
        public static void SaveCameraConfig(string path)
        {
            var cams = new[] { Global.Cam1, Global.Cam2 }.Where(x => x != null).ToArray();
            JsonUtils.ToJson(cams, BindingFlags.Instance | BindingFlags.Public).Save(path);
        }

        public static void ConnectCameraFromFile(string path)
        {
            var cams = LotusAPI.HW.Utils.ConnectCameraArray(Json.ReadFromFile(path));
            Global.Cam1 = cams.Length > 0 ? cams[0] : null;
            Global.Cam2 = cams.Length > 1 ? cams[1] : null;
        }
    }
}
