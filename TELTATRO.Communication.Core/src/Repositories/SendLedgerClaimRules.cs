using System;
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.Core.Repositories
{
    // How long a "Sending" claim is presumed held by a LIVING worker: past this, the outcome of
    // the claim is in doubt.
    public static class SendLedgerClaimRules
    {
        /// <summary>
        /// A claim younger than 10 minutes is InProgress; at 10 minutes or older it is InDoubt.
        /// Example: started 09:00, it is InProgress at 09:09 and InDoubt at 09:10.
        /// </summary>
        public static readonly TimeSpan InProgressGrace = TimeSpan.FromMinutes(10);

        // Pure mapping from the row a failed INSERT collided with to the claim outcome.
        public static SendLedgerClaim ForExistingRow(SendLedgerEntry existing, DateTime nowUTC)
        {
            // A collided row that cannot be read says nothing about the send, so it is treated as
            // in doubt.
            if (existing == null)
                return SendLedgerClaim.InDoubt;

            // Status texts are compared exactly, and they must match what Start and Reclaim write.
            if (existing.Status == SendLedgerStatus.Sent)
                return SendLedgerClaim.AlreadySent;

            if (existing.Status == SendLedgerStatus.Sending)
            {
                // Recently started = another worker may be mid-provider-call right now.
                if (nowUTC - existing.DateStartedUTC < InProgressGrace)
                    return SendLedgerClaim.InProgress;

                // A stale "Sending" row: it cannot be told whether the send went out.
                return SendLedgerClaim.InDoubt;
            }

            // unstamped/Failed = never confirmed - safe to reclaim
            return SendLedgerClaim.Reclaimed;
        }

        // Bump an existing row to this invocation's claim (attempt N+1, restart the grace clock).
        public static void Reclaim(SendLedgerEntry entry, SendLedgerEntry existing, DateTime nowUTC)
        {
            // Keep the SAME row identity
            entry._id = existing._id;
            // The attempt count continues from the stored row. LastResult is carried over so the
            // previous outcome stays visible.
            entry.AttemptCount = existing.AttemptCount + 1;
            entry.Status = SendLedgerStatus.Sending;
            entry.DateStartedUTC = nowUTC;
            // Cleared because this new attempt has not finished.
            entry.DateFinishedUTC = null;
            entry.LastResult = existing.LastResult;
        }
    }
}
