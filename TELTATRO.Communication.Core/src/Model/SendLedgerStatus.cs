/*
 * String status values for send ledger entries: sending, sent and failed.
 */
using TELTATRO.Data.Core;
using System.Text.Json.Serialization;

namespace TELTATRO.Communication.Core.Model;

public static class SendLedgerStatus
{
    public const string Sending = "Sending";

    public const string Sent = "Sent";

    public const string Failed = "Failed";
}
