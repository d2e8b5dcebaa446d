using System;
using System.Threading;
using System.Threading.Tasks;
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Core.Configuration;

namespace TELTATRO.Communication.Core.Resilience;

// In-process per-provider transient-outage circuit: when a provider's sends fail
// *transiently* N times in a row, the consumer HOLDS messages and probes the provider at a
// backed-off interval until it answers again, then resumes.
//
// State is deliberately in-memory and process-local. A restart resets the circuit to CLOSED.
//
// Thread-safety: every state read/mutate takes the lock. WaitUntilClosed polls IsOpen rather
// than holding the lock across the probe, so a concurrent ReportSuccess can close the circuit
// to end the hold, and concurrent transient failures just no-op once it is open.
public class ProviderOutageGuard
{
    private readonly Func<Task<bool>> _probeProvider;
    private readonly ProviderOutageOptions _options;
    private readonly TimeSpan? _maxHold;
    private readonly IErrorLogger _errorLogger;
    private readonly object _stateLock = new();

    private int _consecutiveTransientFailures;
    private DateTime? _openedUTC;

    // probeProvider: a cheap call against the provider that succeeds only when it is usable again.
    //
    // maxHold: null means the hold runs until the provider answers.
    public ProviderOutageGuard(Func<Task<bool>> probeProvider,
                               ProviderOutageOptions options,
                               TimeSpan? maxHold,
                               IErrorLogger errorLogger)
    {
        _probeProvider = probeProvider ?? throw new ArgumentNullException(nameof(probeProvider));
        // Null options fall back to defaults instead of failing.
        _options = options ?? new ProviderOutageOptions();
        _maxHold = maxHold;
        _errorLogger = errorLogger ?? throw new ArgumentNullException(nameof(errorLogger));
    }

    public bool IsOpen
    {
        get
        {
            lock (_stateLock)
                return _openedUTC.HasValue;
        }
    }

    // UTC instant the circuit last opened, or null while CLOSED (observability readout).
    public DateTime? OpenedUTC
    {
        get
        {
            lock (_stateLock)
                return _openedUTC;
        }
    }

    public int ConsecutiveTransientFailures
    {
        get
        {
            lock (_stateLock)
                return _consecutiveTransientFailures;
        }
    }

    // A send completed authoritatively.
    // Resets the streak; if the circuit was open, it closes and normal consumption resumes.
    public void ReportSuccess()
    {
        lock (_stateLock)
        {
            _consecutiveTransientFailures = 0;
            // Logged only on an open-to-closed change, not on every success.
            if (_openedUTC.HasValue)
                _errorLogger.AddToSystemLog("Email provider is sending again; resuming normal consumption.",
                    LogMetaData.Create("SYSTEM"));
            _openedUTC = null;
        }
    }

    // A send failed transiently. Returns true when this call OPENED the circuit.
    public bool ReportTransientFailure(string reason)
    {
        lock (_stateLock)
        {
            _consecutiveTransientFailures++;
            // The threshold is floored at 1, so a setting of 0 or less opens on the first failure.
            // With 3: failures one and two return false, and the third opens. Once open, later
            // failures only raise the count.
            if (_openedUTC.HasValue || _consecutiveTransientFailures < Math.Max(1, _options.PauseAfterConsecutiveTransientFailures))
                return false;

            _openedUTC = DateTime.UtcNow;
        }

        // Logging happens after the lock is released, so a slow logger does not block other state
        // calls.
        var holdClause = _maxHold.HasValue
            ? $"each message is held up to {_maxHold.Value.TotalMinutes:0} minutes before going back to the bus"
            : "messages are held until the provider answers";

        _errorLogger.AddWarningToErrorLog(
            $"Email provider looks down ({reason}). Probing it every {_options.ProbeIntervalSeconds}s (growing to {_options.MaxProbeIntervalSeconds}s); {holdClause}.",
            LogMetaData.Create("SYSTEM"));
        return true;
    }

    // Blocks while the circuit is open: waits, probes when the interval elapses, doubles the
    // interval up to the cap. Returns true the moment the circuit closes (probe success, or a
    // reported success landing in the meantime); returns false if the hold cap elapses first.
    // Returns true immediately when already closed.
    public async Task<bool> WaitUntilClosed(CancellationToken cancellationToken)
    {
        if (!IsOpen)
            return true;

        var heldSince = DateTime.UtcNow;
        // Floored at 1 second, so a zero setting cannot make the loop spin.
        var interval = TimeSpan.FromSeconds(Math.Max(1, _options.ProbeIntervalSeconds));
        // The cap is never below the floored starting interval.
        var maxInterval = TimeSpan.FromSeconds(Math.Max(interval.TotalSeconds, _options.MaxProbeIntervalSeconds));

        while (IsOpen)
        {
            // The cap is checked only before each wait. A hold can overrun it by up to one
            // interval plus the probe time.
            if (_maxHold.HasValue && (DateTime.UtcNow - heldSince) >= _maxHold.Value)
                return false;

            // Cancellation throws out of the delay rather than returning false.
            await Task.Delay(interval, cancellationToken);

            // Another caller's ReportSuccess may have closed the circuit during the wait; no probe
            // is needed then.
            if (!IsOpen)
                return true;

            if (await ProbeSucceeded())
            {
                ReportSuccess();
                return true;
            }

            // Doubling example: a 5s start with a 60s cap gives 5, 10, 20, 40, 60, 60 seconds.
            interval = TimeSpan.FromTicks(Math.Min(interval.Ticks * 2, maxInterval.Ticks));
        }

        // Reached when the circuit closed between the loop check and the hold-cap check.
        return true;
    }

    private async Task<bool> ProbeSucceeded()
    {
        // Probe exceptions are caught, so a failing probe keeps holding messages instead of
        // escaping to the consumer.
        try
        {
            var succeeded = await _probeProvider();
            if (!succeeded)
                _errorLogger.AddToSystemLog("Email provider probe failed; still holding messages.",
                    LogMetaData.Create("SYSTEM"));
            return succeeded;
        }
        catch (Exception ex)
        {
            _errorLogger.AddToSystemLog("Email provider probe threw; still holding messages. " + ex.Message,
                LogMetaData.Create("SYSTEM"));
            return false;
        }
    }
}
