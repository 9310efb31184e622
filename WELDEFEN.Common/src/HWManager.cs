/*
 * Declares the IHWManager contract and an abstract base whose SettingFile starts empty and whose
 * non-virtual Init and Terminate do nothing.
 */
namespace WELDEFEN.Common
{
    public abstract class HWManagerBase : IHWManager
    {
        public string SettingFile { get; set; } = "";
        public void Init()
        {
        }
        public void Terminate()
        {
        }
    }

    interface IHWManager
    {
        string SettingFile { get; set; }
        void Init();
        void Terminate();
    }
}
