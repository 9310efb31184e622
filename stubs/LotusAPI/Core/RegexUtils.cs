// Stand-in for the outside library LotusAPI (RegexUtils), written from this project's callers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace LotusAPI
{
    public static class RegexUtils
    {
        // The numbers in a text, in order (e.g. "1.5, -2, 3e2" gives 1.5, -2, 300).
        public static List<double> GetRealValues(string text)
        {
            return Regex.Matches(text ?? "", @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?").Cast<Match>()
                .Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToList();
        }

        // The integers written in the text, in order ("P12-3" gives 12, 3).
        public static List<int> GetIntValues(string text)
        {
            return Regex.Matches(text ?? "", @"\d+").Cast<Match>().Select(m => int.Parse(m.Value)).ToList();
        }
    }
}
