using System;

namespace TELTATRO.Communication.Core.Resilience;

// A dead-lettered message record.
//
// ID is the dedup key: "{SagaInstanceID:D}-{TaskNumber}", so a repeated failure of the same
// task can update the existing row instead of appending a duplicate.
//
// MessageJson is the task's message payload as JSON at dead-letter time.
public class FailedMessageRecord
{
    public string ID { get; set; }
    public Guid SagaInstanceID { get; set; }
    public int TaskNumber { get; set; }
    public string TenantCode { get; set; }
    public string CommandName { get; set; }
    public string Recipient { get; set; }
    public FailedMessageOutcome Outcome { get; set; }
    public string Reason { get; set; }
    public int AttemptCount { get; set; }
    public DateTime FirstFailedUTC { get; set; }
    public DateTime LastFailedUTC { get; set; }
    public string MessageJson { get; set; }

    /// <summary>
    /// Stored rows are matched by this exact text. Changing the format stops a repeat failure from
    /// finding its earlier row.
    /// </summary>
    public static string BuildID(Guid sagaInstanceID, int taskNumber)
    {
        // Example: the Guid in 'D' form (36 chars, hyphenated) plus task 3 gives '<guid>-3'.
        return $"{sagaInstanceID:D}-{taskNumber}";
    }
}
