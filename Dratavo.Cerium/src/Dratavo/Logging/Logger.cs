/*
 * Every public overload passes a fixed level label to Write, which builds one line and sends it to
 * both the debug output and standard error; no level filtering happens here.
 */
using System;
using System.Diagnostics;

namespace Dratavo.Logging
{
    /// <summary>
    /// Writes the libraries' log lines, with an optional exception and data object, to the debug output and the console.
    /// </summary>
    public static class Logger
    {
        public static void Trace(string message, object data = null) { Write("TRACE", null, message, data); }
        public static void Debug(string message, object data = null) { Write("DEBUG", null, message, data); }
        public static void Debug(Exception ex, string message = null, object data = null) { Write("DEBUG", ex, message, data); }
        public static void Info(string message, object data = null) { Write("INFO", null, message, data); }
        public static void Info(Exception ex, string message = null, object data = null) { Write("INFO", ex, message, data); }
        public static void Warn(string message, object data = null) { Write("WARN", null, message, data); }
        public static void Warn(Exception ex, string message = null, object data = null) { Write("WARN", ex, message, data); }
        public static void Error(string message, object data = null) { Write("ERROR", null, message, data); }
        public static void Error(Exception ex, string message = null, object data = null) { Write("ERROR", ex, message, data); }

        private static void Write(string level, Exception ex, string message, object data)
        {
            // A warning logged at 14:03:07.512 UTC starts as "14:03:07.512 [WARN] " followed by
            // the message; the time is 24-hour with milliseconds and no date.
            var line = DateTime.UtcNow.ToString("HH:mm:ss.fff") + " [" + level + "] " + message;
            if (data != null) line += " " + data;
            // The exception's ToString, with its stack trace, goes on the following line.
            if (ex != null) line += Environment.NewLine + ex;
            System.Diagnostics.Debug.WriteLine(line);
            Console.Error.WriteLine(line);
        }
    }
}
