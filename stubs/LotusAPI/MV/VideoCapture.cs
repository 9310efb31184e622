// Stand-in for the outside library LotusAPI (LotusAPI.MV.VideoCapture), written from this project's
// callers. Reads frames from an image sequence: a file name pattern with a printf-style number
// ("frame_%04d.png"), a folder of images (in name order) or a single image; there is no video codec.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace LotusAPI.MV
{
    public class VideoCapture
    {
        private static readonly string[] s_exts = { ".png", ".jpg", ".jpeg", ".bmp", ".tif", ".tiff", ".gif" };
        private readonly List<string> m_files;
        private int m_next;

        public VideoCapture(string file)
        {
            m_files = Sequence(file);
            if (m_files.Count == 0) throw new FileNotFoundException("No frames in " + file, file);
        }

        private static List<string> Sequence(string file)
        {
            if (Directory.Exists(file))
                return Directory.GetFiles(file).Where(f => s_exts.Contains(Path.GetExtension(f).ToLowerInvariant()))
                    .OrderBy(f => f, StringComparer.Ordinal).ToList();
            var m = Regex.Match(file, @"%0?(\d*)d");
            if (!m.Success) return File.Exists(file) ? new List<string> { file } : new List<string>();
            var list = new List<string>();
            int start = File.Exists(Frame(file, m, 0)) ? 0 : 1;
            for (int i = start; File.Exists(Frame(file, m, i)); i++) list.Add(Frame(file, m, i));
            return list;
        }

        private static string Frame(string pattern, Match m, int i)
        {
            string num = m.Groups[1].Value == "" ? i.ToString() : i.ToString().PadLeft(int.Parse(m.Groups[1].Value), '0');
            return pattern.Substring(0, m.Index) + num + pattern.Substring(m.Index + m.Length);
        }

        public int FrameCount => m_files.Count;

        // Frames per second of the sequence.
        public double FPS { get; set; } = 25;

        // Index of the frame that the last Capture returned.
        public int FrameIndex { get; private set; }

        // The next Capture returns this frame.
        public void SetFramePos(int frame)
        {
            m_next = System.Math.Max(0, System.Math.Min(frame, FrameCount));
        }

        // The next frame, or null past the end.
        public Image Capture()
        {
            if (m_next >= FrameCount) return null;
            FrameIndex = m_next;
            return Image.FromFile(m_files[m_next++]);
        }
    }
}
