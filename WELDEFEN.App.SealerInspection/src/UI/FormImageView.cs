/*
 * Lists the images of one result folder and shows the selected one. ShowResult rebuilds the list
 * and selects the first entry, and the list's selection handler loads that file into the image
 * view through ShowImage.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LotusAPI;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// Result viewer: lists result.jpg, screenshot.jpg and Inspect/*.jpg of one result folder and
    /// shows the selected image. One instance is shown again and again, so closing only hides it.
    /// </summary>
    public class FormImageView : Form
    {
        ListBox m_lbFiles = new ListBox();
        WELDEFEN.UIControls.ImageView m_view = new WELDEFEN.UIControls.ImageView();
        /// <summary>
        /// Folder that the listed names are relative to; ShowResult sets it before the list is
        /// filled.
        /// </summary>
        string m_dir = "";

        public FormImageView()
        {
            Text = "검사 결과";
            BackColor = PageStyle.Back;
            Size = new Size(1024, 720);
            StartPosition = FormStartPosition.CenterScreen;

            m_lbFiles.Dock = DockStyle.Left;
            m_lbFiles.Width = 240;
            m_lbFiles.Font = PageStyle.Font;
            m_lbFiles.BorderStyle = BorderStyle.None;
            m_lbFiles.BackColor = PageStyle.Content;
            m_lbFiles.ForeColor = PageStyle.Text;
            m_lbFiles.SelectedIndexChanged += (o, e) => ShowImage(m_lbFiles.SelectedItem as string);

            m_view.Dock = DockStyle.Fill;
            m_view.ContentBackColor = PageStyle.Content;
            m_view.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;

            Controls.Add(m_view);
            Controls.Add(m_lbFiles);

            FormClosing += (o, e) =>
            {
                // Only a user close is turned into hiding, so the program can still exit.
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Hide();
            };
        }

        public void ShowResult(string resultDir)
        {
            m_dir = resultDir;
            Text = "검사 결과 - " + resultDir;
            m_lbFiles.Items.Clear();
            // The two fixed images come first, each only if present, then the Inspect folder's
            // .jpg files in name order.
            foreach (var name in new[] { "result.jpg", "screenshot.jpg" })
            {
                if (File.Exists(Path.Combine(resultDir, name))) m_lbFiles.Items.Add(name);
            }
            string inspect_dir = Path.Combine(resultDir, "Inspect");
            if (Directory.Exists(inspect_dir))
            {
                foreach (var file in Directory.GetFiles(inspect_dir, "*.jpg").OrderBy(x => x))
                    m_lbFiles.Items.Add("Inspect/" + Path.GetFileName(file));
            }

            // Selecting the first entry loads it through the selection handler; an empty list
            // clears the view instead.
            if (m_lbFiles.Items.Count > 0) m_lbFiles.SelectedIndex = 0;
            else ShowImage(null);
            // A form already on screen is brought to the front; a hidden one stays hidden.
            if (Visible) Activate();
        }

        private void ShowImage(string name)
        {
            try
            {
                // The old image is detached from the view before it is disposed, so the view never
                // holds a disposed bitmap.
                var old = m_view.Image;
                m_view.Image = null;
                old?.Dispose();
                if (name == null) return;
                // Loaded through a copy so the file is not kept locked.
                using (var bmp = new Bitmap(Path.Combine(m_dir, name)))
                    m_view.Image = new Bitmap(bmp);
            }
            catch (Exception ex)
            {
                // A missing or unreadable file is logged and leaves the view empty, since the old
                // image was already removed.
                Logger.Error(ex.Message);
            }
        }
    }
}
