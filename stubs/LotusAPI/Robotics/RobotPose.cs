// Stand-in for the outside library LotusAPI (namespace LotusAPI.Robotics: robot poses), written from
// this project's callers. Branch p1 owns these types: this copy of p1's work in progress, with the
// members the work-cell files use (T, X/Y/Z, settable Rx/Ry/Rz, SimpleString, RxRyRzDeg), stands in until
// p1's file is merged. Angles are in degrees; a pose's rotation is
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

}
