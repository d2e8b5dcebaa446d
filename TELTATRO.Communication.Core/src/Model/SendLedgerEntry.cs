using System;
using TELTATRO.Data.Core;

namespace TELTATRO.Communication.Core.Model
{
    // One provider send ATTEMPT identity: a single UNIQUE(SendKey) row per
    // (SagaInstanceID, TaskNumber, Channel, Recipient) claim, so check-then-act is a row claim,
    // not a table scan. SendKey is the dedup key concurrent email AND SMS consumers contend on.
    public class SendLedgerEntry : PersistableEntityMinimal
    {
        /// <summary>
        /// Channel names are part of SendKey. Renaming one changes every key, and stored rows stop
        /// matching.
        /// </summary>
        public const string EmailChannel = "Email";
        public const string SMSChannel = "SMS";

        // SendKey unique dedup key; recipient normalised (trim + lowercase) for a deterministic claim.
        // Shape is {SagaInstanceID}.{TaskNumber}.{Channel}.{NormalisedRecipient}.
        public const int SendKeyMaxLength = 400;
        public const int TenantCodeMaxLength = 100;
        /// <summary>
        /// Recipients are cut at 320 chars. Two recipients that share their first 320 chars
        /// therefore share a key.
        /// </summary>
        public const int RecipientMaxLength = 320;
        public const int SubjectMaxLength = 500;
        public const int LastResultMaxLength = 2000;

        [TELTATRO.Data.Core.DapperContrib.ExplicitKey]
        public override Guid _id { get; set; }

        public string SendKey { get; set; }
        public Guid SagaInstanceID { get; set; }
        public int TaskNumber { get; set; }
        public string Channel { get; set; }
        public string TenantCode { get; set; }
        public string Recipient { get; set; }
        public string Subject { get; set; }
        public string Status { get; set; }
        public int AttemptCount { get; set; }
        public DateTime DateStartedUTC { get; set; }
        public DateTime? DateFinishedUTC { get; set; }
        public string LastResult { get; set; }

        public static string BuildSendKey(Guid sagaInstanceID, int taskNumber, string channel, string recipient)
        {
            return Fit($"{sagaInstanceID:N}.{taskNumber}.{channel}.{NormaliseRecipient(recipient)}", SendKeyMaxLength);
        }

        public static string NormaliseRecipient(string recipient)
        {
            // Null becomes empty, so a missing recipient still yields a key ending in a dot.
            return Fit((recipient ?? string.Empty).Trim().ToLowerInvariant(), RecipientMaxLength);
        }

        // Keep a write from blowing its column's length when a field is over-long.
        public static string Fit(string text, int maxLength)
        {
            // Null passes through unchanged. The cut counts UTF-16 chars, so it can split a
            // surrogate pair.
            if (text == null || text.Length <= maxLength)
                return text;
            return text.Substring(0, maxLength);
        }

        /// <summary>
        /// A fresh claim has a new row ID, attempt 1, status 'Sending' and a start time of now.
        /// DateFinishedUTC and LastResult stay null.
        /// </summary>
        public static SendLedgerEntry Start(Guid sagaInstanceID, int taskNumber, string channel, string tenantCode, string recipient, string subject)
        {
            return new SendLedgerEntry
            {
                _id = Guid.NewGuid(),
                SendKey = BuildSendKey(sagaInstanceID, taskNumber, channel, recipient),
                SagaInstanceID = sagaInstanceID,
                TaskNumber = taskNumber,
                Channel = channel,
                TenantCode = Fit(tenantCode, TenantCodeMaxLength),
                Recipient = NormaliseRecipient(recipient),
                Subject = Fit(subject, SubjectMaxLength),
                Status = SendLedgerStatus.Sending,
                AttemptCount = 1,
                DateStartedUTC = DateTime.UtcNow
            };
        }
    }
}
