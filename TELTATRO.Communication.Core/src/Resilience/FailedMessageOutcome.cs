/*
 * Possible outcomes recorded for a failed message: failed, retrying, or exception.
 */
namespace TELTATRO.Communication.Core.Resilience;

public enum FailedMessageOutcome
{
    Failed,

    Retrying,

    Exception,
}
