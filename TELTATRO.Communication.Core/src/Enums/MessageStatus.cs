/*
 * States of a message request, ending queued or failed to queue.
 */
namespace TELTATRO.Communication.Core.Enums;

public enum MessageStatus
{
    Requested,

    Queueing,

    Queued,

    QueueFailed,
}
