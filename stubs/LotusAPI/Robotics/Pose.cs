// Stand-in for the outside library LotusAPI (namespace LotusAPI.Robotics: robot poses, shift limits
// and offsets), written from this project's callers. Angles are in degrees; a pose's rotation is
// Rz(Rz) * Ry(Ry) * Rx(Rx) (fixed X, Y, Z axes).
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LotusAPI.Math;

namespace LotusAPI.Robotics
{
    public enum RobotCoordinate { User0, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RobotPose
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double Rz { get; set; }

        public RobotPose()
        {
        }

        public RobotPose(double x, double y, double z, double rx, double ry, double rz)
        {
            X = x; Y = y; Z = z; Rx = rx; Ry = ry; Rz = rz;
        }

        public RobotPose(Matrix44d m)
        {
            const double deg = 180.0 / System.Math.PI;
            X = m[0, 3]; Y = m[1, 3]; Z = m[2, 3];
            double sy = -m[2, 0];
            Ry = System.Math.Asin(System.Math.Max(-1, System.Math.Min(1, sy))) * deg;
            if (System.Math.Abs(sy) < 1 - 1e-12)
            {
                Rx = System.Math.Atan2(m[2, 1], m[2, 2]) * deg;
                Rz = System.Math.Atan2(m[1, 0], m[0, 0]) * deg;
            }
            else
            {
                // gimbal lock: the whole rotation about z is given to Rz
                Rx = 0;
                Rz = System.Math.Atan2(-m[0, 1], m[1, 1]) * deg;
            }
        }

        [Browsable(false)]
        public Matrix44d Matrix
        {
            get
            {
                const double rad = System.Math.PI / 180.0;
                double cx = System.Math.Cos(Rx * rad), sx = System.Math.Sin(Rx * rad);
                double cy = System.Math.Cos(Ry * rad), sy = System.Math.Sin(Ry * rad);
                double cz = System.Math.Cos(Rz * rad), sz = System.Math.Sin(Rz * rad);
                return new Matrix44d(
                    cz * cy, cz * sy * sx - sz * cx, cz * sy * cx + sz * sx, X,
                    sz * cy, sz * sy * sx + cz * cx, sz * sy * cx - cz * sx, Y,
                    -sy, cy * sx, cy * cx, Z,
                    0, 0, 0, 1);
            }
        }

        [Browsable(false)]
        public Vector3d T => new Vector3d(X, Y, Z);
        [Browsable(false)]
        public Vector3d RxRyRzDeg => new Vector3d(Rx, Ry, Rz);

        public string ToSimpleString(int digits)
        {
            string f = "F" + digits;
            return string.Join(", ", new[] { X, Y, Z, Rx, Ry, Rz }.Select(v => v.ToString(f, CultureInfo.InvariantCulture)));
        }

        public override string ToString() => "[" + ToSimpleString(3) + "]";
    }

    // A pose with the robot's configuration values and the frame it is given in.
    public class RobotPoseEx
    {
        public RobotPose Pose { get; set; } = new RobotPose();
        public int Config1 { get; set; }
        public int Config2 { get; set; }
        public int Config3 { get; set; }
        public RobotCoordinate Coordinate { get; set; } = RobotCoordinate.User0;
        public int Tool { get; set; }

        public RobotPoseEx()
        {
        }

        public RobotPoseEx(RobotPose pose, int config1, int config2, int config3, RobotCoordinate coordinate, int tool = 0)
        {
            Pose = pose;
            Config1 = config1; Config2 = config2; Config3 = config3;
            Coordinate = coordinate;
            Tool = tool;
        }

        public RobotPoseEx(Matrix44d m, int config1, int config2, int config3, RobotCoordinate coordinate, int tool = 0)
            : this(new RobotPose(m), config1, config2, config3, coordinate, tool)
        {
        }

        [Browsable(false)]
        public Matrix44d Matrix => Pose.Matrix;
        [Browsable(false)]
        public Vector3d T => Pose.T;
        [Browsable(false)]
        public double X => Pose.X;
        [Browsable(false)]
        public double Y => Pose.Y;
        [Browsable(false)]
        public double Z => Pose.Z;
        [Browsable(false), JsonSkip]
        public double Rx { get => Pose.Rx; set => Pose.Rx = value; }
        [Browsable(false), JsonSkip]
        public double Ry { get => Pose.Ry; set => Pose.Ry = value; }
        [Browsable(false), JsonSkip]
        public double Rz { get => Pose.Rz; set => Pose.Rz = value; }
        [Browsable(false)]
        public string SimpleString => Pose.ToSimpleString(3);

        public override string ToString() => Pose + " " + Coordinate;
    }

    // Allowed range of each component of a shift pose.
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ShiftLimit
    {
        public double X_min { get; set; }
        public double X_max { get; set; }
        public double Y_min { get; set; }
        public double Y_max { get; set; }
        public double Z_min { get; set; }
        public double Z_max { get; set; }
        public double Rx_min { get; set; }
        public double Rx_max { get; set; }
        public double Ry_min { get; set; }
        public double Ry_max { get; set; }
        public double Rz_min { get; set; }
        public double Rz_max { get; set; }

        public ShiftLimit()
        {
        }

        public ShiftLimit(double x_min, double x_max, double y_min, double y_max, double z_min, double z_max,
            double rx_min, double rx_max, double ry_min, double ry_max, double rz_min, double rz_max)
        {
            X_min = x_min; X_max = x_max; Y_min = y_min; Y_max = y_max; Z_min = z_min; Z_max = z_max;
            Rx_min = rx_min; Rx_max = rx_max; Ry_min = ry_min; Ry_max = ry_max; Rz_min = rz_min; Rz_max = rz_max;
        }

        // Every component within its [min, max], bounds included.
        public bool IsInLimit(RobotPose p)
        {
            return p.X >= X_min && p.X <= X_max && p.Y >= Y_min && p.Y <= Y_max && p.Z >= Z_min && p.Z <= Z_max
                && p.Rx >= Rx_min && p.Rx <= Rx_max && p.Ry >= Ry_min && p.Ry <= Ry_max && p.Rz >= Rz_min && p.Rz <= Rz_max;
        }

        public bool IsInLimit(Matrix44d m) => IsInLimit(new RobotPose(m));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "X[{0},{1}] Y[{2},{3}] Z[{4},{5}] Rx[{6},{7}] Ry[{8},{9}] Rz[{10},{11}]",
            X_min, X_max, Y_min, Y_max, Z_min, Z_max, Rx_min, Rx_max, Ry_min, Ry_max, Rz_min, Rz_max);
    }

    // A fixed offset pose added to the measured shift.
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ShiftOffset
    {
        public double DX { get; set; }
        public double DY { get; set; }
        public double DZ { get; set; }
        public double DRx { get; set; }
        public double DRy { get; set; }
        public double DRz { get; set; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0:F3}, {1:F3}, {2:F3}, {3:F3}, {4:F3}, {5:F3}]", DX, DY, DZ, DRx, DRy, DRz);
    }

    // Property-grid editors: the value is edited in a small dialog holding a property grid.
    public class ShiftLimitEditor : PoseObjectEditor
    {
    }

    public class ShiftOffsetEditor : PoseObjectEditor
    {
    }

    public class PoseObjectEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null) return value;
            var svc = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            using (var form = new Form { Text = value.GetType().Name, Width = 360, Height = 420, StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = value, ToolbarVisible = false });
                if (svc != null) svc.ShowDialog(form); else form.ShowDialog();
            }
            return value;
        }
    }
}
