// Stand-in for the outside library LotusAPI (TicToc, a latency timer), written from this project's callers.
using System.Diagnostics;

namespace LotusAPI
{
    // Starts timing when made; prints the time since then.
    public class TicToc
    {
        private readonly Stopwatch m_watch = Stopwatch.StartNew();

        public double ElapsedMilliseconds => m_watch.Elapsed.TotalMilliseconds;

        public override string ToString()
        {
            return ElapsedMilliseconds.ToString("F1") + " ms";
        }
    }
}
