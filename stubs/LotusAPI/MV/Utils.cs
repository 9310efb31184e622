// Stand-in for the outside library LotusAPI (namespace LotusAPI.MV), written from this project's callers.
using LotusAPI.Math;

namespace LotusAPI.MV
{
    // Small geometry helpers.
    public static partial class Utils
    {
        // Rotation by deg degrees (counter-clockwise in x-right/y-up axes; clockwise on screen, where y points down).
        public static Matrix2d Rot2_Deg(double deg)
        {
            double r = deg * System.Math.PI / 180.0;
            double c = System.Math.Cos(r), s = System.Math.Sin(r);
            return new Matrix2d(c, -s, s, c);
        }
    }
}
