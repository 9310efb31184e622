// Stand-in for the outside library LotusAPI (hand-eye system, namespace LotusAPI.Robotics), written from
// this project's callers.
using LotusAPI.Math;
using LotusAPI.MV;

namespace LotusAPI.Robotics
{
    public enum HandEyeConfig { OnTheArm, Fixed }

    // How the UF points are given: in robot base coordinates.
    public enum UFRefFrame { UFOrigBase }

    // A scanner's place on the robot cell: on the arm (EyeToHand maps eye points into the flange frame)
    // or fixed (EyeToHand maps them into the base frame); a user frame (UF) from three points, and the
    // car coordinates (CC) frame.
    public class HandEyeSystem
    {
        public HandEyeConfig HandEyeConfig { get; set; } = HandEyeConfig.OnTheArm;
        public Matrix44d EyeToHand { get; set; } = Matrix44d.Eye();
        public Matrix44d CCToBase { get; set; } = Matrix44d.Eye();
        public bool EnableUF { get; set; } = false;
        public Point3f UForgBase { get; set; } = new Point3f(0, 0, 0);
        public Point3f UFxxBase { get; set; } = new Point3f(1000, 0, 0);
        public Point3f UFxyBase { get; set; } = new Point3f(0, 1000, 0);

        // The user frame in base coordinates, made by Init.
        [JsonSkip]
        public Matrix44d UFToBase { get; private set; } = Matrix44d.Eye();

        public HandEyeSystem Clone()
        {
            var he = (HandEyeSystem)MemberwiseClone();
            he.EyeToHand = EyeToHand.Clone();
            he.CCToBase = CCToBase.Clone();
            he.UFToBase = UFToBase.Clone();
            return he;
        }

        public void SetUF(UFRefFrame frame, Point3f org, Point3f xx, Point3f xy)
        {
            UForgBase = org;
            UFxxBase = xx;
            UFxyBase = xy;
        }

        // Builds the user frame: X from the origin towards xx, Y towards xy in that plane, Z = X x Y.
        public void Init()
        {
            if (!EnableUF)
            {
                UFToBase = Matrix44d.Eye();
                return;
            }
            Vector3d x = (UFxxBase - UForgBase).ToVector3d().Unit();
            Vector3d z = x.Cross((UFxyBase - UForgBase).ToVector3d()).Unit();
            Vector3d y = z.Cross(x);
            UFToBase = LotusAPI.Math.Utils.CreateTransform(LotusAPI.Math.Utils.Rot3(x, y, z), UForgBase.ToVector3d());
        }

        private Matrix44d EyeToBaseMatrix(Matrix44d robot) => HandEyeConfig == HandEyeConfig.OnTheArm ? robot * EyeToHand : EyeToHand;

        private static Pointcloud Moved(Pointcloud pc, Matrix44d m)
        {
            var cloud = pc.MakeClone();
            cloud.Matrix = m;
            cloud.ApplyTransform();
            return cloud;
        }

        // The cloud in base coordinates, given the robot's flange pose.
        public Pointcloud EyeToBase(Pointcloud pc, Matrix44d robot) => Moved(pc, EyeToBaseMatrix(robot));
        public Pointcloud EyeToUF(Pointcloud pc, Matrix44d robot) => Moved(pc, UFToBase.Inv() * EyeToBaseMatrix(robot));
        public Pointcloud EyeToCC(Pointcloud pc, Matrix44d robot) => Moved(pc, CCToBase.Inv() * EyeToBaseMatrix(robot));
    }
}
