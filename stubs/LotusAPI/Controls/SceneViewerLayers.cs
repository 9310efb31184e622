// Stand-in for the outside library LotusAPI (LotusAPI.Controls.SceneViewer: named layers of scene
// objects and coordinate frames), written from this project's callers. The scene is kept, not drawn.
using System.Collections.Generic;
using System.Drawing;
using LotusAPI.Math;
using LotusAPI.MV;

namespace LotusAPI.Controls
{
    public partial class SceneViewer
    {
        private readonly Dictionary<string, SceneLayer> m_layers = new Dictionary<string, SceneLayer>();

        // The layer of that name (made when first asked for).
        public SceneLayer this[string name]
        {
            get
            {
                lock (m_layers)
                {
                    if (!m_layers.TryGetValue(name, out var layer)) m_layers[name] = layer = new SceneLayer();
                    return layer;
                }
            }
        }
    }

    public class SceneLayer
    {
        private readonly Dictionary<string, SceneObject> m_objects = new Dictionary<string, SceneObject>();

        // Coordinate frames shown in the layer: name, pose and axis length.
        public Dictionary<string, (Matrix44d Pose, float Size)> Coordinates { get; } = new Dictionary<string, (Matrix44d, float)>();

        public SceneObject this[string name]
        {
            get
            {
                lock (m_objects)
                {
                    if (!m_objects.TryGetValue(name, out var obj)) m_objects[name] = obj = new SceneObject();
                    return obj;
                }
            }
        }

        public void AddCoordinates(string name, Matrix44d pose, float size) => Coordinates[name] = (pose, size);

        public void Clear()
        {
            lock (m_objects) m_objects.Clear();
            Coordinates.Clear();
        }
    }

    public class SceneObject
    {
        public GObject Object { get; private set; }
        public Color Color { get; private set; }

        public void UpdateObject(GObject obj, Color color)
        {
            Object = obj;
            Color = color;
        }
    }
}
