/*
 * Checks the static record of the most recent email and the ID format for failed messages.
 */
using TELTATRO.Communication.Core.Resilience;

namespace TELTATRO.Communication.Core.Tests;

public class LastEmailSentRecordTests
{
    [Fact]
    public void StatusLineReportsTheLastSendOrNone()
    {
        // The record is static and outlives each test, so it is reset before and after to keep
        // other tests from seeing this send.
        LastEmailSentRecord.ResetForTests();
        Assert.Equal("No emails sent yet since startup", LastEmailSentRecord.FormatStatusLine());

        LastEmailSentRecord.Record("ops@example.com", "Daily report");

        Assert.Matches(@"^Last email sent \d{4}-\d\d-\d\dT\d\d:\d\d:\d\dZ to RCPT ops@example.com — Subject: ""Daily report""$", LastEmailSentRecord.FormatStatusLine());
        Assert.Equal(("ops@example.com", "Daily report"), (LastEmailSentRecord.ToAddress, LastEmailSentRecord.Subject));
        LastEmailSentRecord.ResetForTests();
    }

    [Fact]
    public void FailedMessageIdJoinsSagaAndTask()
    {
        var saga = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");

        // The ID is the saga GUID in its dashed form, then a hyphen, then the task number.
        Assert.Equal("0f8fad5b-d9cb-469f-a165-70867728950e-3", FailedMessageRecord.BuildID(saga, 3));
    }
}
