/*
 * Stores typed values in a point cloud's string info entries by serializing them to JSON, and
 * reads them back the same way.
 */
using LotusAPI;
using LotusAPI.MV;

namespace WELDEFEN.Common.WorkCell
{
    public static class PointcloudExtension
    {
        public static void SetJsonInfo<T>(this Pointcloud pc, string key, T value) => pc.SetInfo(key, value.ToJson().ToString());
        public static T GetJsonInfo<T>(this Pointcloud pc, string key) => Json.FromString(pc.GetInfo(key)).Read<T>();
    }
}
