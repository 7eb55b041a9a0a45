// Stand-in for the host SDK's logging (Talnelio.Common.Log): messages go to System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Linq;

namespace Talnelio.Common
{
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }

    public static class Log
    {
        public static void WriteLine(LogLevel level, object source, string format, params object[] args)
        {
            Write(level, source, null, format, args);
        }

        public static void WriteLine(object source, string message, Exception exception)
        {
            Write(LogLevel.Error, source, exception, message, null);
        }

        public static void DebugWrite(object source, string format, params object[] args)
        {
            Write(LogLevel.Debug, source, null, format, args);
        }

        public static void DebugWrite(object source, Exception exception, string format, params object[] args)
        {
            Write(LogLevel.Debug, source, exception, format, args);
        }

        private static void Write(LogLevel level, object source, Exception exception, string format, object[] args)
        {
            var message = format ?? string.Empty;
            if (args != null && args.Length > 0)
            {
                try
                {
                    message = string.Format(message, args);
                }
                catch (FormatException)
                {
                }
                exception = exception ?? args.OfType<Exception>().FirstOrDefault();
            }
            var name = source as string ?? source?.GetType().Name;
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} [{name}] {message}" +
                (exception == null ? string.Empty : Environment.NewLine + exception));
        }
    }
}
