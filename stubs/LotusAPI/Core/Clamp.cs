// Stand-in for the outside library LotusAPI (value clamping), written from this project's callers.
using System;

namespace LotusAPI
{
    public static class ClampExtensions
    {
        // v held between min and max.
        public static T Clamp<T>(this T v, T min, T max) where T : IComparable<T>
        {
            return v.CompareTo(min) < 0 ? min : v.CompareTo(max) > 0 ? max : v;
        }
    }
}
