// Stand-in for the outside library LotusAPI (namespace LotusAPI.MV), written from this project's callers.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using LotusAPI.Math;

namespace LotusAPI.MV
{
    public enum PixelType
    {
        Gray8,
        BGR24,
        Point3f
    }

    // 8-bit RGBA colour for the drawing calls.
    public struct ColorRGBA
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }

        public static ColorRGBA Red => Color.Red;
        public static ColorRGBA Lime => Color.Lime;
        public static ColorRGBA Black => Color.Black;
        public static ColorRGBA Magenta => Color.Magenta;

        public static implicit operator ColorRGBA(Color c) => new ColorRGBA { R = c.R, G = c.G, B = c.B, A = c.A };
        internal Color ToColor() => Color.FromArgb(A, R, G, B);
        internal int Luma => (R * 77 + G * 150 + B * 29) >> 8;
    }

    // Image buffer: 8-bit gray or BGR pixels in a managed array, rows Stride bytes apart.
    public class Image : ICloneable, IDisposable
    {
        private byte[] m_data;

        public int Width { get; private set; }
        public int Height { get; private set; }
        internal PixelType Type { get; private set; }
        internal int Channels => Type == PixelType.Gray8 ? 1 : Type == PixelType.Point3f ? 12 : 3;
        internal byte[] Data => m_data;
        private GCHandle m_pin;
        internal int Stride => Width * Channels;
        public bool IsEmpty => m_data == null || Width == 0 || Height == 0;

        public Image(Size2i size, PixelType type) : this(size.Width, size.Height, type)
        {
        }

        private Image(int width, int height, PixelType type)
        {
            Width = width;
            Height = height;
            Type = type;
            m_data = new byte[Stride * height];
        }

        public object Clone()
        {
            var img = new Image(Width, Height, Type);
            if (m_data != null)
                Array.Copy(m_data, img.m_data, img.m_data.Length);
            return img;
        }

        ~Image()
        {
            if (m_pin.IsAllocated) m_pin.Free();
        }

        // Row access through raw pointers; the buffer stays pinned until the image is disposed.
        public PixelAccessor<byte> GetBytePixelAccessor() => new PixelAccessor<byte>(this, Pin());
        public PixelAccessor<byte> GetBGRPixelAccessor() => new PixelAccessor<byte>(this, Pin());
        public PixelAccessor<float> GetPoint3fPixelAccessor() => new PixelAccessor<float>(this, Pin());

        private IntPtr Pin()
        {
            if (!m_pin.IsAllocated) m_pin = GCHandle.Alloc(m_data, GCHandleType.Pinned);
            return m_pin.AddrOfPinnedObject();
        }

        public void Dispose()
        {
            if (m_pin.IsAllocated) m_pin.Free();
            m_data = null;
            Width = Height = 0;
        }

        public Image ToGray()
        {
            if (Type == PixelType.Gray8)
                return (Image)Clone();
            var dst = new Image(Width, Height, PixelType.Gray8);
            for (int i = 0, j = 0; i < dst.m_data.Length; i++, j += 3)
                dst.m_data[i] = (byte)((m_data[j] * 29 + m_data[j + 1] * 150 + m_data[j + 2] * 77) >> 8);
            return dst;
        }

        public Image ToBGR()
        {
            if (Type == PixelType.BGR24)
                return (Image)Clone();
            var dst = new Image(Width, Height, PixelType.BGR24);
            for (int i = 0; i < m_data.Length; i++)
                dst.m_data[3 * i] = dst.m_data[3 * i + 1] = dst.m_data[3 * i + 2] = m_data[i];
            return dst;
        }

        // Converts into dst (dst may be this image).
        public void ToBGR(Image dst)
        {
            var img = ToBGR();
            dst.m_data = img.m_data;
            dst.Width = img.Width;
            dst.Height = img.Height;
            dst.Type = img.Type;
        }

        public Image BGR2RGB()
        {
            var dst = (Image)Clone();
            if (Type == PixelType.BGR24)
            {
                for (int i = 0; i < m_data.Length; i += 3)
                {
                    dst.m_data[i] = m_data[i + 2];
                    dst.m_data[i + 2] = m_data[i];
                }
            }
            return dst;
        }

        // Bayer names follow the common convention: the two letters are the pixels at (1,1) and (1,2),
        // so e.g. BayerRG means the sensor's top-left 2x2 block is B G / G R.
        public Image BayerRG2BGR() => Demosaic("BGGR");
        public Image BayerGB2BGR() => Demosaic("GRBG");
        public Image BayerGR2BGR() => Demosaic("GBRG");

        // Bilinear demosaic: each missing channel is the mean of that channel's pixels in the 3x3 neighbourhood.
        private Image Demosaic(string pattern)
        {
            var src = Type == PixelType.Gray8 ? this : ToGray();
            var ch = pattern.Select(c => "BGR".IndexOf(c)).ToArray();
            var dst = new Image(Width, Height, PixelType.BGR24);
            var sum = new int[3];
            var cnt = new int[3];
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    Array.Clear(sum, 0, 3);
                    Array.Clear(cnt, 0, 3);
                    for (int yy = System.Math.Max(0, y - 1); yy <= System.Math.Min(Height - 1, y + 1); yy++)
                    {
                        for (int xx = System.Math.Max(0, x - 1); xx <= System.Math.Min(Width - 1, x + 1); xx++)
                        {
                            int c = ch[(yy & 1) * 2 + (xx & 1)];
                            sum[c] += src.m_data[yy * Width + xx];
                            cnt[c]++;
                        }
                    }
                    int o = (y * Width + x) * 3;
                    for (int c = 0; c < 3; c++)
                        dst.m_data[o + c] = (byte)(cnt[c] == 0 ? 0 : sum[c] / cnt[c]);
                    dst.m_data[o + ch[(y & 1) * 2 + (x & 1)]] = src.m_data[y * Width + x];
                }
            }
            return dst;
        }

        // Nearest-neighbour resize.
        public Image Resize(Size size)
        {
            var dst = new Image(size.Width, size.Height, Type);
            int n = Channels;
            for (int y = 0; y < dst.Height; y++)
            {
                int sy = System.Math.Min(Height - 1, (int)((y + 0.5) * Height / dst.Height));
                for (int x = 0; x < dst.Width; x++)
                {
                    int sx = System.Math.Min(Width - 1, (int)((x + 0.5) * Width / dst.Width));
                    for (int c = 0; c < n; c++)
                        dst.m_data[(y * dst.Width + x) * n + c] = m_data[(sy * Width + sx) * n + c];
                }
            }
            return dst;
        }

        public Image Scale(double factor)
        {
            return Resize(new Size((int)System.Math.Round(Width * factor), (int)System.Math.Round(Height * factor)));
        }

        public Bitmap ToBitmap()
        {
            var bmp = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            var bd = bmp.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            var row = new byte[Width * 3];
            for (int y = 0; y < Height; y++)
            {
                if (Type == PixelType.BGR24)
                    Array.Copy(m_data, y * Stride, row, 0, Stride);
                else
                    for (int x = 0; x < Width; x++)
                        row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = m_data[y * Width + x];
                Marshal.Copy(row, 0, bd.Scan0 + y * bd.Stride, row.Length);
            }
            bmp.UnlockBits(bd);
            return bmp;
        }

        // 8-bit indexed bitmaps load as gray, everything else as BGR.
        public static Image FromBitmap(Bitmap bmp)
        {
            var img = new Image(bmp.Width, bmp.Height, PixelType.BGR24);
            var bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            for (int y = 0; y < img.Height; y++)
                Marshal.Copy(bd.Scan0 + y * bd.Stride, img.m_data, y * img.Stride, img.Stride);
            bmp.UnlockBits(bd);
            return bmp.PixelFormat == PixelFormat.Format8bppIndexed ? img.ToGray() : img;
        }

        public static Image FromFile(string file)
        {
            using (var bmp = new Bitmap(file))
            {
                return FromBitmap(bmp);
            }
        }

        // Format from the extension: .jpg/.jpeg, .bmp, else PNG.
        public void Save(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            var fmt = ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ext == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png;
            using (var bmp = ToBitmap())
            {
                bmp.Save(file, fmt);
            }
        }

        // pos is the left end of the first line's baseline; bg fills the text box when given. The
        // letters come from a built-in 5x7 font, each dot a square of height/8 pixels: the camera
        // page's preview draws on its capture thread, and System.Drawing text on Mono (libgdiplus)
        // beside the UI thread's own text corrupts its heap. Non-ASCII letters show as ?.
        public void DrawText(string text, int height, PointF pos, ColorRGBA color, ColorRGBA? bg = null)
        {
            int k = System.Math.Max(1, (int)System.Math.Round(height / 8.0));
            string[] lines = text.Split('\n');
            int x0 = (int)pos.X, y0 = (int)pos.Y - height;
            // A w x h block of whole pixels from (x, y).
            Action<int, int, int, int, ColorRGBA> fill = (x, y, w, h, c) =>
                FillPolygon(new PointF[] { new PointF(x, y), new PointF(x + w - 1, y), new PointF(x + w - 1, y + h - 1), new PointF(x, y + h - 1) }, c, 1);
            int width = 6 * k * lines.Max(l => l.Length);
            if (bg.HasValue && width > 0)
                fill(x0, y0, width, 8 * k * lines.Length, bg.Value);
            for (int l = 0; l < lines.Length; l++)
            {
                for (int n = 0; n < lines[l].Length; n++)
                {
                    int ch = lines[l][n] >= ' ' && lines[l][n] <= '~' ? lines[l][n] - ' ' : '?' - ' ';
                    for (int col = 0; col < 5; col++)
                    {
                        int bits = Convert.ToInt32(s_font.Substring(2 * (5 * ch + col), 2), 16);
                        for (int row = 0; row < 7; row++)
                        {
                            if ((bits >> row & 1) != 0)
                                fill(x0 + (6 * n + col) * k, y0 + (8 * l + row) * k, k, k, color);
                        }
                    }
                }
            }
        }

        // Columns of the letters ' ' to '~', five a letter, bit 0 the top row.
        private const string s_font =
            "0000000000" + "00005F0000" + "0007000700" + "147F147F14" + "242A7F2A12" + "2313086462" + "3649552250" + "0005030000" +
            "001C224100" + "0041221C00" + "082A1C2A08" + "08083E0808" + "0050300000" + "0808080808" + "0060600000" + "2010080402" +
            "3E5149453E" + "00427F4000" + "4261514946" + "2141454B31" + "1814127F10" + "2745454539" + "3C4A494930" + "0171090503" +
            "3649494936" + "064949291E" + "0036360000" + "0056360000" + "0814224100" + "1414141414" + "0041221408" + "0201510906" +
            "324979413E" + "7E1111117E" + "7F49494936" + "3E41414122" + "7F4141221C" + "7F49494941" + "7F09090101" + "3E41415132" +
            "7F0808087F" + "00417F4100" + "2040413F01" + "7F08142241" + "7F40404040" + "7F0204027F" + "7F0408107F" + "3E4141413E" +
            "7F09090906" + "3E4151215E" + "7F09192946" + "4649494931" + "01017F0101" + "3F4040403F" + "1F2040201F" + "7F2018207F" +
            "6314081463" + "0304780403" + "6151494543" + "007F414100" + "0204081020" + "0041417F00" + "0402010204" + "4040404040" +
            "0001020400" + "2054545478" + "7F48444438" + "3844444420" + "384444487F" + "3854545418" + "087E090102" + "081454543C" +
            "7F08040478" + "00447D4000" + "2040443D00" + "007F102844" + "00417F4000" + "7C04180478" + "7C08040478" + "3844444438" +
            "7C14141408" + "081414187C" + "7C08040408" + "4854545420" + "043F444020" + "3C4040207C" + "1C2040201C" + "3C4030403C" +
            "4428102844" + "0C5050503C" + "4464544C44" + "0008364100" + "00007F0000" + "0041360800" + "0804080408";

        internal byte GetGray(int x, int y)
        {
            x = System.Math.Max(0, System.Math.Min(Width - 1, x));
            y = System.Math.Max(0, System.Math.Min(Height - 1, y));
            int i = (y * Width + x) * Channels;
            return Type == PixelType.Gray8 ? m_data[i] : (byte)((m_data[i] * 29 + m_data[i + 1] * 150 + m_data[i + 2] * 77) >> 8);
        }

        internal void Blend(int x, int y, ColorRGBA c, double alpha)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
                return;
            int i = (y * Width + x) * Channels;
            if (Type == PixelType.Gray8)
            {
                m_data[i] = Mix(m_data[i], c.Luma, alpha);
                return;
            }
            m_data[i] = Mix(m_data[i], c.B, alpha);
            m_data[i + 1] = Mix(m_data[i + 1], c.G, alpha);
            m_data[i + 2] = Mix(m_data[i + 2], c.R, alpha);
        }

        private static byte Mix(byte dst, int src, double alpha)
        {
            return (byte)System.Math.Max(0, System.Math.Min(255, dst + (src - dst) * alpha + 0.5));
        }

        // Fills a convex polygon; pixel centres sit on integer coordinates.
        internal void FillPolygon(PointF[] p, ColorRGBA c, double alpha)
        {
            int x0 = System.Math.Max(0, (int)System.Math.Floor(p.Min(q => q.X)));
            int x1 = System.Math.Min(Width - 1, (int)System.Math.Ceiling(p.Max(q => q.X)));
            int y0 = System.Math.Max(0, (int)System.Math.Floor(p.Min(q => q.Y)));
            int y1 = System.Math.Min(Height - 1, (int)System.Math.Ceiling(p.Max(q => q.Y)));
            for (int y = y0; y <= y1; y++)
            {
                for (int x = x0; x <= x1; x++)
                {
                    bool pos = false, neg = false;
                    for (int i = 0; i < p.Length; i++)
                    {
                        PointF a = p[i], b = p[(i + 1) % p.Length];
                        float cross = (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X);
                        pos |= cross > 0;
                        neg |= cross < 0;
                    }
                    if (!(pos && neg))
                        Blend(x, y, c, alpha);
                }
            }
        }

        internal void DrawLine(PointF a, PointF b, float thickness, ColorRGBA c, double alpha)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float len = (float)System.Math.Sqrt(dx * dx + dy * dy);
            float h = System.Math.Max(1f, thickness) / 2;
            float ux = len > 0 ? dx / len * h : h, uy = len > 0 ? dy / len * h : 0;
            FillPolygon(new[]
            {
                new PointF(a.X - ux - uy, a.Y - uy + ux), new PointF(b.X + ux - uy, b.Y + uy + ux),
                new PointF(b.X + ux + uy, b.Y + uy - ux), new PointF(a.X - ux + uy, a.Y - uy - ux)
            }, c, alpha);
        }
    }

    // Rows of an image as typed pointers (bytes for gray and BGR, floats for x, y, z points).
    public unsafe class PixelAccessor<T> where T : unmanaged
    {
        private readonly IntPtr m_base;
        private readonly int m_stride;

        internal PixelAccessor(Image img, IntPtr basePtr)
        {
            Width = img.Width;
            Height = img.Height;
            m_stride = img.Stride;
            m_base = basePtr;
        }

        public int Width { get; }
        public int Height { get; }
        public T* Ptr(int row) => (T*)(m_base + row * m_stride);
    }
}
