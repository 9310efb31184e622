/*
 * Assembles a complete HTML page as text through chained calls. WebBuilder keeps two buffers, head
 * and body, and appends markup to them as each method runs; Build wraps both in the doctype, html,
 * head and body tags. Div, Table and Svg each hand a fresh inner builder to a callback, then
 * append that builder's rendered string, so nesting follows the order of the calls. SpanStyle and
 * its CellStyle subclass collect CSS properties into inline style strings, and HtmlAttr escapes
 * the values written into attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WELDEFEN.Common
{
    public class WebBuilder
    {
        /// <summary>
        /// Markup for inside &lt;body&gt;, in call order; text given to AddText, P and Script is
        /// appended as given, and only style attributes pass through HtmlAttr.
        /// </summary>
        private readonly StringBuilder _body = new StringBuilder();
        /// <summary>
        /// Markup for inside &lt;head&gt;; the constructor seeds it, and Bg, Margin and Script with
        /// inHead append further blocks after that seed.
        /// </summary>
        private readonly StringBuilder _head = new StringBuilder();

        public WebBuilder()
        {
            _head.AppendLine("<meta charset=\"utf-8\"/>");
            _head.AppendLine("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/>");
            _head.AppendLine("<style>");
            // The base rule gives html and body an 8px margin; a later Margin call adds its own
            // body rule, which wins because it comes after a rule of equal specificity.
            _head.AppendLine("html,body {margin:8px;font-family: Segoe UI, Arial, Helvetica, sans-serif, Consolas;-webkit-font-smoothing: antialiased;-moz-osx-font-smoothing: grayscale;text-rendering: optimizeLegibility;}");
            _head.AppendLine("table{border-collapse:collapse;border-spacing:0;}");
            _head.AppendLine("</style>");
        }

        /// <summary>
        /// Helper: Add inline span (or paragraph) with style.
        /// </summary>
        public WebBuilder AddText(string html, Action<SpanStyle> style = null, bool paragraph = false)
        {
            // style, when given, fills a fresh SpanStyle; only a non-empty CSS string produces a
            // style attribute, so a null style gives a bare <span> or <p>.
            var st = new SpanStyle();
            if (style != null) style(st);
            var tag = paragraph ? "p" : "span";
            _body.Append('<').Append(tag);
            var css = st.ToCss();
            if (!string.IsNullOrEmpty(css)) _body.Append(" style=\"").Append(HtmlAttr(css)).Append('"');
            _body.Append('>').Append(html).Append("</").Append(tag).Append('>').AppendLine();
            return this;
        }

        /// <summary>Đặt màu nền cho trang (body).</summary>
        public WebBuilder Bg(string color)
        {
            // Each call adds another <style> block rather than replacing one, so after two calls
            // the later color applies by CSS order.
            _head.AppendLine("<style>body{background-color:" + color + ";}</style>");
            return this;
        }

        /// <summary>Đặt margin cho body (padding viền trang).</summary>
        public WebBuilder Margin(string margin)
        {
            _head.AppendLine("<style>body{margin:" + margin + ";}</style>");
            return this;
        }
        /// <summary>Thêm đoạn &lt;p&gt;...&lt;/p&gt;.</summary>
        public WebBuilder P(string html, Action<SpanStyle> style = null) => AddText(html, style, paragraph: true);

        /// <summary>Xuống dòng.</summary>
        public WebBuilder Br()
        {
            _body.AppendLine("<br/>");
            return this;
        }

        /// <summary>Tạo &lt;div&gt; con an toàn.</summary>
        public WebBuilder Div(Action<DivBuilder> build, Action<WebBuilder.SpanStyle> style = null, string id = null, string @class = null)
        {
            // The child div is rendered completely and appended right away, so anything added to
            // this builder afterwards lands after it.
            var d = new DivBuilder(id, @class);
            if (style != null) d.Style(style);
            if (build != null) build(d);
            _body.AppendLine(d.Render());
            return this;
        }

        /// <summary>Tạo bảng.</summary>
        public WebBuilder Table(Action<TableBuilder> build)
        {
            // The table is rendered once its callback returns; later changes to the TableBuilder
            // have no effect on the page.
            var t = new TableBuilder();
            if (build != null) build(t);
            _body.AppendLine(t.Render());
            return this;
        }

        /// <summary>Tạo SVG inline.</summary>
        public WebBuilder Svg(int width, int height, Action<SvgBuilder> draw, string viewBox = null)
        {
            var s = new SvgBuilder(width, height, viewBox);
            if (draw != null) draw(s);
            _body.AppendLine(s.Render());
            return this;
        }

        /// <summary>Thêm &lt;script&gt; nội bộ.</summary>
        public WebBuilder Script(string js, bool inHead = true)
        {
            // js is placed between the script tags as given; passing inHead false puts it at the
            // current position in the body.
            var html = $"<script>{js}</script>";
            if (inHead) _head.AppendLine(html); else _body.AppendLine(html);
            return this;
        }

        /// <summary>Kết thúc và tạo chuỗi HTML hoàn chỉnh.</summary>
        public string Build()
        {
            // Only reads the buffers, so Build can be called again after more content is added and
            // returns the page including that content.
            var sb = new StringBuilder();
            sb.AppendLine("<!doctype html>");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.Append(_head);
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            sb.Append(_body);
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        // ========= Inner builders =========
        public class DivBuilder
        {
            private string _id;
            private string _class;
            private readonly StringBuilder _sb = new StringBuilder();
            /// <summary>
            /// Accumulated inline CSS for the div; Style, Css, StyleRaw and the shortcuts append to
            /// it with ';' and never remove earlier rules, so a repeated property takes its last
            /// value in the browser.
            /// </summary>
            private string _style = "";

            /// <summary>
            /// Internal: divs are only created by the Div methods, which render them into their
            /// parent.
            /// </summary>
            internal DivBuilder(string id = null, string cls = null)
            {
                _id = id; _class = cls;
            }

            public DivBuilder Id(string id) { _id = id; return this; }
            public DivBuilder Class(string cls) { _class = cls; return this; }
            /// <summary>
            /// Each call builds its own SpanStyle, so properties from separate calls are not merged
            /// into one set; both strings stay in the attribute.
            /// </summary>
            public DivBuilder Style(Action<SpanStyle> style)
            {
                var st = new SpanStyle(); if (style != null) style(st);
                _style = string.IsNullOrWhiteSpace(_style) ? st.ToCss() : _style + ";" + st.ToCss();
                return this;
            }

            public DivBuilder AddText(string html, Action<SpanStyle> style = null, bool paragraph = false)
            {
                var st = new SpanStyle();
                if (style != null) style(st);
                var tag = paragraph ? "p" : "span";
                _sb.Append('<').Append(tag);
                var css = st.ToCss();
                if (!string.IsNullOrEmpty(css)) _sb.Append(" style=\"").Append(HtmlAttr(css)).Append('"');
                _sb.Append('>').Append(html).Append("</").Append(tag).Append('>').AppendLine();
                return this;
            }

            public DivBuilder P(string html, Action<SpanStyle> style = null) => AddText(html, style, paragraph: true);
            public DivBuilder Br() { _sb.AppendLine("<br/>"); return this; }

            /// <summary>
            /// Thêm 1 rule CSS sẽ được nối vào thuộc tính style của DIV.
            /// Ví dụ: .Css("display","flex").Css("flex-direction","column")
            /// </summary>
            public DivBuilder Css(string prop, string value)
            {
                // A blank property name is ignored; for example, Css("display","flex") followed by
                // Css("gap","6px") gives "display:flex;gap:6px".
                if (!string.IsNullOrWhiteSpace(prop))
                    _style = string.IsNullOrWhiteSpace(_style) ? $"{prop}:{value}" : $"{_style};{prop}:{value}";
                return this;
            }

            /// <summary>
            /// Thêm nhiều rule CSS cùng lúc.
            /// Ví dụ: .Css(("color","red"), ("font-weight","bold"))
            /// </summary>
            public DivBuilder Css(params (string prop, string value)[] rules)
            {
                foreach (var (prop, value) in rules)
                    Css(prop, value);
                return this;
            }

            /// <summary>
            /// Thêm chuỗi CSS thô. Ví dụ: .StyleRaw("display:flex;flex-direction:column;gap:6px")
            /// </summary>
            public DivBuilder StyleRaw(string css)
            {
                // The raw CSS is appended unchanged; blank input is ignored.
                if (!string.IsNullOrWhiteSpace(css))
                    _style = string.IsNullOrWhiteSpace(_style) ? css : _style + ";" + css;
                return this;
            }
            /// <summary>
            /// Same as WebBuilder.Table, but the rendered table goes into this div's content.
            /// </summary>
            public DivBuilder Table(Action<TableBuilder> build)
            {
                var t = new TableBuilder();
                if (build != null) build(t);
                _sb.AppendLine(t.Render());
                return this;
            }

            public DivBuilder Svg(int width, int height, Action<SvgBuilder> draw, string viewBox = null)
            {
                var s = new SvgBuilder(width, height, viewBox);
                if (draw != null) draw(s);
                _sb.AppendLine(s.Render());
                return this;
            }

            /// <summary>
            /// Nested divs render into this div's buffer, so their markup ends up inside this div's
            /// tags.
            /// </summary>
            public DivBuilder Div(Action<DivBuilder> build, Action<WebBuilder.SpanStyle> style = null, string id = null, string @class = null)
            {
                var d = new DivBuilder(id, @class);
                if (style != null) d.Style(style);
                if (build != null) build(d);
                _sb.AppendLine(d.Render());
                return this;
            }
            /// <summary>
            /// Adds display:flex and a row direction, plus only the options that are non-empty, as
            /// one more Style chunk; for example, FlexRow("8px") adds flex, row and gap:8px.
            /// </summary>
            public DivBuilder FlexRow(string gap = null, string align = null, string justify = null) => Style(s =>
            {
                s.Css("display", "flex").Css("flex-direction", "row");
                if (!string.IsNullOrEmpty(gap)) s.Css("gap", gap);
                if (!string.IsNullOrEmpty(align)) s.Css("align-items", align);
                if (!string.IsNullOrEmpty(justify)) s.Css("justify-content", justify);
            });

            public DivBuilder FlexCol(string gap = null, string align = null, string justify = null) => Style(s =>
            {
                s.Css("display", "flex").Css("flex-direction", "column");
                if (!string.IsNullOrEmpty(gap)) s.Css("gap", gap);
                if (!string.IsNullOrEmpty(align)) s.Css("align-items", align);
                if (!string.IsNullOrEmpty(justify)) s.Css("justify-content", justify);
            });

            /// <summary>Các tiện ích style nhanh.</summary>
            public DivBuilder Pad(string v) => Style(s => s.Padding(v));
            public DivBuilder Margin(string v) => Style(s => s.Margin(v));
            public DivBuilder Bg(string v) => Style(s => s.Bg(v));
            public DivBuilder Border(string v) => Style(s => s.Border(v));
            public DivBuilder Width(string v) => Style(s => s.Css("width", v));
            public DivBuilder MaxWidth(string v) => Style(s => s.Css("max-width", v));

            /// <summary>
            /// id, class and style are escaped through HtmlAttr, while the children collected in
            /// _sb are inserted unchanged between the div tags.
            /// </summary>
            internal string Render()
            {
                var idAttr = string.IsNullOrEmpty(_id) ? "" : $" id=\"{HtmlAttr(_id)}\"";
                var clsAttr = string.IsNullOrEmpty(_class) ? "" : $" class=\"{HtmlAttr(_class)}\"";
                var styAttr = string.IsNullOrWhiteSpace(_style) ? "" : $" style=\"{HtmlAttr(_style)}\"";
                return $"<div{idAttr}{clsAttr}{styAttr}>\n{_sb}</div>";
            }
        }

        /// <summary>
        /// Builder cho CSS inline (span, p, div, table).
        /// </summary>
        public class SpanStyle
        {
            /// <summary>
            /// Holds one value per CSS property: setting a property again, including through an
            /// alias such as Fg after Color, overwrites the earlier value.
            /// </summary>
            private readonly Dictionary<string, string> _css = new Dictionary<string, string>();

            public SpanStyle Color(string v) { _css["color"] = v; return this; }
            /// <summary>
            /// Alpha is dropped; Color.FromArgb(255,128,0) becomes #FF8000 via ToHex.
            /// </summary>
            public SpanStyle Color(Color c) { _css["color"] = ToHex(c); return this; }
            public SpanStyle Fg(string v) { _css["color"] = v; return this; }
            public SpanStyle Fg(Color c) { _css["color"] = ToHex(c); return this; }
            public SpanStyle Bg(string v) { _css["background-color"] = v; return this; }
            public SpanStyle Bg(Color c) { _css["background-color"] = ToHex(c); return this; }
            /// <summary>
            /// For example, SizePx(14) stores font-size:14px.
            /// </summary>
            public SpanStyle SizePx(int px) { _css["font-size"] = px.ToString() + "px"; return this; }
            public SpanStyle Weight(int w) { _css["font-weight"] = w.ToString(); return this; }
            public SpanStyle Font(string fam) { _css["font-family"] = fam; return this; }

            public SpanStyle Bold() { _css["font-weight"] = "700"; return this; }
            public SpanStyle Italic() { _css["font-style"] = "italic"; return this; }
            public SpanStyle Underline() { _css["text-decoration"] = "underline"; return this; }
            /// <summary>
            /// Writes the two side properties separately, so a later Padding(v), which sets the
            /// "padding" shorthand, sits beside them in the same style string.
            /// </summary>
            public SpanStyle PaddingH(string v) { _css["padding-left"] = v; _css["padding-right"] = v; return this; }
            public SpanStyle PaddingV(string v) { _css["padding-top"] = v; _css["padding-bottom"] = v; return this; }
            public SpanStyle Padding(string top, string right, string bottom, string left) { _css["padding"] = $"{top} {right} {bottom} {left}"; return this; }
            public SpanStyle Padding(string v) { _css["padding"] = v; return this; }
            public SpanStyle Margin(string v) { _css["margin"] = v; return this; }
            public SpanStyle Border(string v) { _css["border"] = v; return this; }
            public SpanStyle Align(string v) { _css["text-align"] = v; return this; }
            public SpanStyle Width(string v) { _css["width"] = v; return this; }

            public SpanStyle Css(string prop, string val) { _css[prop] = val; return this; }

            /// <summary>
            /// Joins every stored property as prop:value with ';' and no trailing separator; an
            /// empty style yields an empty string, which callers treat as no style attribute.
            /// </summary>
            public string ToCss() => string.Join(";", _css.Select(kv => kv.Key + ":" + kv.Value));
        }
        /// <summary>
        /// Builder cho &lt;table&gt; + &lt;thead&gt; + &lt;tbody&gt;, có style và ghi nội dung theo (row,col).
        /// </summary>
        public class TableBuilder
        {
            /// <summary>
            /// _headers and _cols come only from SetHeaders; until headers are set, _cols is 0, so
            /// every Cell call and every write throws ArgumentOutOfRangeException.
            /// </summary>
            private string[] _headers;
            private int _cols = 0;
            /// <summary>
            /// The number of body rows rendered: one more than the highest row written, or raised
            /// by NewRow.
            /// </summary>
            private int _rows = 0;
            private string _tableStyle = "";
            private string _headerCellStyle = "";
            private string _cellDefaultStyle = "";
            /// <summary>
            /// Border CSS reused on the table, on each th and on each td; Border(null) turns it
            /// into "none".
            /// </summary>
            private string _tableBorder = "1px solid #ccc";
            /// <summary>
            /// Format string for Num; double.ToString with it uses the current culture, so 3.14159
            /// gives 3.14 or 3,14 depending on the decimal separator.
            /// </summary>
            private string _numFormat = "F2";
            public TableBuilder()
            { }
            public TableBuilder SetHeaders(params string[] headers)
            {
                // Empty or null headers leave the previous headers and column count in place.
                if (headers?.Length > 0)
                {
                    _headers = headers;
                    _cols = headers.Length;
                }
                return this;
            }

            /// <summary>Đặt border cho khung.</summary>
            public TableBuilder Border(string css) { _tableBorder = css ?? "none"; return this; }

            /// <summary>Format mặc định cho số.</summary>
            public TableBuilder NumFormat(string fmt) { _numFormat = fmt ?? "F2"; return this; }

            /// <summary>Style cho &lt;table&gt;.</summary>
            public TableBuilder TableStyle(Action<SpanStyle> style)
            {
                var st = new SpanStyle(); if (style != null) style(st);
                _tableStyle = st.ToCss();
                return this;
            }

            /// <summary>Style cho các &lt;th&gt;.</summary>
            public TableBuilder HeaderStyle(Action<CellStyle> style)
            {
                var st = new CellStyle(); if (style != null) style(st);
                _headerCellStyle = st.ToCss();
                return this;
            }

            /// <summary>Style mặc định cho các &lt;td&gt; trước khi override từng ô.</summary>
            public TableBuilder CellDefaultStyle(Action<CellStyle> style)
            {
                var st = new CellStyle(); if (style != null) style(st);
                _cellDefaultStyle = st.ToCss();
                return this;
            }

            /// <summary>Vào chế độ chain theo ô để cấu hình nội dung/style tùy ý.</summary>
            public TableBuilder.CellBuilder Cell(int row, int col)
            {
                // Rows are limited to 0..1000 and columns to the header count; the check runs
                // before _rows grows, so a rejected call leaves the table unchanged.
                if (row < 0 || row > 1000 || col < 0 || col >= _cols) throw new ArgumentOutOfRangeException();
                // Writing row 4 makes _rows at least 5, so rows 0 to 3 render too, and are empty
                // if never written.
                _rows = Math.Max(_rows, row + 1);
                return new CellBuilder(row, col, this);
            }

            /// <summary>
            /// Cursor for the sequential Text and Num calls: -1 until first use or Begin, then the
            /// current row; _colId is the next column. The (row,col) overloads do not move it.
            /// </summary>
            private int _rowId = -1;
            private int _colId = 0;

            /// <summary>
            /// Cell contents keyed by (row,col); cells never written render empty.
            /// </summary>
            private readonly Dictionary<(int r, int c), string> _cellHtml = new Dictionary<(int, int), string>();
            // mỗi ô giữ style riêng
            private readonly Dictionary<(int r, int c), string> _cellStyle = new Dictionary<(int, int), string>();

            /// <summary>Bắt đầu lại: xóa dữ liệu ô và đặt lại vị trí ghi cục bộ về ô đầu tiên.</summary>
            public TableBuilder Begin()
            {
                // Clears the cells and the cursor but keeps headers, column count, border, number
                // format and table-level styles.
                _rows = 0;
                _rowId = 0;
                _colId = 0;
                _cellHtml.Clear();
                _cellStyle.Clear();
                return this;
            }
            public TableBuilder NewRow()
            {
                // Moving to row n counts rows up to n-1 as present, so the row just left renders
                // even if empty; the new row itself only counts once a cell in it is written.
                _rowId++;
                _rows = Math.Max(_rows, _rowId);
                _colId = 0;
                return this;
            }
            /// <summary>Ghi Text cho vị trí ô cục bộ. Nếu tràn dòng, tự cắt dòng mới</summary>
            public TableBuilder Text(string html, Action<CellStyle> style = null)
            {
                // Trace with three headers: the first three calls fill columns 0 to 2 of row 0;
                // the fourth finds col 3 ≥ 3, moves to row 1, writes column 0 and leaves the
                // cursor at column 1.
                if (_rowId < 0) _rowId = 0;
                int col = _colId;
                _colId++;
                if (col >= _cols)
                {
                    NewRow();
                    col = 0;
                    _colId = 1;
                }
                return Text(_rowId, col, html, style);
            }

            /// <summary>Ghi số cho vị trí ô cục bộ. Nếu tràn dòng, tự cắt dòng mới</summary>
            public TableBuilder Num(double value, Action<CellStyle> style = null)
            {
                if (_rowId < 0) _rowId = 0;
                // Wraps the same way as the sequential Text; the value is formatted by the
                // (row,col) Num overload.
                int col = _colId++;
                if (col >= _cols)
                {
                    NewRow();
                    col = 0;
                    _colId = 1;
                }
                return Num(_rowId, col, value, style);
            }

            /// <summary>Ghi nội dung HTML vào ô (row, col).</summary>
            public TableBuilder Text(int row, int col, string html, Action<CellStyle> style = null)
            {
                // Cell validates the position and grows _rows before the text is stored.
                var c = Cell(row, col).Text(html);
                if (style != null) c.Style(style);
                return this;
            }

            /// <summary>Ghi số với NumFormat vào ô (row, col).</summary>
            public TableBuilder Num(int row, int col, double value, Action<CellStyle> style = null)
            {
                var c = Cell(row, col).Text(value.ToString(_numFormat));
                if (style != null) c.Style(style);
                return this;
            }

            internal void SetCellHtml(int r, int c, string html) => _cellHtml[(r, c)] = html;
            /// <summary>
            /// Builds a fresh CellStyle on each call and stores its CSS under (r,c), replacing any
            /// earlier entry for that cell.
            /// </summary>
            internal void SetCellStyle(int r, int c, Action<CellStyle> sty)
            {
                var st = new CellStyle();
                if (sty != null) sty(st);
                _cellStyle[(r, c)] = st.ToCss();
            }

            public string Render()
            {
                var sb = new StringBuilder();
                // The table style always starts with the border, so a border property set through
                // TableStyle comes later and takes effect.
                sb.Append("<table style=\"")
                  .Append(HtmlAttr("border:" + _tableBorder + ";" + _tableStyle + ";"))
                  .Append("\">").AppendLine();

                // === Header ===
                if (_headers != null)
                {
                    // No thead is written until SetHeaders has been given at least one header.
                    sb.Append("<thead><tr>");
                    // Header text is inserted as given; only the style attribute is escaped.
                    foreach (var h in _headers)
                    {
                        sb.Append("<th style=\"")
                          .Append(HtmlAttr("border:" + _tableBorder + ";" + _headerCellStyle + ";padding:3px;"))
                          .Append("\">")
                          .Append(h)
                          .Append("</th>");
                    }
                    sb.AppendLine("</tr></thead>");
                }

                // === Body ===
                sb.Append("<tbody>");
                // Every row below _rows gets exactly _cols cells, so gaps in the written cells
                // still produce a full grid.
                for (int r = 0; r < _rows; r++)
                {
                    sb.Append("<tr>");
                    for (int c = 0; c < _cols; c++)
                    {
                        string txt;
                        if (!_cellHtml.TryGetValue((r, c), out txt)) txt = string.Empty;

                        string specific;
                        if (!_cellStyle.TryGetValue((r, c), out specific)) specific = null;

                        // Later parts win in CSS: first the base border and padding, then the
                        // table-wide cell default, then the cell's own style; blank parts are
                        // skipped.
                        string tdStyle = JoinCss(
                            "border:" + _tableBorder + ";padding:3px;",
                            _cellDefaultStyle,
                            specific
                        );

                        sb.Append("<td style=\"")
                          .Append(HtmlAttr(tdStyle))
                          .Append("\">")
                          .Append(txt ?? "")
                          .Append("</td>");
                    }
                    sb.Append("</tr>");
                }
                sb.Append("</tbody></table>");

                return sb.ToString();
            }

            /// <summary>
            /// Drops null and whitespace-only parts before joining with ';'.
            /// </summary>
            private static string JoinCss(params string[] parts)
            {
                return string.Join(";", parts.Where(s => !string.IsNullOrWhiteSpace(s)));
            }

            /// <summary>
            /// Builder ở mức 1 ô độc lập — không phụ thuộc DivBuilder.
            /// </summary>
            public class CellBuilder
            {
                /// <summary>
                /// Holds only the coordinates and the owning table; every call writes straight into
                /// that table's dictionaries.
                /// </summary>
                private readonly int _r, _c;
                private readonly TableBuilder _t;

                internal CellBuilder(int r, int c, TableBuilder t)
                {
                    _r = r; _c = c; _t = t;
                }

                /// <summary>
                /// Overwrites the cell's content; _rows was already raised when this CellBuilder
                /// was created.
                /// </summary>
                public CellBuilder Text(string html) { _t.SetCellHtml(_r, _c, html); return this; }
                /// <summary>
                /// Each shortcut below calls Style with a new CellStyle that holds one property.
                /// </summary>
                public CellBuilder Style(Action<CellStyle> s) { _t.SetCellStyle(_r, _c, s); return this; }

                public CellBuilder Fg(string color) => Style(st => st.Color(color));
                public CellBuilder Bg(string color) => Style(st => st.Bg(color));
                public CellBuilder Bold() => Style(st => st.Bold());
                public CellBuilder Italic() => Style(st => st.Italic());
                public CellBuilder Align(string v) => Style(st => st.Align(v));
            }
        }

        /// <summary>
        /// Style cho CSS ô của bảng.
        /// </summary>
        public class CellStyle : WebBuilder.SpanStyle
        {
            /// <summary>
            /// CellStyle adds table-cell properties to SpanStyle; its inherited methods return
            /// SpanStyle, so call VAlign or Wrap before them in a chain.
            /// </summary>
            public CellStyle VAlign(string v) { Css("vertical-align", v); return this; }
            /// <summary>
            /// Wrap(false) writes white-space:nowrap, and the default true writes normal.
            /// </summary>
            public CellStyle Wrap(bool wrap = true) { Css("white-space", wrap ? "normal" : "nowrap"); return this; }
        }

        /// <summary>
        /// Builder nhỏ cho tạo SVG đơn giản (vẽ bằng chuỗi).
        /// </summary>
        public class SvgBuilder
        {
            private readonly int _w, _h;
            private readonly string _viewBox;
            /// <summary>
            /// SVG child elements in call order; Render places them inside the &lt;svg&gt; tag.
            /// </summary>
            private readonly StringBuilder _sb = new StringBuilder();

            public SvgBuilder(int width, int height, string viewBox = null)
            { _w = width; _h = height; _viewBox = viewBox; }

            public void Rect(double x, double y, double w, double h, string fill = null, string stroke = null, double strokeWidth = 1)
            {
                // Numbers are formatted with the invariant culture, so decimals always use '.'
                // (1.5 stays 1.5); stroke-width is written only when a stroke is given.
                _sb.AppendFormat(CultureInfo.InvariantCulture,
                    "<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\"{4}{5}{6}/>",
                    x, y, w, h,
                    fill != null ? $" fill=\"{HtmlAttr(fill)}\"" : "",
                    stroke != null ? $" stroke=\"{HtmlAttr(stroke)}\"" : "",
                    stroke != null ? $" stroke-width=\"{strokeWidth.ToString(CultureInfo.InvariantCulture)}\"" : ""
                );
                _sb.AppendLine();
            }

            public void Circle(double cx, double cy, double r, string fill = null, string stroke = null, double strokeWidth = 1)
            {
                _sb.AppendFormat(CultureInfo.InvariantCulture,
                    "<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\"{3}{4}{5}/>",
                    cx, cy, r,
                    fill != null ? $" fill=\"{HtmlAttr(fill)}\"" : "",
                    stroke != null ? $" stroke=\"{HtmlAttr(stroke)}\"" : "",
                    stroke != null ? $" stroke-width=\"{strokeWidth.ToString(CultureInfo.InvariantCulture)}\"" : ""
                );
                _sb.AppendLine();
            }

            public void Line(double x1, double y1, double x2, double y2, string stroke = "#000", double strokeWidth = 1)
            {
                // stroke is always written, black by default; strokeWidth is formatted by the
                // invariant-culture AppendFormat.
                _sb.AppendFormat(CultureInfo.InvariantCulture,
                    "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" stroke=\"{4}\" stroke-width=\"{5}\"/>",
                    x1, y1, x2, y2, HtmlAttr(stroke), strokeWidth
                );
                _sb.AppendLine();
            }

            public void Text(double x, double y, string text, double fontSize = 16, string fill = "#000", string fontWeight = null)
            {
                // Attribute values are escaped, but text goes in as the element content unchanged.
                _sb.AppendFormat(CultureInfo.InvariantCulture,
                    "<text x=\"{0}\" y=\"{1}\" font-size=\"{2}\" fill=\"{3}\"{4}>{5}</text>",
                    x, y, fontSize, HtmlAttr(fill),
                    fontWeight != null ? $" font-weight=\"{HtmlAttr(fontWeight)}\"" : "",
                    text
                );
                _sb.AppendLine();
            }

            public void Path(string d, string stroke = "#000", string fill = "none", double strokeWidth = 1)
            {
                _sb.AppendFormat(CultureInfo.InvariantCulture,
                    "<path d=\"{0}\" stroke=\"{1}\" fill=\"{2}\" stroke-width=\"{3}\"/>",
                    HtmlAttr(d), HtmlAttr(stroke), HtmlAttr(fill), strokeWidth);
                _sb.AppendLine();
            }

            /// <summary>
            /// Appended as given, followed by a line break.
            /// </summary>
            public void Raw(string svgFragment) => _sb.AppendLine(svgFragment);

            public string Render()
            {
                var cViewBox = _viewBox != null ? $" viewBox=\"{HtmlAttr(_viewBox)}\"" : "";
                // width and height are whole numbers; the viewBox attribute appears only when one
                // was passed.
                var head = $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{_w}\" height=\"{_h}\"{cViewBox}>";
                return head + Environment.NewLine + _sb + "</svg>";
            }
        }

        /// <summary>
        /// Replaces &amp; first so that the entities added afterwards are not escaped twice; null
        /// becomes an empty string.
        /// </summary>
        internal static string HtmlAttr(string s) => s?.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;") ?? string.Empty;
        /// <summary>
        /// Two uppercase hex digits per channel, with alpha ignored.
        /// </summary>
        internal static string ToHex(Color c) => $"#{c.R:X2}{c.G:X2}{c.B:X2}";
    }
}
