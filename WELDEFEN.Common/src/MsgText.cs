/*
 * Shared message strings with English defaults. Localize replaces Resource.Txt with an instance
 * from TypeUtils.GetStringResource_, so later reads, such as those in CameraManager, see the new
 * strings.
 */
using LotusAPI;

namespace WELDEFEN.Common
{
    public class MsgText
    {
        public string Msg_UpdatingCounter = "Updating counter...";
        public string Msg_TerminatingCamera = "Terminating camera...";
        public string Msg_InitializingCamera = "Intitializing camera...";
        public string Err_InvalidCameraSettingFile = "Invalid camera setting file";
    }

    public static class Resource
    {
        public static MsgText Txt = new MsgText();
        public static void Localize()
        {
            Txt = TypeUtils.GetStringResource_<MsgText>();
        }
    }
}
