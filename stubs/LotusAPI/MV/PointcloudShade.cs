// Stand-in for the outside library LotusAPI (LotusAPI.MV.Pointcloud.ShadeImage), written from this
// project's callers (result saving writes each cloud's shade image as a .jpg).
namespace LotusAPI.MV
{
    public partial class Pointcloud
    {
        // The grid lit from the viewer's side: each valid point is as bright as its surface normal
        // (from its grid neighbours) faces the z axis; invalid points are black. Null for an empty cloud.
        public Image ShadeImage
        {
            get
            {
                if (Width == 0 || Height == 0) return null;
                var img = new Image(new Math.Size2i(Width, Height), PixelType.Gray8);
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        int i = y * Width + x;
                        if (!IsValid(i)) continue;
                        int l = x > 0 && IsValid(i - 1) ? i - 1 : i, r = x < Width - 1 && IsValid(i + 1) ? i + 1 : i;
                        int u = y > 0 && IsValid(i - Width) ? i - Width : i, d = y < Height - 1 && IsValid(i + Width) ? i + Width : i;
                        var n = (GetVertex(r) - GetVertex(l)).ToVector3d().Cross((GetVertex(d) - GetVertex(u)).ToVector3d());
                        double len = n.Norm();
                        img.Data[i] = (byte)(len > 0 ? 255 * System.Math.Abs(n.Z) / len : 255);
                    }
                }
                return img;
            }
        }
    }
}
