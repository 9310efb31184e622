/*
 * Draws inspection results onto an Abeo canvas through its DrawingEngine as a flow of title lines
 * and colored tables. Each Add method writes its title in FontText, switches to FontTable, builds
 * a DataTable for its item type and works out a pass flag per row. It then hands the table to
 * Painter.Table with a dictionary of per-cell styles keyed by row and column: value cells get a
 * clone of a bounded template style, and the Res cell gets the OK or NG style. Every drawing
 * method returns at once when Canvas is null, and Clear restarts the painter before a new set of
 * tables is appended. The nested item classes carry the values and thresholds that the list
 * overloads read.
 */
using Abeo.Controls;
using Abeo.Controls.Design;
using LotusAPI;
using LotusAPI.Data;
using LotusAPI.Math;
using LotusAPI.Robotics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    /// <summary>
    /// Holds display settings plus the target Canvas. Each Add call reads the color and font
    /// properties afresh, so a change takes effect on the next drawing pass.
    /// </summary>
    [JsonSerializable]
    public class ResultRenderer
    {
        #region Properites

        /// <summary>
        /// The color properties appear under WELDEFEN in a property grid and are edited with the
        /// palette editor. ColorText colors every title line.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorText { get; set; } = SolarizedColor.Base2;
        /// <summary>
        /// Header back and fore colors feed the headerStyle built anew for each Table call.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorHeaderBack { get; set; } = SolarizedColor.Base02;
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorHeaderFore { get; set; } = SolarizedColor.Base2;
        /// <summary>
        /// ColorCellBack is the normal cell background. It is also passed as the second color of
        /// the OK and NG result styles, so it becomes the text color of the Res cell.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorCellBack { get; set; } = SolarizedColor.Base03;
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorCellFore { get; set; } = SolarizedColor.Base2;
        /// <summary>
        /// Third color of the bounded template style cs. Every per-column value style is cloned
        /// from that template.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorCellForeNG { get; set; } = NiceColor.Alizarin;
        /// <summary>
        /// Fill colors for the Res cell, chosen by each row's pass flag.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorCellBackOK { get; set; } = NiceColor.Emerald;
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorCellBackNG { get; set; } = NiceColor.Alizarin;
        /// <summary>
        /// Border color passed to every Table call, which all use thickness 2.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorCellBorder { get; set; } = SolarizedColor.Base01;
        /// <summary>
        /// Selected for titles before each table and also by Clear.
        /// </summary>
        [Category("WELDEFEN")]
        public Font FontText { get; set; } = new Font("Consolas", 16, FontStyle.Bold);
        /// <summary>
        /// Selected just before each table and left active afterward, which is why every Add method
        /// sets FontText again before writing its title.
        /// </summary>
        [Category("WELDEFEN")]
        public Font FontTable { get; set; } = new Font("Consolas", 14, FontStyle.Bold);
        /// <summary>
        /// With Canvas left null, every drawing method below does nothing.
        /// </summary>
        public Abeo.Controls.Canvas Canvas { get; set; } = null;
        /// <summary>
        /// Follows Canvas and is null whenever Canvas is null, so each method tests Canvas before
        /// touching it.
        /// </summary>
        public DrawingEngine Painter { get => Canvas?.Painter; }

        #endregion Properites

        #region Methods

        /// <summary>
        /// Restarts drawing through Painter.Begin with the canvas background and the values 6, 6,
        /// then selects FontText. The Add methods append to whatever the painter already holds, so
        /// call this first when redrawing a fresh set.
        /// </summary>
        public void Clear()
        {
            if (Canvas == null) return;

            Painter.Begin(Canvas.BackColor, 6, 6);
            Painter.SetFont(FontText);
        }

        /// <summary>
        /// Forwards to Painter.LineBreak, behind the same Canvas check as the other methods.
        /// </summary>
        public void AddLineBreak()
        {
            if (Canvas == null) return;

            Painter.LineBreak();
        }

        /// <summary>
        /// Draws a table the caller has already filled, without a style dictionary, so every body
        /// cell uses the plain cellStyle. Set show_header to false to hide the column names.
        /// </summary>
        public void AddTable(string title, DataTable dt, bool show_header = true)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(title, ColorText);

            painter.SetFont(FontTable);
            painter.Table(dt, ColorCellBorder, show_header: show_header, thickness: 2,
                headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                mouseCallback: ctx =>
                {
                    // The lambda captures the caller's DataTable, so a click copies the table's
                    // contents at click time, with "," given explicitly as the separator.
                    if (ctx.MouseEvent.Type == MouseEventType.Click)
                    {
                        Extensions.CopyToClipboard(dt.ToCsv(","));
                        MessageBox.Show("Table copied to clipboard!");
                    }
                    else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                    {
                        // On a refresh event a magenta outline is drawn around this table's
                        // bounds. The using block disposes the pen after each draw.
                        using (var mag = new Pen(Color.Magenta))
                            ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                    }
                });


        }

        /// <summary>
        /// Shows one row per ShiftItem: the pose decoded from its matrix, colored per axis against
        /// its Limit, followed by an OK/NG result cell.
        /// </summary>
        public void AddTable(string title, List<ShiftItem> items)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(title, ColorText);

            DataTable dt;
            painter.SetFont(FontTable);
            // Built in the same back/fore order as headerStyle, so the Res cell is filled with the
            // OK or NG color and its text is drawn in ColorCellBack.
            var ok_style = new CellStyle(
                ColorCellBackOK, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);
            var ng_style = new CellStyle(
                ColorCellBackNG, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);

            // Template style carrying the range -1..1 and three colors. It is never drawn as is;
            // MakeClone copies it with the real bounds for each value cell.
            var cs = new CellStyle(
                -1, 1,
                ColorCellBack, ColorCellFore, ColorCellForeNG);


            // Column order fixes the indexes used as style keys: 0 Name, 1 to 6 for the pose axes,
            // 7 Res.
            dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("X", typeof(double));
            dt.Columns.Add("Y", typeof(double));
            dt.Columns.Add("Z", typeof(double));
            dt.Columns.Add("rX", typeof(double));
            dt.Columns.Add("rY", typeof(double));
            dt.Columns.Add("rZ", typeof(double));
            dt.Columns.Add("Res", typeof(string));

            // Keys are Point(row, column), with X as the DataTable row and Y as the column. Name
            // in column 0 gets no entry and falls back to cellStyle.
            var style_dict = new Dictionary<Point, CellStyle>();

            for (int r = 0;r < items.Count;r++)
            {
                var item = items[r];

                var limit = item.Limit;
                // A null Matrix is replaced by the identity, so the row still gets a pose to show
                // and check.
                var pose = new RobotPose(item.Matrix ?? Matrix44d.Identity);
                // IsInLimit judges the whole pose for the Res cell, while the clones below only
                // color each axis value against its own pair of bounds.
                var ok = limit.IsInLimit(pose);

                dt.Rows.Add(item.Name,
                    pose.X, pose.Y, pose.Z, pose.Rx, pose.Ry, pose.Rz,
                    ok ? "OK" : "NG");

                // Here r matches the DataTable row because each item adds exactly one row.
                style_dict.Add(new Point(r, 1), cs.MakeClone(limit.X_min, limit.X_max));
                style_dict.Add(new Point(r, 2), cs.MakeClone(limit.Y_min, limit.Y_max));
                style_dict.Add(new Point(r, 3), cs.MakeClone(limit.Z_min, limit.Z_max));
                style_dict.Add(new Point(r, 4), cs.MakeClone(limit.Rx_min, limit.Rx_max));
                style_dict.Add(new Point(r, 5), cs.MakeClone(limit.Ry_min, limit.Ry_max));
                style_dict.Add(new Point(r, 6), cs.MakeClone(limit.Rz_min, limit.Rz_max));
                style_dict.Add(new Point(r, 7), ok ? ok_style : ng_style);
            }

            painter.Table(
                dt, ColorCellBorder, thickness: 2,
                headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                styleDictionary: style_dict,
                mouseCallback: ctx =>
                {
                    if (ctx.MouseEvent.Type == MouseEventType.Click)
                    {
                        Extensions.CopyToClipboard(dt.ToCsv());
                        MessageBox.Show("Table copied to clipboard!");
                    }
                    else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                    {
                        using (var mag = new Pen(Color.Magenta))
                            ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                    }
                });
        }

        /// <summary>
        /// An item passes when Fitness &lt;= MaxFit and Overlap &gt;= MinOvl, and both tests are
        /// inclusive. Example: Fitness 0.30 with MaxFit 0.30 passes, but Overlap 0.80 with MinOvl
        /// 0.85 fails, so the row shows NG.
        /// </summary>
        public void AddTable(string title, List<FitOvlItem> items)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(title, ColorText);

            DataTable dt;
            painter.SetFont(FontTable);
            var ok_style = new CellStyle(
                ColorCellBackOK, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);
            var ng_style = new CellStyle(
                ColorCellBackNG, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);

            var cs = new CellStyle(
                -1, 1,
                ColorCellBack, ColorCellFore, ColorCellForeNG);

            dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Fit", typeof(double));
            dt.Columns.Add("Ovl", typeof(double));
            dt.Columns.Add("Res", typeof(string));

            var style_dict = new Dictionary<Point, CellStyle>();

            for (int r = 0; r < items.Count; r++)
            {
                var item = items[r];

                // Columns are 1 Fit, 2 Ovl and 3 Res, matching the style keys below.
                var ok = (item.Fitness <= item.MaxFit) && (item.Overlap >= item.MinOvl);


                dt.Rows.Add(item.Name,
                    item.Fitness, item.Overlap,
                    ok ? "OK" : "NG");

                // Fitness has only an upper bound, so its clone uses negative infinity as the
                // lower bound. Overlap has only a lower bound, so it uses positive infinity above.
                // This mirrors the one-sided tests in ok.
                style_dict.Add(new Point(r, 1), cs.MakeClone(Double.NegativeInfinity, item.MaxFit));
                style_dict.Add(new Point(r, 2), cs.MakeClone(item.MinOvl, Double.PositiveInfinity));
                style_dict.Add(new Point(r, 3), ok ? ok_style : ng_style);
            }


            painter.Table(
                dt, ColorCellBorder, thickness: 2,
                headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                styleDictionary: style_dict,
                mouseCallback: ctx =>
                {
                    if (ctx.MouseEvent.Type == MouseEventType.Click)
                    {
                        Extensions.CopyToClipboard(dt.ToCsv());
                        MessageBox.Show("Table copied to clipboard!");
                    }
                    else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                    {
                        using (var mag = new Pen(Color.Magenta))
                            ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                    }
                });
        }

        /// <summary>
        /// An item passes only when both Angle &lt;= MaxAngle and Deviation &lt;= MaxDeviation,
        /// inclusive.
        /// </summary>
        public void AddTable(string title, List<PinItem> items)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(title, ColorText);

            DataTable dt;
            painter.SetFont(FontTable);
            var ok_style = new CellStyle(
                ColorCellBackOK, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);
            var ng_style = new CellStyle(
                ColorCellBackNG, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);

            var cs = new CellStyle(
                -1, 1,
                ColorCellBack, ColorCellFore, ColorCellForeNG);

            dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Devi", typeof(double));
            dt.Columns.Add("Angle", typeof(double));
            dt.Columns.Add("Res", typeof(string));

            var style_dict = new Dictionary<Point, CellStyle>();

            for (int r = 0; r < items.Count; r++)
            {
                var item = items[r];

                // Deviation is column 1 and Angle is column 2, so the style keys below pair column
                // 1 with MaxDeviation and column 2 with MaxAngle.
                var ok = (item.Angle <= item.MaxAngle) && (item.Deviation <= item.MaxDeviation);


                dt.Rows.Add(item.Name,
                    item.Deviation, item.Angle,
                    ok ? "OK" : "NG");

                // Both values are upper bounds only, so each clone gets negative infinity as its
                // lower bound.
                style_dict.Add(new Point(r, 1), cs.MakeClone(Double.NegativeInfinity, item.MaxDeviation));
                style_dict.Add(new Point(r, 2), cs.MakeClone(Double.NegativeInfinity, item.MaxAngle));
                style_dict.Add(new Point(r, 3), ok ? ok_style : ng_style);
            }


            painter.Table(
                dt, ColorCellBorder, thickness: 2,
                headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                styleDictionary: style_dict,
                mouseCallback: ctx =>
                {
                    if (ctx.MouseEvent.Type == MouseEventType.Click)
                    {
                        Extensions.CopyToClipboard(dt.ToCsv());
                        MessageBox.Show("Table copied to clipboard!");
                    }
                    else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                    {
                        using (var mag = new Pen(Color.Magenta))
                            ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                    }
                });
        }


        /// <summary>
        /// Chooses between a ten-column pose-plus-fit layout and a four-column fit-only layout for
        /// the whole list, then styles it like the other tables.
        /// </summary>
        public void AddResultTable(string title, List<ResultItem> results)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(title, ColorText);

            DataTable dt;
            painter.SetFont(FontTable);
            var ok_style = new CellStyle(
                ColorCellBackOK, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);
            var ng_style = new CellStyle(
                ColorCellBackNG, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);

            var cs = new CellStyle(
                -1, 1,
                ColorCellBack, ColorCellFore, ColorCellForeNG);

            // A single item with a Matrix switches the entire table to the pose layout. Items
            // without one then show the identity pose.
            var used_shift = results.Any(r => r.Matrix != null);
            // Bounds of -1..1 on all six axes, applied to any item whose Limit is null.
            var global_limit = new ShiftLimit(
                -1, 1,
                -1, 1,
                -1, 1,
                -1, 1,
                -1, 1,
                -1, 1);

            if (used_shift)
            {
                dt = new DataTable();
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("X", typeof(double));
                dt.Columns.Add("Y", typeof(double));
                dt.Columns.Add("Z", typeof(double));
                dt.Columns.Add("rX", typeof(double));
                dt.Columns.Add("rY", typeof(double));
                dt.Columns.Add("rZ", typeof(double));
                dt.Columns.Add("Fit", typeof(double));
                dt.Columns.Add("Ovl", typeof(double));
                dt.Columns.Add("Res", typeof(string));

                var style_dict = new Dictionary<Point, CellStyle>();

                for (int r = 0; r < results.Count; r++)
                {
                    var item = results[r];

                    // The same limit feeds both the pass test and the per-axis coloring, so the
                    // two agree for each item.
                    var limit = item.Limit ?? global_limit;
                    var offset = item.Offset;

                    var pose = new RobotPose(item.Matrix ?? Matrix44d.Identity);
                    var fit_ovl = (item.Fitness <= item.MaxFit) && (item.Overlap >= item.MinOvl);

                    // The pose must be within the limit and the fit/overlap tests must both pass
                    // for OK.
                    var ok = limit.IsInLimit(pose) && fit_ovl;

                    // The row index is read from Rows.Count before adding, not taken from r,
                    // because OFFSET rows push later items down. Example: item A has an offset and
                    // item B does not. A lands on row 0, its OFFSET on row 1 and B on row 2. Using
                    // r = 1 for B would style the OFFSET row instead.
                    var row = dt.Rows.Count;
                    dt.Rows.Add(item.Name,
                        pose.X, pose.Y, pose.Z, pose.Rx, pose.Ry, pose.Rz,
                        item.Fitness, item.Overlap,
                        ok ? "OK" : "NG");

                    // The OFFSET row supplies only seven values, so its Fit, Ovl and Res cells
                    // stay empty (DBNull). It gets no style entries and uses the plain cellStyle.
                    if (offset != null)
                    {
                        var o = offset;
                        dt.Rows.Add("OFFSET",
                            o.DX, o.DY, o.DZ, o.DRx, o.DRy, o.DRz);
                    }

                    style_dict.Add(new Point(row, 1), cs.MakeClone(limit.X_min, limit.X_max));
                    style_dict.Add(new Point(row, 2), cs.MakeClone(limit.Y_min, limit.Y_max));
                    style_dict.Add(new Point(row, 3), cs.MakeClone(limit.Z_min, limit.Z_max));
                    style_dict.Add(new Point(row, 4), cs.MakeClone(limit.Rx_min, limit.Rx_max));
                    style_dict.Add(new Point(row, 5), cs.MakeClone(limit.Ry_min, limit.Ry_max));
                    style_dict.Add(new Point(row, 6), cs.MakeClone(limit.Rz_min, limit.Rz_max));
                    // Fit and Ovl in columns 7 and 8 get the same one-sided bounds as in the
                    // FitOvlItem table.
                    style_dict.Add(new Point(row, 7), cs.MakeClone(Double.NegativeInfinity, item.MaxFit));
                    style_dict.Add(new Point(row, 8), cs.MakeClone(item.MinOvl, Double.PositiveInfinity));
                    style_dict.Add(new Point(row, 9), ok ? ok_style : ng_style);
                }

                painter.Table(
                    dt, ColorCellBorder, thickness: 2,
                    headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                    cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                    styleDictionary: style_dict,
                    mouseCallback: ctx =>
                    {
                        if (ctx.MouseEvent.Type == MouseEventType.Click)
                        {
                            Extensions.CopyToClipboard(dt.ToCsv());
                            MessageBox.Show("Table copied to clipboard!");
                        }
                        else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                        {
                            using (var mag = new Pen(Color.Magenta))
                                ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                        }
                    });
            }
            else
            {
                // No item has a matrix here, so only fit and overlap are shown. Each item adds one
                // row, so r is the row index.
                dt = new DataTable();
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("Fit", typeof(double));
                dt.Columns.Add("Ovl", typeof(double));
                dt.Columns.Add("Res", typeof(string));

                var style_dict = new Dictionary<Point, CellStyle>();

                for (int r = 0; r < results.Count; r++)
                {
                    var item = results[r];

                    var ok = (item.Fitness <= item.MaxFit) && (item.Overlap >= item.MinOvl);


                    dt.Rows.Add(item.Name,
                        item.Fitness, item.Overlap,
                        ok ? "OK" : "NG");

                    style_dict.Add(new Point(r, 1), cs.MakeClone(Double.NegativeInfinity, item.MaxFit));
                    style_dict.Add(new Point(r, 2), cs.MakeClone(item.MinOvl, Double.PositiveInfinity));
                    style_dict.Add(new Point(r, 3), ok ? ok_style : ng_style);
                }


                painter.Table(
                    dt, ColorCellBorder, thickness: 2,
                    headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                    cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                    styleDictionary: style_dict,
                    mouseCallback: ctx =>
                    {
                        if (ctx.MouseEvent.Type == MouseEventType.Click)
                        {
                            Extensions.CopyToClipboard(dt.ToCsv());
                            MessageBox.Show("Table copied to clipboard!");
                        }
                        else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                        {
                            using (var mag = new Pen(Color.Magenta))
                                ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                        }
                    });
            }
        }

        /// <summary>
        /// Writes the name, then a one-row Fit/Ovl/Res table on the same line, then a SHIFT pose
        /// table, with an OFFSET row when offset is given. The pose table sits beside the fit table
        /// or after it, depending on same_line.
        /// </summary>
        public void AddResult(string name, RegistrationResult result, double max_fit, double min_ovl,
            ShiftLimit limit, ShiftOffset offset = null,
            bool same_line = true)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(name, ColorText);
            // Keeps the fit table on the title's line.
            painter.SameLine(6);

            painter.SetFont(FontTable);
            var ok_style = new CellStyle(
                ColorCellBackOK, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);
            var ng_style = new CellStyle(
                ColorCellBackNG, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);

            var cs = new CellStyle(
                -1, 1,
                ColorCellBack, ColorCellFore, ColorCellForeNG);


            {
                // This table has no Name column, so Fit, Ovl and Res are columns 0 to 2 and their
                // style keys start at column 0.
                var dt = new DataTable();
                dt.Columns.Add("Fit", typeof(double));
                dt.Columns.Add("Ovl", typeof(double));
                dt.Columns.Add("Res", typeof(string));
                // The Res text and style come from result.OK. The max_fit and min_ovl arguments
                // only set the bounds used to color the Fit and Ovl cells.
                dt.Rows.Add(result.Fitness, result.Overlap, result.OK ? "OK" : "NG");

                painter.Table(dt, ColorCellBorder, thickness: 2,
                    headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                    cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                    styleDictionary: new Dictionary<Point, CellStyle>()
                    {
                        { new Point(0, 0), cs.MakeClone(Double.NegativeInfinity, max_fit) },
                        { new Point(0, 1), cs.MakeClone(min_ovl, Double.PositiveInfinity) },
                        { new Point(0, 2), result.OK ? ok_style : ng_style },
                    },
                    mouseCallback: ctx =>
                    {
                        // Each block declares its own dt, so clicking one of the two tables copies
                        // only that table.
                        if (ctx.MouseEvent.Type == MouseEventType.Click)
                        {
                            Extensions.CopyToClipboard(dt.ToCsv());
                            MessageBox.Show("Table copied to clipboard!");
                        }
                        else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                        {
                            using (var mag = new Pen(Color.Magenta))
                                ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                        }
                    });
            }

            // When same_line is false this call is skipped, and the painter places the shift table
            // by its normal flow instead of beside the fit table.
            if(same_line) painter.SameLine(6);

            {
                var dt = new DataTable();

                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("X", typeof(double));
                dt.Columns.Add("Y", typeof(double));
                dt.Columns.Add("Z", typeof(double));
                dt.Columns.Add("rX", typeof(double));
                dt.Columns.Add("rY", typeof(double));
                dt.Columns.Add("rZ", typeof(double));

                // The pose is built straight from result.Matrix.
                var pose = new RobotPose(result.Matrix);
                dt.Rows.Add("SHIFT", pose.X, pose.Y, pose.Z, pose.Rx, pose.Ry, pose.Rz);

                // The OFFSET row shows the offset deltas beneath the shift and has no style
                // entries of its own.
                if (offset != null)
                {
                    var o = offset;
                    dt.Rows.Add("OFFSET", o.DX, o.DY, o.DZ, o.DRx, o.DRy, o.DRz);
                }

                // Only row 0, the SHIFT row, is keyed, in columns 1 to 6. Name and the OFFSET row
                // use the plain cellStyle.
                painter.Table(dt, ColorCellBorder, thickness: 2,
                    headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                    cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                    styleDictionary: new Dictionary<Point, CellStyle>()
                    {
                        { new Point(0, 1), cs.MakeClone(limit.X_min, limit.X_max) },
                        { new Point(0, 2), cs.MakeClone(limit.Y_min, limit.Y_max) },
                        { new Point(0, 3), cs.MakeClone(limit.Z_min, limit.Z_max) },
                        { new Point(0, 4), cs.MakeClone(limit.Rx_min, limit.Rx_max) },
                        { new Point(0, 5), cs.MakeClone(limit.Ry_min, limit.Ry_max) },
                        { new Point(0, 6), cs.MakeClone(limit.Rz_min, limit.Rz_max) },
                    },
                    mouseCallback: ctx =>
                    {
                    if (ctx.MouseEvent.Type == MouseEventType.Click)
                    {
                            Extensions.CopyToClipboard(dt.ToCsv());
                            MessageBox.Show("Table copied to clipboard!");
                        }
                    else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                    {
                        using (var mag = new Pen(Color.Magenta))
                                ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                    }
                });
            }
        }
        /// <summary>
        /// Reads the thresholds and shift limit from the coarse-to-fine config. The config's offset
        /// is passed only when show_offset is true, and the two tables always share a line.
        /// </summary>
        public void AddResult(string name, RegistrationResult result,
                CoarseToFineRegistrationConfig regConfig, bool show_offset = false)
        {
            AddResult(name, result,
                regConfig.MaxFitness, regConfig.MinOverlap,
                regConfig.ShiftLimit, show_offset ? regConfig.ShiftOffset : null,
                same_line: true);
        }
        /// <summary>
        /// Same as the overload above, reading from a RegistrationConfig.
        /// </summary>
        public void AddResult(string name, RegistrationResult result,
                RegistrationConfig regConfig, bool show_offset = false)
        {
            AddResult(name, result,
                regConfig.MaxFitness, regConfig.MinOverlap,
                regConfig.ShiftLimit, show_offset ? regConfig.ShiftOffset : null,
                same_line: true);
        }

        /// <summary>
        /// Draws the name and then a single SHIFT row beside it, each axis colored against the
        /// limit. There is no fit data and no Res cell.
        /// </summary>
        public void AddResult(string name, Matrix44d matrix, ShiftLimit limit)
        {
            if (Canvas == null) return;

            var painter = Painter;
            painter.SetFont(FontText);
            painter.Text(name, ColorText);
            painter.SameLine(6);

            DataTable dt;
            painter.SetFont(FontTable);
            var ok_style = new CellStyle(
                ColorCellBackOK, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);
            var ng_style = new CellStyle(
                ColorCellBackNG, ColorCellBack,
                textAlignment: CellStyle.FormatAlignCenter);

            var cs = new CellStyle(
                -1, 1,
                ColorCellBack, ColorCellFore, ColorCellForeNG);


            {
                dt = new DataTable();

                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("X", typeof(double));
                dt.Columns.Add("Y", typeof(double));
                dt.Columns.Add("Z", typeof(double));
                dt.Columns.Add("rX", typeof(double));
                dt.Columns.Add("rY", typeof(double));
                dt.Columns.Add("rZ", typeof(double));

                var pose = new RobotPose(matrix);
                dt.Rows.Add("SHIFT", pose.X, pose.Y, pose.Z, pose.Rx, pose.Ry, pose.Rz);

                painter.Table(dt, ColorCellBorder, thickness: 2,
                    headerStyle: new CellStyle(ColorHeaderBack, ColorHeaderFore),
                    cellStyle: new CellStyle(ColorCellBack, ColorCellFore),
                    styleDictionary: new Dictionary<Point, CellStyle>()
                    {
                        { new Point(0, 1), cs.MakeClone(limit.X_min, limit.X_max) },
                        { new Point(0, 2), cs.MakeClone(limit.Y_min, limit.Y_max) },
                        { new Point(0, 3), cs.MakeClone(limit.Z_min, limit.Z_max) },
                        { new Point(0, 4), cs.MakeClone(limit.Rx_min, limit.Rx_max) },
                        { new Point(0, 5), cs.MakeClone(limit.Ry_min, limit.Ry_max) },
                        { new Point(0, 6), cs.MakeClone(limit.Rz_min, limit.Rz_max) },
                    },
                mouseCallback: ctx =>
                {
                    if (ctx.MouseEvent.Type == MouseEventType.Click)
                    {
                        Extensions.CopyToClipboard(dt.ToCsv());
                        MessageBox.Show("Table copied to clipboard!");
                    }
                    else if (ctx.MouseEvent.Type == MouseEventType.Refresh)
                    {
                        using (var mag = new Pen(Color.Magenta))
                            ctx.Graphics.DrawRectangle(mag, ctx.CurrentBounds);
                    }
                });
            }
        }

        #endregion Methods

        /// <summary>
        /// Row source for AddResultTable. A null Matrix marks a fit-only item, a null Limit falls
        /// back to the -1..1 limit there, and a non-null Offset adds an OFFSET row.
        /// </summary>
        public class ResultItem
        {
            public string Name { get; set; }
            public Matrix44d Matrix { get; set; }
            public double Fitness { get; set; }
            public double Overlap { get; set; }
            public double MaxFit { get; set; }
            public double MinOvl { get; set; }
            public ShiftLimit Limit { get; set; }
            public ShiftOffset Offset { get; set; }

            public ResultItem() { }
            public ResultItem(string name, Matrix44d matrix,
                double fitness, double overlap,
                double maxfit, double minovl,
                ShiftLimit limit, ShiftOffset offset = null)
            {
                Name = name;
                Matrix = matrix;
                Fitness = fitness;
                Overlap = overlap;
                MaxFit = maxfit;
                MinOvl = minovl;
                Limit = limit;
                Offset = offset;
            }
            /// <summary>
            /// Leaves Matrix, Limit and Offset null. When every item in a list is built this way,
            /// AddResultTable uses the four-column layout.
            /// </summary>
            public ResultItem(string name,
                double fitness, double overlap,
                double maxfit, double minovl)
            {
                Name = name;
                Fitness = fitness;
                Matrix = null;
                Overlap = overlap;
                MaxFit = maxfit;
                MinOvl = minovl;
                Limit = null;
                Offset = null;
            }

            /// <summary>
            /// Copies the matrix, fitness and overlap from the registration result, and takes the
            /// thresholds and limit separately.
            /// </summary>
            public ResultItem(string name, RegistrationResult result,
                double maxfit, double minovl,
                ShiftLimit limit, ShiftOffset offset = null)
            {
                Name = name;
                Matrix = result.Matrix;
                Fitness = result.Fitness;
                Overlap = result.Overlap;
                MaxFit = maxfit;
                MinOvl = minovl;
                Limit = limit;
                Offset = offset;
            }

            /// <summary>
            /// Always copies the config's ShiftOffset, so AddResultTable adds an OFFSET row
            /// whenever that offset is non-null.
            /// </summary>
            public ResultItem(string name, RegistrationResult result,
                CoarseToFineRegistrationConfig regConfig)
            {
                Name = name;
                Matrix = result.Matrix;
                Fitness = result.Fitness;
                Overlap = result.Overlap;
                MaxFit = regConfig.MaxFitness;
                MinOvl = regConfig.MinOverlap;
                Limit = regConfig.ShiftLimit;
                Offset = regConfig.ShiftOffset;
            }
        }

        /// <summary>
        /// Row source for the fit/overlap AddTable overload, holding both measured values and their
        /// thresholds.
        /// </summary>
        public class FitOvlItem
        {
            public string Name { get; set; }
            public double Fitness { get; set; }
            public double Overlap { get; set; }
            public double MaxFit { get; set; }
            public double MinOvl { get; set; }

            public FitOvlItem() { }
            public FitOvlItem(string name, double fitness, double overlap,
                              double maxfit, double minovl)
            {
                Name = name;
                Fitness = fitness;
                Overlap = overlap;
                MaxFit = maxfit;
                MinOvl = minovl;
            }
        }

        /// <summary>
        /// Row source for the shift AddTable overload, which reads Limit without a fallback of its
        /// own.
        /// </summary>
        public class ShiftItem
        {
            public string Name { get; set; }
            public Matrix44d Matrix { get; set; }
            public ShiftLimit Limit { get; set; }

            public ShiftItem() { }
            public ShiftItem(string name, Matrix44d matrix,
                             ShiftLimit limit = null)
            {
                Name = name;
                Matrix = matrix;
                // Without a limit, the item is judged against bounds of ±1000000000 on X, Y and Z
                // and ±180 on the three rotations. The parameterless constructor leaves Limit
                // null.
                Limit = limit ?? new ShiftLimit(
                    -1000000000, 1000000000,
                    -1000000000, 1000000000,
                    -1000000000, 1000000000,
                    -180, 180,
                    -180, 180,
                    -180, 180);
            }
        }

        /// <summary>
        /// Row source for the pin AddTable overload, where both measured values are checked against
        /// upper bounds only.
        /// </summary>
        public class PinItem
        {
            public string Name { get; set; }
            public double Deviation { get; set; }
            public double Angle { get; set; }
            public double MaxDeviation { get; set; }
            public double MaxAngle { get; set; }

            public PinItem() { }
            public PinItem(string name, double deviation, double angle,
                              double max_deviation, double max_angle)
            {
                Name = name;
                Deviation = deviation;
                Angle = angle;
                // The constructor only stores the values. The pass test runs later, in AddTable.
                MaxAngle = max_angle; MaxDeviation = max_deviation;
            }
        }
    }
}
