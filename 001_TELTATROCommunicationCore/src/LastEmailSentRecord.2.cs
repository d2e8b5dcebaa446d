using System;
using System.Threading;

namespace TELTATRO.Communication.Core
{
    /// <summary>
    /// Process-local record of the most recent email request this service has processed.
    /// </summary>
    public static class LastEmailSentRecord
    {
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

        private static Snapshot _current;

        public static DateTime? DateTimeSent => _current?.DateTimeSent;
        public static string ToAddress => _current?.ToAddress;
        public static string Subject => _current?.Subject;

        /// <summary>
        /// Record the most recent email request. Atomic swap so concurrent
        /// readers always see either the previous snapshot or a fully-populated
        /// new one — never a half-written field set. Wrapped in try/catch: report
        /// failures here must never be able to break email delivery.
        /// </summary>
        public static void Record(string toAddress, string subject)
        {
            try
            {
                Interlocked.Exchange(ref _current, new Snapshot(DateTime.UtcNow, toAddress, subject));
            }
            catch
            {
                // Intentionally swallowed — status reporting must never fail email delivery.
            }
        }

        /// <summary>
        /// Single-line, log-friendly representation of the record, or a sentinel
        /// when nothing has been recorded yet since process start.
        /// </summary>
        public static string FormatStatusLine()
        {
            try
            {
                var snapshot = Volatile.Read(ref _current);
                if (snapshot is null)
                    return "No emails sent yet since startup";

                return $"Last email sent {snapshot.DateTimeSent:yyyy-MM-ddTHH:mm:ssZ} " +
                       $"to RCPT {snapshot.ToAddress} — Subject: \"{snapshot.Subject}\"";
            }
            catch
            {
                return "Status unavailable";
            }
        }

        /// <summary>
        /// Test-only: reset the static so cross-test pollution can't leak between cases.
        /// </summary>
        internal static void ResetForTests()
        {
            Interlocked.Exchange(ref _current, null);
        }
    }
}
