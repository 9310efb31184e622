// Stand-in for the outside library LotusAPI (TicToc, a latency timer), written from this project's callers.
using System.Diagnostics;

namespace LotusAPI
{
    // Starts timing when made; prints the time since then.
    public class TicToc
    {
        private readonly Stopwatch m_watch = Stopwatch.StartNew();

        public double ElapsedMilliseconds => m_watch.Elapsed.TotalMilliseconds;

        // Restarts the timer.
        public void Tic() => m_watch.Restart();

        // Milliseconds since the last Tic (or since the timer was made).
        public double Toc() => ElapsedMilliseconds;

        public override string ToString()
        {
            return ElapsedMilliseconds.ToString("F1") + " ms";
        }
    }
}
