/*
 * Provides a clipboard helper and an extension that lets the user drag the left edge of a
 * TableLayoutPanel's last column to resize it. The new width is saved under a registry key. Four
 * mouse handlers share state through captured locals. MouseMove with no drag marks the cursor as
 * on the divider, MouseDown begins a drag there, MouseMove then updates the width, and MouseUp or
 * MouseLeave ends the drag. Each call adds another set of handlers, so call it once per panel.
 */
using LotusAPI;
using System;
using System.CodeDom;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public static class Extensions
    {
        /// <summary>
        /// Clipboard.SetText throws on null or empty text and needs an STA thread.
        /// </summary>
        public static void CopyToClipboard(string text)
        {
            Clipboard.SetText(text);
        }

        public static void SetupManualResizeLastColumn(this TableLayoutPanel tblLayout, int min_width = 100)
        {
            // The key is built from the panel's Name, so panels with the same name share one
            // stored width.
            string key = tblLayout.Name + @"\LastColumnWidth";
            // The last column's current width is the fallback when no value is stored yet.
            int w = Registry.GetIntValue(key, tblLayout.GetColumnWidths()[tblLayout.ColumnCount - 1]);
            tblLayout.ColumnStyles[tblLayout.ColumnCount - 1].Width = w;

            bool is_resizing = false;
            bool is_on_divider = false;
            int startX = 0;
            int startWidth = 0;

            tblLayout.MouseDown += (s, me) =>
            {
                if (me.Button == MouseButtons.Left && is_on_divider)
                {
                    startX = me.X;
                    startWidth = tblLayout.GetColumnWidths()[tblLayout.ColumnCount - 1];
                    is_resizing = true;
                }
            };

            tblLayout.MouseUp += (a, b) =>
            {
                is_resizing = false;
                is_on_divider = false;
                if (tblLayout.Cursor != Cursors.Default)
                    tblLayout.Cursor = Cursors.Default;
            };

            tblLayout.MouseLeave += (a, b) =>
            {
                is_resizing = false;
                is_on_divider = false;
                if (tblLayout.Cursor != Cursors.Default)
                    tblLayout.Cursor = Cursors.Default;
            };

            tblLayout.MouseMove += (s, me) =>
            {
                // The divider hit zone reaches 12 pixels to each side.
                int threshold = 12;
                if (is_resizing)
                {
                    int currentX = me.X;
                    int offset = currentX - startX;
                    // The divider is on the column's left, so dragging left (negative offset)
                    // widens it. Example: startWidth 200 and a move of -20 give 220. The result is
                    // clamped between min_width and two thirds of the panel width, and the upper
                    // cap wins if the two conflict.
                    float r = Math.Min(2 * tblLayout.Width / 3, Math.Max(min_width, startWidth - offset));
                    tblLayout.ColumnStyles[tblLayout.ColumnCount - 1].Width = r;
                    // Written on every move, so the stored width always matches the last drag
                    // position.
                    Registry.SetValue(key, (int)r);
                }
                else
                {
                    // The divider's x is the sum of the widths of all columns before the last.
                    int c = 0;
                    for (int i = 0; i < tblLayout.ColumnCount - 1; i++)
                    {
                        c += tblLayout.GetColumnWidths()[i];
                    }
                    if (Math.Abs(me.X - c) < threshold)
                    {
                        if (tblLayout.Cursor != Cursors.SizeWE)
                            tblLayout.Cursor = Cursors.SizeWE;
                        is_on_divider = true;
                    }
                    else
                    {
                        is_on_divider = false;
                        if (tblLayout.Cursor != Cursors.Default)
                            tblLayout.Cursor = Cursors.Default;
                    }
                }
            };
        }
    }
}
