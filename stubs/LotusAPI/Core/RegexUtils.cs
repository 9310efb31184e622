// Stand-in for the outside library LotusAPI (regular-expression helpers), written from this
// project's callers.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LotusAPI
{
    public static class RegexUtils
    {
        // The integers written in the text, in order ("P12-3" gives 12, 3).
        public static List<int> GetIntValues(string text)
        {
            return Regex.Matches(text ?? "", @"\d+").Cast<Match>().Select(m => int.Parse(m.Value)).ToList();
        }
    }
}
