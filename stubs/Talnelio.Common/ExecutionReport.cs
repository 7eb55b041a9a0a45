// Stand-in for the host SDK's execution report (IExecutionReport and EcmExecutionReport).
using System.Collections.Generic;
using Talnelio.Common.ExecutionReport;

namespace Talnelio.Common.ExecutionReport
{
    public enum ExecutionReportEntryType
    {
        Debug,
        Message,
        Information,
        Warning,
        Error
    }

    public class ExecutionReportEntry
    {
        public ExecutionReportEntry(ExecutionReportEntryType type, string message)
        {
            Type = type;
            Message = message;
        }

        public ExecutionReportEntryType Type { get; }

        public string Message { get; }

        public override string ToString() => $"{Type}: {Message}";
    }

    public interface IExecutionReport
    {
        IReadOnlyList<ExecutionReportEntry> Entries { get; }

        void AddEntry(ExecutionReportEntryType type, string format, params object[] args);

        void ERDebug(string format, params object[] args);
    }
}

namespace Talnelio.Common.EcmExporter
{
    /// <summary>
    /// Keeps every entry in order; safe to fill from several worker threads.
    /// </summary>
    public class EcmExecutionReport : IExecutionReport
    {
        private readonly List<ExecutionReportEntry> _entries = new List<ExecutionReportEntry>();

        public IReadOnlyList<ExecutionReportEntry> Entries
        {
            get
            {
                lock (_entries)
                {
                    return _entries.ToArray();
                }
            }
        }

        public void AddEntry(ExecutionReportEntryType type, string format, params object[] args)
        {
            var message = args != null && args.Length > 0 ? string.Format(format, args) : format;
            lock (_entries)
            {
                _entries.Add(new ExecutionReportEntry(type, message));
            }
        }

        public void ERDebug(string format, params object[] args)
        {
            AddEntry(ExecutionReportEntryType.Debug, format, args);
        }
    }
}
