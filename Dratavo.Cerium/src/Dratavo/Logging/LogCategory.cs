using System;

namespace Dratavo.Logging
{
    public enum LogLevel { Trace, Debug, Info, Warn, Error }

    /// <summary>
    /// A named part of the program whose lines go through <see cref="Logger"/> prefixed with its name,
    /// dropping those below its level: <see cref="DebugLevel"/> in debug builds, <see cref="AlphaLevel"/> otherwise.
    /// </summary>
    public class LogCategory
    {
        private readonly string _name;

        public LogCategory(string name) { _name = name; }

        public LogLevel DebugLevel { get; set; } = LogLevel.Debug;
        public LogLevel AlphaLevel { get; set; } = LogLevel.Info;
#if DEBUG
        private bool On(LogLevel level) { return level >= DebugLevel; }
#else
        private bool On(LogLevel level) { return level >= AlphaLevel; }
#endif

        public void Trace(string message, object data = null) { if (On(LogLevel.Trace)) Logger.Trace(_name + ": " + message, data); }
        public void Debug(string message, object data = null) { if (On(LogLevel.Debug)) Logger.Debug(_name + ": " + message, data); }
        public void Info(string message, object data = null) { if (On(LogLevel.Info)) Logger.Info(_name + ": " + message, data); }
        public void Warn(string message, object data = null) { if (On(LogLevel.Warn)) Logger.Warn(_name + ": " + message, data); }
        public void Error(Exception ex, string message = null) { if (On(LogLevel.Error)) Logger.Error(ex, _name + ": " + message); }
    }
}
