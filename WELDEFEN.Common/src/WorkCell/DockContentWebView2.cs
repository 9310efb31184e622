/*
 * Dockable pane hosting a browser control that renders HTML strings. The browser core is
 * initialized when the pane loads. NavigateToString renders at once if the core is ready, and
 * otherwise holds the HTML in a one-shot handler for the end of initialization. Navigate builds
 * HTML from a WebBuilder and takes the same path.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentWebView2 : WinFormsUI.Docking.DockContent
    {
        public DockContentWebView2()
        {
            InitializeComponent();
            // The browser control cannot paint under Mono (no user32): it stays hidden there.
            if (Type.GetType("Mono.Runtime") != null) webview.Visible = false;
            HideOnClose = true;
            Load += DockContentWebView2_Load;
        }

        private async void DockContentWebView2_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                await webview.EnsureCoreWebView2Async(null, null);
            }
        }
        public void NavigateToString(string html)
        {
            if (webview.CoreWebView2 != null)
                webview.CoreWebView2.NavigateToString(html);
            else
            {
                // The handler is declared before it is assigned so the lambda can unsubscribe
                // itself after the first completion, and a later initialization will not render
                // this stale HTML again.
                EventHandler<CoreWebView2InitializationCompletedEventArgs> onReady = null;
                onReady = (s, e) =>
                {
                    webview.CoreWebView2InitializationCompleted -= onReady;
                    if (e.IsSuccess) webview.CoreWebView2.NavigateToString(html);
                };
                webview.CoreWebView2InitializationCompleted += onReady;
                // Setting Source while the core is null starts initialization, which in turn fires
                // the completion handler above.
                webview.Source = new Uri("about:blank");
            }
        }
        public void Navigate(WebBuilder wb)
        {
            // A null builder is ignored and leaves the current page unchanged.
            if (wb == null) return;
            NavigateToString(wb.Build());
        }
    }
}
