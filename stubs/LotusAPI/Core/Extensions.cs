// Stand-in for the outside library LotusAPI (extension helpers), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LotusAPI
{
    public static class ArrayExtensions
    {
        // Moving average over [i - radius, i + radius], shortened at the ends.
        public static float[] Smooth(this float[] values, int radius)
        {
            var res = new float[values.Length];
            double sum = 0;
            int lo = 0, hi = -1;
            for (int i = 0; i < values.Length; i++)
            {
                while (hi < System.Math.Min(values.Length - 1, i + radius)) sum += values[++hi];
                while (lo < i - radius) sum -= values[lo++];
                res[i] = (float)(sum / (hi - lo + 1));
            }
            return res;
        }

        // Indices of the items that match.
        public static List<int> FindAllIndex_<T>(this IEnumerable<T> items, Func<T, bool> match)
        {
            var res = new List<int>();
            int i = 0;
            foreach (var item in items)
            {
                if (match(item)) res.Add(i);
                i++;
            }
            return res;
        }

        public static double Abs(this double value) => System.Math.Abs(value);
    }
}
