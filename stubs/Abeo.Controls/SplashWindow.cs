// Stand-in for the outside control library Abeo.Controls (splash dialog), written from this project's callers.
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Abeo.Controls.Dialogs
{
    // Borderless centred splash showing an image (and optional text) while the program's main form is built.
    public static class SplashWindow
    {
        // Shows the splash for at least `ms` milliseconds, creating the T form meanwhile, and returns it.
        public static T CreateForm_<T>(Image image, string text, bool topMost, int ms) where T : Form, new()
        {
            var watch = Stopwatch.StartNew();
            T form;
            using (var splash = new Form())
            {
                splash.FormBorderStyle = FormBorderStyle.None;
                splash.StartPosition = FormStartPosition.CenterScreen;
                splash.ShowInTaskbar = false;
                splash.TopMost = topMost;
                splash.ClientSize = image.Size;
                splash.Paint += (s, e) =>
                {
                    e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                    if (!string.IsNullOrEmpty(text))
                    {
                        var area = new Rectangle(0, image.Height - 40, image.Width, 40);
                        TextRenderer.DrawText(e.Graphics, text, splash.Font, area, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    }
                };
                splash.Show();
                splash.Refresh();

                form = new T();
                while (watch.ElapsedMilliseconds < ms)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                splash.Close();
            }
            return form;
        }
    }
}
