/*
 * Abstract base for a work process bound to a WorkCell, from which it takes the viewer at
 * construction. Subclasses list their tool names, show a tool in a dock panel and react to input
 * signals by name. Dispose raises DisposingEvent once.
 */
using LotusAPI.Controls;
using System;
using System.Collections.Generic;

namespace WELDEFEN.Common.WorkCell
{
    public abstract class WorkProcessBase : IWorkProcess, IDisposable
    {
        private bool disposedValue;

        public string Name { get; protected set; } = "WorkProcessBase";
        public Version Version { get; protected set; } = new Version(0, 0, 0, 0);
        public string ChangeLog { get; protected set; } = "";
        public SceneViewer Viewer { get; private set; } = null;
        public WorkCell WorkCell { get; private set; } = null;

        public abstract List<string> ToolNames { get; }
        public DockContentWebView2 ResultView { get; set; } = null;

        public abstract void ShowTool(WinFormsUI.Docking.DockPanel dockPanel, string toolName);

        public event EventHandler DisposingEvent = null;

        public abstract void ProcessInputSignal(string signalName);

        public WorkProcessBase(WorkCell workCell)
        {
            WorkCell = workCell;
            // workCell must not be null, since its Viewer is read here.
            Viewer = workCell.Viewer;
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The event is raised only on an explicit Dispose and never from the
                    // finalizer. It fires at most once because disposedValue blocks repeat calls.
                    DisposingEvent?.Invoke(this, EventArgs.Empty);
                }
                disposedValue = true;
            }
        }

        ~WorkProcessBase()
        {
            Dispose(disposing: false);
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
