using System;
using System.Threading;

namespace TELTATRO.Communication.Core
{
    // Process-wide holder of the most recent successful email send.
    // Immutable snapshot + Interlocked.Exchange = lock-free.
    //
    // Multi-tenant note: this is process-wide, so it is not tenant-scoped.
    // No secrets are persisted or exposed here.
    public static class LastEmailSentRecord
    {
        /// <summary>
        /// Immutable, so a reader holding a snapshot never sees a half-written update.
        /// </summary>
        private sealed class Snapshot
        {
            public Snapshot(DateTime dateTimeSent, string toAddress, string subject)
            {
                DateTimeSent = dateTimeSent;
                ToAddress = toAddress;
                Subject = subject;
            }

            public DateTime DateTimeSent { get; }
            public string ToAddress { get; }
            public string Subject { get; }
        }

        /// <summary>
        /// Replaced whole, never mutated. Null means nothing was recorded since startup. Each
        /// getter reads this separately, so two getters can come from different snapshots.
        /// </summary>
        private static Snapshot _current;

        /// <summary>UTC instant of the most recent successful send, or null if none since startup.</summary>
        public static DateTime? DateTimeSent => _current?.DateTimeSent;

        /// <summary>Recipient of the most recent successful send, or null if none since startup.</summary>
        public static string ToAddress => _current?.ToAddress;

        /// <summary>Subject of the most recent successful send, or null if none since startup.</summary>
        public static string Subject => _current?.Subject;

        /// <summary>Record a successful send.</summary>
        public static void Record(string toAddress, string subject)
        {
            try
            {
                // The timestamp is taken when recording, not when the provider sent.
                Interlocked.Exchange(ref _current, new Snapshot(DateTime.UtcNow, toAddress, subject));
            }
            catch
            {
                // Observability is best-effort. It must never break an actual email send.
            }
        }

        /// <summary>
        /// Human-readable status line, e.g.
        /// "Last email sent 2026-05-22T10:43:12Z to RCPT ops@example.com — Subject: "Daily report"",
        /// or "No emails sent yet since startup" when nothing was recorded.
        /// </summary>
        public static string FormatStatusLine()
        {
            try
            {
                // Volatile.Read pairs with the Interlocked.Exchange in Record() so the timestamp and
                // the To/Subject fields of a snapshot are observed together, never torn.
                var snapshot = Volatile.Read(ref _current);
                if (snapshot == null)
                    return "No emails sent yet since startup";

                // The Z suffix is literal text. It is accurate because Record always stores
                // UtcNow.
                return $"Last email sent {snapshot.DateTimeSent:yyyy-MM-ddTHH:mm:ssZ} to RCPT {snapshot.ToAddress} — Subject: \"{snapshot.Subject}\"";
            }
            catch
            {
                // Formatting must never throw into callers, so this fixed text stands in.
                return "Status unavailable";
            }
        }

        /// <summary>Clear the record. For tests only.</summary>
        internal static void ResetForTests()
        {
            // Returns the holder to its startup state, so FormatStatusLine reports no sends again.
            Interlocked.Exchange(ref _current, null);
        }
    }
}
