/*
 * Holds the colors, font sizes, margin and number format for an HTML result page, and turns them
 * into style callbacks applied by the WebBuilder and TableBuilder. Setters return the builder so
 * they can be chained. InitStyles rebuilds every style delegate from the current fields. The theme
 * methods set a color set and then call InitStyles. Begin, Text and InitTable apply the page,
 * heading and table styles to the builders they are given.
 */
using System;

namespace WELDEFEN.Common
{
	using static WebBuilder;

	public class ResultBuilder
	{
		/// <summary>
		/// CSS color strings; ColorOK and ColorNG mark pass and fail cells.
		/// </summary>
		public string ColorBg = "#003344";
		public string ColorHeaderBg = "#004455";
		public string ColorText = "#eed";
		public string ColorHeaderText = "#9aa";
		public string ColorOK = "#2ecc71";
		public string ColorNG = "#e74c3c";

		public string BorderStyle = "1px solid #006677";

		public int HeadingTextSize = 16;
		public int HeaderTextSize = 14;
		public int ValueTextSize = 12;
		public int ResultTextSize = 14;

		public string PageMargin = "0px";
		/// <summary>
		/// A .NET numeric format string; "F2" shows 3.14159 as "3.14".
		/// </summary>
		public string NumFormat = "F2";

		/// <summary>
		/// Built by InitStyles. They read the fields when they run, so later setter calls take
		/// effect without rebuilding them.
		/// </summary>
		public Action<SpanStyle> HeadingStyle;
		public Action<CellStyle> TableHeaderStyle;
		public Action<CellStyle> CellStyleDefault;
		public Action<CellStyle> CellStyleOK;
		public Action<CellStyle> CellStyleNG;
		/// <summary>
		/// The bool tells whether the value passed. FormatValue changes only the text color, while
		/// FormatResult sets the text and background colors.
		/// </summary>
		public Action<CellStyle, bool> FormatValue;
		public Action<CellStyle, bool> FormatResult;

		public ResultBuilder()
		{
			InitStyles();
		}

		/// <summary>
		/// Changing a field affects the delegates but not any page styling already written by
		/// Begin.
		/// </summary>
		public ResultBuilder SetBackColor(string color)
		{
			ColorBg = color; return this;
		}
		public ResultBuilder SetHeaderBackColor(string color)
		{
			ColorHeaderBg = color; return this;
		}
		public ResultBuilder SetTextColor(string color)
		{
			ColorText = color; return this;
		}
		public ResultBuilder SetHeaderTextColor(string color)
		{
			ColorHeaderText = color; return this;
		}
		public ResultBuilder SetOkColor(string color)
		{
			ColorOK = color; return this;
		}
		public ResultBuilder SetNgColor(string color)
		{
			ColorNG = color; return this;
		}
		public ResultBuilder SetBorderStyle(string style)
		{
			BorderStyle = style; return this;
		}

		public ResultBuilder SetHeadingTextSize(int size)
		{
			HeadingTextSize = size; return this;
		}
		public ResultBuilder SetHeaderTextSize(int size)
		{
			HeaderTextSize = size; return this;
		}
		public ResultBuilder SetValueTextSize(int size)
		{
			ValueTextSize = size; return this;
		}
		public ResultBuilder SetResultTextSize(int size)
		{
			ResultTextSize = size; return this;
		}

		public ResultBuilder SetNumberFormat(string format)
		{
			NumFormat = format; return this;
		}
		public ResultBuilder SetPageMargin(string margin)
		{
			PageMargin = margin; return this;
		}

		/// <summary>
		/// Resets only background, header, text and border colors; the OK/NG colors, sizes and
		/// format are kept. InitStyles then replaces any style delegates a caller assigned.
		/// </summary>
		public void SetDarkTheme()
		{
			SetBackColor("#003344");
			SetHeaderBackColor("#004455");
			SetTextColor("#eed");
			SetHeaderTextColor("#9aa");
			SetBorderStyle("1px solid #006677");

			InitStyles();
		}

		public void SetLightTheme()
		{
			SetBackColor("#eed");
			SetHeaderBackColor("#bdc3c7");
			SetTextColor("#003344");
			SetHeaderTextColor("#003344");
			SetBorderStyle("1px solid #7f8c8d");

			InitStyles();
		}

		/// <summary>
		/// Reassigns all seven delegates, so any custom delegate set before this call is lost.
		/// </summary>
		public void InitStyles()
		{
			HeadingStyle = (SpanStyle s) =>
			{
				s.Fg(ColorHeaderText).Bold().SizePx(HeadingTextSize);
			};

			TableHeaderStyle = (CellStyle s) =>
			{
				s.Bg(ColorHeaderBg).Fg(ColorHeaderText).Bold().SizePx(HeaderTextSize);
			};

			CellStyleDefault = (CellStyle s) =>
			{
				s.Bg(ColorBg).Fg(ColorText).Font("Consolas").Align("right").PaddingV("1px").PaddingH("5px").SizePx(ValueTextSize);
			};

			CellStyleOK = (CellStyle s) =>
			{
				s.Bg(ColorOK).Fg("#023").Bold().SizePx(ResultTextSize);
			};

			CellStyleNG = (CellStyle s) =>
			{
				s.Bg(ColorNG).Fg("#023").Bold().SizePx(ResultTextSize);
			};

			// A failing value shows in ColorNG and a passing one in the normal text color.
			FormatValue = (CellStyle s, bool correct) => s.Fg(correct ? ColorText : ColorNG);
			FormatResult = (CellStyle s, bool correct) => s.Fg("#023").Bg(correct ? ColorOK : ColorNG).Bold().SizePx(ResultTextSize);
		}

		/// <summary>
		/// Should be called before content is added, so the page background and margin come from
		/// this builder.
		/// </summary>
		public ResultBuilder Begin(WebBuilder wb)
		{
			wb.Bg(ColorBg).Margin(PageMargin);
			return this;
		}

		public ResultBuilder Text(WebBuilder wb, string text)
		{
			wb.AddText(text, HeadingStyle).Br();
			return this;
		}

		/// <summary>
		/// Returns the same table so calls can keep chaining after the border, header style,
		/// default cell style and number format are set.
		/// </summary>
		public TableBuilder InitTable(TableBuilder t)
		{
			t.Border(BorderStyle).HeaderStyle(TableHeaderStyle).CellDefaultStyle(CellStyleDefault).NumFormat(NumFormat);
			return t;
		}
	}
}
