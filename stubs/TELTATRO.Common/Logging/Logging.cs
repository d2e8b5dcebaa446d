// Stand-in for the TELTATRO.Common logging contracts (not served by any registry here):
// only the members this project calls.
namespace TELTATRO.Common.Logging;

public interface IErrorLogger
{
    void AddToErrorLog(string message, LogMetaData? logMetaData = null);
    void AddToErrorLog(Exception exception, LogMetaData? logMetaData = null);
    void AddWarningToErrorLog(string message, LogMetaData? logMetaData = null);
    void AddToSystemLog(string message, LogMetaData? logMetaData = null);
}

public interface IEventLogger
{
    void AddToErrorLog(Exception exception, LogMetaData? logMetaData = null);
}

/// <summary>
/// Context written beside a log entry; the tenant code is the only context this project gives.
/// </summary>
public sealed class LogMetaData
{
    public static readonly LogMetaData None = new(null);

    private LogMetaData(string? tenantCode) => TenantCode = tenantCode;

    public string? TenantCode { get; }

    public static LogMetaData Create(string? tenantCode) => new(tenantCode);

    public override string ToString() => TenantCode is null ? "" : $"[{TenantCode}] ";
}
