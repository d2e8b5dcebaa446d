/*
 * Checks the send ledger's entries and claim rules. Start builds the key that identifies one send,
 * and an existing row for that key decides whether the send may go ahead.
 */
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Repositories;

namespace TELTATRO.Communication.Core.Tests;

public class SendLedgerTests
{
    private static readonly Guid Saga = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");

    [Fact]
    public void StartBuildsANormalisedSendKeyAndAFreshClaim()
    {
        var entry = SendLedgerEntry.Start(Saga, 2, SendLedgerEntry.EmailChannel, "ACME", "  Jo@Example.COM ", "Hi");

        // The key is the saga GUID without dashes, the task number, the channel and the recipient
        // trimmed and lower-cased, joined by dots.
        Assert.Equal("0f8fad5bd9cb469fa16570867728950e.2.Email.jo@example.com", entry.SendKey);
        Assert.Equal(entry.SendKey, SendLedgerEntry.BuildSendKey(Saga, 2, "Email", "jo@example.com"));
        Assert.Equal(("jo@example.com", "Sending", 1), (entry.Recipient, entry.Status, entry.AttemptCount));
        // Recipients are cut to 320 characters, and a null recipient leaves the key's last part
        // empty.
        Assert.Equal(320, SendLedgerEntry.NormaliseRecipient(new string('a', 400)).Length);
        Assert.EndsWith(".SMS.", SendLedgerEntry.BuildSendKey(Saga, 1, SendLedgerEntry.SMSChannel, null!));
    }

    [Fact]
    public void ExistingRowDecidesTheClaim()
    {
        var now = new DateTime(2026, 1, 1, 9, 10, 0, DateTimeKind.Utc);
        SendLedgerEntry Row(string status, int minutesAgo) => new() { Status = status, DateStartedUTC = now.AddMinutes(-minutesAgo) };

        Assert.Equal(SendLedgerClaim.InDoubt, SendLedgerClaimRules.ForExistingRow(null!, now));
        Assert.Equal(SendLedgerClaim.AlreadySent, SendLedgerClaimRules.ForExistingRow(Row("Sent", 60), now));
        Assert.Equal(SendLedgerClaim.InProgress, SendLedgerClaimRules.ForExistingRow(Row("Sending", 9), now));
        // A Sending row 9 minutes old counts as in progress, while one 10 minutes old is in doubt,
        // as is a missing row.
        Assert.Equal(SendLedgerClaim.InDoubt, SendLedgerClaimRules.ForExistingRow(Row("Sending", 10), now));
        Assert.Equal(SendLedgerClaim.Reclaimed, SendLedgerClaimRules.ForExistingRow(Row("Failed", 1), now));
    }

    [Fact]
    public void ReclaimKeepsTheRowAndCountsTheAttempt()
    {
        var now = DateTime.UtcNow;
        var existing = new SendLedgerEntry { _id = Guid.NewGuid(), AttemptCount = 2, Status = "Failed", DateFinishedUTC = now.AddHours(-1), LastResult = "timeout" };
        var entry = SendLedgerEntry.Start(Saga, 1, "Email", "ACME", "jo@example.com", "Hi");

        SendLedgerClaimRules.Reclaim(entry, existing, now);

        // Reclaim keeps the old row's ID and last result and adds one to its attempt count (2 to
        // 3). It restarts the row as Sending from now, with no finish time.
        Assert.Equal((existing._id, 3, "Sending", now, (DateTime?)null, "timeout"),
            (entry._id, entry.AttemptCount, entry.Status, entry.DateStartedUTC, entry.DateFinishedUTC, entry.LastResult));
    }
}
