/*
 * Holds alignment limits as a serializable object that can be edited in a property grid: a
 * six-axis ShiftLimit plus two scalar thresholds. Chainable setters each write fields of the
 * current Limit and return this, so new AlignLimit().SetRangeT(-50, 50).SetRangeR(-5, 5) builds a
 * configuration in one expression.
 */
using LotusAPI;
using LotusAPI.Robotics;
using System.ComponentModel;

namespace WELDEFEN.Common
{
    [JsonSerializable]
    public class AlignLimit
    {
        [Category("LIMIT")]
        [Editor(typeof(ShiftLimitEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public ShiftLimit Limit { get; set; } = new ShiftLimit(-100, 100, -100, 100, -100, 100, -20, 20, -20, 20, -20, 20);

        [Category("LIMIT")]
        public double MinOvl { get; set; } = 0.8;

        [Category("LIMIT")]
        public double MaxFit { get; set; } = 0.8;

        public AlignLimit() { }

        /// <summary>
        /// The setters change the existing Limit object in place rather than replacing it. Any
        /// other holder of the same ShiftLimit sees the change, and a null Limit makes them throw.
        /// </summary>
        public AlignLimit SetRangeX(double min, double max)
        {
            Limit.X_min = min;
            Limit.X_max = max;
            return this;
        }

        public AlignLimit SetRangeY(double min, double max)
        {
            Limit.Y_min = min;
            Limit.Y_max = max;
            return this;
        }

        public AlignLimit SetRangeZ(double min, double max)
        {
            Limit.Z_min = min;
            Limit.Z_max = max;
            return this;
        }

        public AlignLimit SetRangeRx(double min, double max)
        {
            Limit.Rx_min = min;
            Limit.Rx_max = max;
            return this;
        }

        public AlignLimit SetRangeRy(double min, double max)
        {
            Limit.Ry_min = min;
            Limit.Ry_max = max;
            return this;
        }

        public AlignLimit SetRangeRz(double min, double max)
        {
            Limit.Rz_min = min;
            Limit.Rz_max = max;
            return this;
        }

        /// <summary>
        /// Applies one shared range to all three translation axes. For example, SetRangeT(-10, 10)
        /// leaves X, Y and Z each at -10..10, while the rotation bounds keep their previous values.
        /// </summary>
        public AlignLimit SetRangeT(double min, double max)
        {
            Limit.X_min = min;
            Limit.X_max = max;
            Limit.Y_min = min;
            Limit.Y_max = max;
            Limit.Z_min = min;
            Limit.Z_max = max;
            return this;
        }

        /// <summary>
        /// Works like SetRangeT but for Rx, Ry and Rz; the translation bounds are untouched.
        /// </summary>
        public AlignLimit SetRangeR(double min, double max)
        {
            Limit.Rx_min = min;
            Limit.Rx_max = max;
            Limit.Ry_min = min;
            Limit.Ry_max = max;
            Limit.Rz_min = min;
            Limit.Rz_max = max;
            return this;
        }

        public AlignLimit SetMinOvl(double val)
        {
            MinOvl = val;
            return this;
        }

        public AlignLimit SetMaxFit(double val)
        {
            MaxFit = val;
            return this;
        }
    }
}
