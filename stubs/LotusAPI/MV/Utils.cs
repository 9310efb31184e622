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
    
        // 256-colour height map blending seven colours from low (blue) to high (red).
        public static ColorRGBA[] GetHeightMap7()
        {
            var keys = new[] { (0, 0, 128), (0, 0, 255), (0, 255, 255), (0, 255, 0), (255, 255, 0), (255, 128, 0), (255, 0, 0) };
            var map = new ColorRGBA[256];
            for (int i = 0; i < 256; i++)
            {
                double t = i / 255.0 * (keys.Length - 1);
                int k = System.Math.Min(keys.Length - 2, (int)t);
                double f = t - k;
                map[i] = new ColorRGBA
                {
                    R = (byte)(keys[k].Item1 + f * (keys[k + 1].Item1 - keys[k].Item1)),
                    G = (byte)(keys[k].Item2 + f * (keys[k + 1].Item2 - keys[k].Item2)),
                    B = (byte)(keys[k].Item3 + f * (keys[k + 1].Item3 - keys[k].Item3)),
                    A = 255
                };
            }
            return map;
        }
    }
}
