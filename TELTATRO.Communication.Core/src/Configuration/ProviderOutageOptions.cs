/*
 * Outage thresholds in the units their names state, with defaults 2, 60, 900 and 20.
 */
namespace TELTATRO.Communication.Core.Configuration;

public class ProviderOutageOptions
{
    public int PauseAfterConsecutiveTransientFailures { get; set; } = 2;

    public int ProbeIntervalSeconds { get; set; } = 60;

    public int MaxProbeIntervalSeconds { get; set; } = 900;

    public int MaxHoldMinutes { get; set; } = 20;
}
