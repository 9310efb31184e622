using System.Windows.Forms;
using LotusAPI;
using LotusAPI.Controls;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// Log page. Its live log view receives every Logger message and is moved by FormMain between
    /// this page and Home's mini-log panel.
    /// </summary>
    public class LogUI : UserControl
    {
        public LogView LogView { get; } = new LogView();

        public LogUI()
        {
            BackColor = PageStyle.Back;
            LogView.Dock = DockStyle.Fill;
            LogView.Font = PageStyle.Font;
            LogView.BackColor = PageStyle.Content;
            Controls.Add(LogView);
            Logger.Add(new LogViewLogger(LogView));
        }
    }
}
