/*
 * Drives the outage guard through its states. Transient failures counted up to a threshold open
 * it, and a success or a passing probe closes it. WaitUntilClosed probes until the guard closes or
 * the hold cap runs out. Each test builds its own guard and reads the shared recording logger.
 */
using TELTATRO.Communication.Core.Configuration;
using TELTATRO.Communication.Core.Resilience;

namespace TELTATRO.Communication.Core.Tests;

public class ProviderOutageGuardTests
{
    private readonly RecordingErrorLogger _logger = new();

    private ProviderOutageGuard Guard(Func<Task<bool>> probe, TimeSpan? maxHold = null)
        => new(probe, new ProviderOutageOptions { PauseAfterConsecutiveTransientFailures = 3, ProbeIntervalSeconds = 1, MaxProbeIntervalSeconds = 1 }, maxHold, _logger);

    [Fact]
    public async Task OpensAtItsThresholdAndASuccessClosesIt()
    {
        var guard = Guard(() => Task.FromResult(false));

        Assert.False(guard.ReportTransientFailure("503"));
        Assert.False(guard.ReportTransientFailure("503"));
        // Only the call that reaches the threshold returns true; the fourth returns false although
        // the guard stays open, so a caller reacts once per opening.
        Assert.True(guard.ReportTransientFailure("503"));
        Assert.False(guard.ReportTransientFailure("503"));
        Assert.True(guard.IsOpen);
        Assert.Contains(_logger.Entries, e => e.StartsWith("Email provider looks down (503)"));

        guard.ReportSuccess();

        Assert.False(guard.IsOpen);
        Assert.Equal(0, guard.ConsecutiveTransientFailures);
        Assert.True(await guard.WaitUntilClosed(CancellationToken.None));
    }

    [Fact]
    public async Task ASucceedingProbeEndsTheHold()
    {
        var probes = 0;
        // The probe fails on its first call and passes on its second, so the hold ends after
        // exactly two probes.
        var guard = Guard(() => Task.FromResult(++probes == 2));
        for (var i = 0; i < 3; i++) guard.ReportTransientFailure("timeout");

        Assert.True(await guard.WaitUntilClosed(CancellationToken.None));

        Assert.Equal(2, probes);
        Assert.False(guard.IsOpen);
        Assert.Contains("Email provider probe failed; still holding messages.", _logger.Entries);
        Assert.Contains("Email provider is sending again; resuming normal consumption.", _logger.Entries);
    }

    [Fact]
    public async Task GivesUpAtItsHoldCap()
    {
        var guard = Guard(() => throw new InvalidOperationException("no route"), TimeSpan.FromMilliseconds(500));
        for (var i = 0; i < 3; i++) guard.ReportTransientFailure("timeout");

        // A probe that throws counts as a failed probe and is logged with its message; with a 500
        // ms cap the wait gives up with false and leaves the guard open.
        Assert.False(await guard.WaitUntilClosed(CancellationToken.None));

        Assert.True(guard.IsOpen);
        Assert.Contains("Email provider probe threw; still holding messages. no route", _logger.Entries);
    }

    [Fact]
    public async Task ZeroIntervalsDoNotMakeTheHoldSpin()
    {
        var probes = 0;
        var guard = new ProviderOutageGuard(() => { probes++; return Task.FromResult(false); },
            new ProviderOutageOptions { PauseAfterConsecutiveTransientFailures = 1, ProbeIntervalSeconds = 0, MaxProbeIntervalSeconds = 0 },
            TimeSpan.FromSeconds(2.5), _logger);
        guard.ReportTransientFailure("timeout");

        Assert.False(await guard.WaitUntilClosed(CancellationToken.None));

        // Zero intervals over a 2.5 s cap must still give at most five probes, so the guard spaces
        // its probes even when configured with no interval.
        Assert.InRange(probes, 1, 5);
    }
}
