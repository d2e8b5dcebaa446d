namespace TELTATRO.Communication.Core.Enums;

public enum MessageStatus
{
    Requested,

    Queueing,

    Queued,

    QueueFailed,
}
