// Stand-in for SharpGL: the enums that this project's designer files set, written from those callers.
// Nothing renders through OpenGL here; the views that take these settings draw with GDI+.
namespace SharpGL
{
    public enum RenderContextType { FBO }

    public enum RenderTrigger { Manual }
}

namespace SharpGL.Version
{
    public enum OpenGLVersion { OpenGL2_1, OpenGL3_3 }
}
