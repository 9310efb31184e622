// Stand-in for the outside library LotusAPI (LotusAPI.HW capture thread), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Image = LotusAPI.MV.Image;

namespace LotusAPI.HW
{
    // Grabs one frame from every camera CaptureFPS times a second and raises ImageReceived with the
    // frames (null for a camera that gave none), a running frame id and the ms since ResumeRestart.
    public class CameraCaptureThread
    {
        public delegate void ImageReceivedHandler(List<Image> imgs, int frame_id, double time_ms);
        public delegate void ThreadStateHandler();

        private Thread m_thread;
        private volatile bool m_run;
        private volatile bool m_paused;
        private readonly Stopwatch m_clock = new Stopwatch();
        private int m_frameId;

        public event ImageReceivedHandler ImageReceived;
        public event ThreadStateHandler ThreadStartedEvent;
        public event ThreadStateHandler ThreadStoppedEvent;
        public event ThreadStateHandler FatalStopEvent;

        public CameraDevice[] Cameras { get; private set; } = new CameraDevice[0];
        public int CaptureFPS { get; set; } = 5;
        public bool Started { get { return m_run; } }

        public void SetCameras(CameraDevice[] cameras)
        {
            Cameras = cameras ?? new CameraDevice[0];
        }

        public void Start()
        {
            if (m_run) return;
            m_run = true;
            m_paused = false;
            m_frameId = 0;
            m_clock.Restart();
            m_thread = new Thread(Run) { IsBackground = true, Name = "CameraCapture" };
            m_thread.Start();
            Logger.Debug("Capture thread started.");
            ThreadStartedEvent?.Invoke();
        }

        public void Stop()
        {
            if (!m_run) return;
            m_run = false;
            if (m_thread != null && m_thread != Thread.CurrentThread)
                m_thread.Join(5000);
            Logger.Debug("Capture thread stopped.");
            ThreadStoppedEvent?.Invoke();
        }

        public void Pause()
        {
            m_paused = true;
        }

        // Resumes delivery and restarts the clock that ImageReceived's time_ms counts from.
        public void ResumeRestart()
        {
            m_clock.Restart();
            m_paused = false;
        }

        private void Run()
        {
            try
            {
                var next = Stopwatch.StartNew();
                long due = 0;
                // A thread left behind by a Stop called from its own handler ends here.
                while (m_run && m_thread == Thread.CurrentThread)
                {
                    if (m_paused)
                    {
                        Thread.Sleep(2);
                        continue;
                    }
                    long wait = due - next.ElapsedMilliseconds;
                    if (wait > 0)
                    {
                        Thread.Sleep((int)System.Math.Min(wait, 20));
                        continue;
                    }
                    due = next.ElapsedMilliseconds + 1000 / System.Math.Max(1, CaptureFPS);

                    double t = m_clock.Elapsed.TotalMilliseconds;
                    var imgs = new List<Image>();
                    foreach (var cam in Cameras)
                        imgs.Add(cam?.Grab());
                    if (m_run && !m_paused)
                        ImageReceived?.Invoke(imgs, m_frameId++, t);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Capture thread failed: " + e.Message);
                if (m_thread != Thread.CurrentThread) return;
                m_run = false;
                FatalStopEvent?.Invoke();
            }
        }
    }
}
