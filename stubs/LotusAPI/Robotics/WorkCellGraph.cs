// Stand-in for the outside library LotusAPI (work-cell graph, namespace LotusAPI.Robotics.Graph), written
// from this project's callers.
//
// Work-cell file format (JSON, read with JsonUtils.ReadFromFile_<WorkCellGraph>):
//   { "Name": "Cell", "Nodes": [ { "Name": "R1", "Type": "Robot", "Parent": "BASE", "Frame": {"Data": [16 values]} },
//                                { "Name": "EYE1", "Type": "Eye", "Parent": "R1", "Frame": ... }, ... ] }
// Type is one of Base, Robot, Eye, Tool, Object; Parent names another node, or is empty for a root.
// Frame (row-major 4x4, identity when left out) places the node in its parent; in a robot's child the
// parent is the robot's flange, which moves with the robot's pose. A robot's Tools list gives its tool
// frames by tool number.
using System;
using System.Collections.Generic;
using System.Linq;
using LotusAPI.Controls;
using LotusAPI.Math;

namespace LotusAPI.Robotics.Graph
{
    public enum NodeType { Base, Robot, Eye, Tool, Object }

    public class Node
    {
        public string Name { get; set; } = "";
        public NodeType Type { get; set; } = NodeType.Object;
        public string Parent { get; set; } = "";

        public Matrix44d Frame { get; set; } = Matrix44d.Eye();
        public List<Matrix44d> Tools { get; set; } = new List<Matrix44d>();

        public bool IsRobot => Type == NodeType.Robot;
        public bool IsEye => Type == NodeType.Eye;

        // An eye carried by a robot.
        [JsonSkip]
        public bool IsEyeOnHand => IsEye && Ancestors().Any(x => x.IsRobot);

        [JsonSkip]
        public Node ParentNode { get; internal set; } = null;

        internal IEnumerable<Node> Ancestors()
        {
            for (var n = ParentNode; n != null; n = n.ParentNode) yield return n;
        }

        // The robot's last reported pose (robot nodes).
        [JsonSkip]
        public RobotPoseEx Pose { get; set; } = null;
        [JsonSkip]
        public List<Node> Children { get; } = new List<Node>();
    }

    public class WorkCellGraph
    {
        public string Name { get; set; } = "";
        public List<Node> Nodes { get; set; } = new List<Node>();

        // Links each node to its parent; names must be unique and parents must exist.
        public void Init()
        {
            var dup = Nodes.GroupBy(x => x.Name).FirstOrDefault(g => g.Count() > 1);
            if (dup != null) throw new Exception("WorkCellGraph: node name '" + dup.Key + "' is used twice");
            Nodes.ForEach(x => { x.Children.Clear(); x.ParentNode = null; });
            foreach (var node in Nodes.Where(x => !string.IsNullOrEmpty(x.Parent)))
            {
                var parent = Nodes.Find(x => x.Name == node.Parent);
                if (parent == null) throw new Exception("WorkCellGraph: parent '" + node.Parent + "' of '" + node.Name + "' does not exist");
                parent.Children.Add(node);
                node.ParentNode = parent;
            }
        }

        public Node GetNode(string name)
        {
            var node = Nodes.Find(x => x.Name == name);
            if (node == null) throw new Exception("WorkCellGraph: no node '" + name + "'");
            return node;
        }

        // The node's frame in the root frame, with the robots at the given flange poses.
        private Matrix44d World(Node node, Dictionary<string, Matrix44d> robot_poses)
        {
            if (node.ParentNode == null && !string.IsNullOrEmpty(node.Parent)) Init();
            Matrix44d m = node.Frame ?? Matrix44d.Eye();
            for (var child = node; child.ParentNode != null; child = child.ParentNode)
            {
                var parent = child.ParentNode;
                if (parent.IsRobot)
                {
                    if (robot_poses == null || !robot_poses.TryGetValue(parent.Name, out Matrix44d pose) || pose == null)
                        throw new Exception("WorkCellGraph: no pose of robot '" + parent.Name + "'");
                    m = pose * m;
                }
                m = (parent.Frame ?? Matrix44d.Eye()) * m;
            }
            return m;
        }

        // "A->B": the transform that takes points of frame A into frame B.
        public Matrix44d GetMatrix(string path, Dictionary<string, Matrix44d> robot_poses)
        {
            string[] ends = path.Split(new[] { "->" }, StringSplitOptions.None);
            if (ends.Length != 2) throw new Exception("WorkCellGraph: bad path '" + path + "'");
            return World(GetNode(ends[1].Trim()), robot_poses).Inv() * World(GetNode(ends[0].Trim()), robot_poses);
        }

        // True when the pose is given with the robot's null tool: tool 0, or a tool whose frame lies within
        // the tolerance of the flange.
        public bool RobotPoseIsNullToolPose(Node robot, RobotPoseEx pose, double tolerance)
        {
            if (robot == null || pose == null) return false;
            if (pose.Tool == 0) return true;
            if (pose.Tool >= robot.Tools.Count) return false;
            var tool = robot.Tools[pose.Tool];
            return tool.T3.Norm() <= tolerance && (tool.R3 - Matrix33d.Eye()).Norm() < 1e-6;
        }

        public void SetupView(SceneViewer viewer)
        {
            viewer?.Render();
        }

        public void UpdateRobotPose(SceneViewer viewer, Node node, RobotPoseEx pose)
        {
            if (node == null) return;
            node.Pose = pose;
            viewer?.Render();
        }
    }
}
