/*
 * Defines a ledger of send entries, looked up by send key or saga instance. Claim reports the
 * entry's state as a SendLedgerClaim value. MarkSent and MarkFailed record the result, and
 * finished entries older than a UTC cutoff can be purged.
 */
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.Core.Repositories;

public enum SendLedgerClaim
{
    Claimed,

    Reclaimed,

    AlreadySent,

    InProgress,

    InDoubt,
}

public interface ISendLedgerRepository
{
    Task EnsureTableExists();

    Task<SendLedgerClaim> Claim(SendLedgerEntry entry);

    Task MarkSent(SendLedgerEntry entry, string result);

    Task MarkFailed(SendLedgerEntry entry, string result);

    Task<SendLedgerEntry> GetBySendKey(string sendKey);

    Task<IEnumerable<SendLedgerEntry>> GetBySagaInstanceID(Guid sagaInstanceID);

    Task<int> PurgeFinishedBefore(DateTime cutoffUTC);
}
