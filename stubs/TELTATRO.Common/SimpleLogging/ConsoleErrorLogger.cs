// Stand-in for TELTATRO.Common.SimpleLogging.Console (not served by any registry here):
// writes every entry as one console line.
using TELTATRO.Common.Logging;

namespace TELTATRO.Common.SimpleLogging.Console;

public class ConsoleErrorLogger : IErrorLogger, IEventLogger
{
    public void AddToErrorLog(string message, LogMetaData? logMetaData = null) => Write("ERROR", message, logMetaData);

    public void AddToErrorLog(Exception exception, LogMetaData? logMetaData = null) => Write("ERROR", exception.ToString(), logMetaData);

    public void AddWarningToErrorLog(string message, LogMetaData? logMetaData = null) => Write("WARN", message, logMetaData);

    public void AddToSystemLog(string message, LogMetaData? logMetaData = null) => Write("INFO", message, logMetaData);

    private static void Write(string level, string message, LogMetaData? logMetaData)
        => System.Console.WriteLine($"{DateTime.UtcNow:O} {level} {logMetaData}{message}");
}
