/*
 * Failed-message storage settings, enabled by default under a directory, capped at 5000 files.
 */
namespace TELTATRO.Communication.Core.Configuration;

public class FailedMessageOptions
{
    public bool IsEnabled { get; set; } = true;

    public string Directory { get; set; } = "/tmp/failed-messages";

    public int MaxFiles { get; set; } = 5000;
}
