// Stand-in for the outside library LotusAPI (logging), written from this project's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LotusAPI
{
    // Bit values, so that a logger can be added for a set of levels; Warning in such a set stands
    // for Warn.
    public enum LogLevel { Debug = 1, Info = 2, Warn = 4, Error = 8, Audit = 16, Warning = 32, Fatal = 64 }

    // How a log display writes the time of a line.
    public enum LogTimeFormat { Time }

    public interface ILogger
    {
        void Log(LogLevel level, DateTime time, string message);
    }

    // Thread-safe logger hub: every message goes to the console and to each added logger.
    public static class Logger
    {
        private static readonly List<ILogger> m_loggers = new List<ILogger>();
        private static readonly Dictionary<ILogger, LogLevel> m_levels = new Dictionary<ILogger, LogLevel>();

        public static void Add(ILogger l)
        {
            if (l == null) return;
            lock (m_loggers) { m_loggers.Add(l); }
        }

        // A logger that gets only the messages of the given levels.
        public static void Add(ILogger l, LogLevel levels)
        {
            if (l == null) return;
            lock (m_loggers)
            {
                m_loggers.Add(l);
                m_levels[l] = (levels & LogLevel.Warning) != 0 ? levels | LogLevel.Warn : levels;
            }
        }

        public static void Remove(ILogger l)
        {
            if (l == null) return;
            lock (m_loggers) { m_loggers.Remove(l); m_levels.Remove(l); }
        }

        public static void Debug(string m) { Write(LogLevel.Debug, m); }
        // Details such as stack traces, written at debug level.
        public static void Trace(string m) { Write(LogLevel.Debug, m); }
        public static void Info(string m) { Write(LogLevel.Info, m); }
        public static void Warn(string m) { Write(LogLevel.Warn, m); }
        public static void Error(string m) { Write(LogLevel.Error, m); }
        public static void Log(string m) { Write(LogLevel.Info, m); }

        internal static string Format(LogLevel level, DateTime time, string message)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level.ToString().ToUpper() + "] " + message;
        }

        private static void Write(LogLevel level, string message)
        {
            DateTime now = DateTime.Now;
            ILogger[] loggers;
            lock (m_loggers)
            {
                Console.WriteLine(Format(level, now, message));
                loggers = m_loggers.Where(l => !m_levels.ContainsKey(l) || (m_levels[l] & level) != 0).ToArray();
            }
            foreach (var l in loggers)
            {
                try { l.Log(level, now, message); }
                catch (Exception e) { Console.WriteLine("Logger failed: " + e.Message); }
            }
        }
    }

    // Appends one line per message to a text file.
    public class FileLogger : ILogger
    {
        private readonly string m_path;

        public FileLogger(string path)
        {
            m_path = path;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
        }

        public void Log(LogLevel level, DateTime time, string message)
        {
            lock (this)
            {
                File.AppendAllText(m_path, Logger.Format(level, time, message) + Environment.NewLine);
            }
        }
    }

    // Application event log: recorded through the logger.
    public static class EventLog
    {
        public static void Info(string message, int id = 0)
        {
            Logger.Info("[EVENT " + id + "] " + message);
        }
    }
}
