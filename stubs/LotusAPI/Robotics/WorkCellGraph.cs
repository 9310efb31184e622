// Stand-in for the outside library LotusAPI (work-cell graph, namespace LotusAPI.Robotics.Graph), written
// from this project's callers.
//
// Work-cell file format (JSON, read with JsonUtils.ReadFromFile_<WorkCellGraph>):
//   { "Name": "Cell", "Nodes": [ { "Name": "R1", "Type": "Robot", "Parent": "" },
//                                { "Name": "EYE1", "Type": "Eye", "Parent": "R1" }, ... ] }
// Type is one of Base, Robot, Eye, Tool, Object; Parent names another node, or is empty for a root.
using System;
using System.Collections.Generic;
using System.Linq;
using LotusAPI.Controls;

namespace LotusAPI.Robotics.Graph
{
    public enum NodeType { Base, Robot, Eye, Tool, Object }

    public class Node
    {
        public string Name { get; set; } = "";
        public NodeType Type { get; set; } = NodeType.Object;
        public string Parent { get; set; } = "";

        public bool IsRobot => Type == NodeType.Robot;
        public bool IsEye => Type == NodeType.Eye;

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
            Nodes.ForEach(x => x.Children.Clear());
            foreach (var node in Nodes.Where(x => !string.IsNullOrEmpty(x.Parent)))
            {
                var parent = Nodes.Find(x => x.Name == node.Parent);
                if (parent == null) throw new Exception("WorkCellGraph: parent '" + node.Parent + "' of '" + node.Name + "' does not exist");
                parent.Children.Add(node);
            }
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
