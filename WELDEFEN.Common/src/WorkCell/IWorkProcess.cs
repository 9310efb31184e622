using System.Collections.Generic;
using WinFormsUI.Docking;

namespace WELDEFEN.Common.WorkCell
{
    /// <summary>
    /// Add(-20.231103) for Generic Common Set...
    /// </summary>
    public interface IWorkProcess
    {
        void ShowTool(DockPanel dockPanel, string toolName);
        void ProcessInputSignal(string signalName);
        /// <summary>
        /// Returns a List, so callers get a mutable collection of tool names rather than a
        /// read-only view.
        /// </summary>
        List<string> ToolNames { get; }
    }
}
