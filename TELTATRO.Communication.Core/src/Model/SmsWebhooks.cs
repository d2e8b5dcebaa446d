/*
 * Plain holder for an SMS webhook callback's fields, all kept as strings, including timestamp and
 * payload.
 */
namespace TELTATRO.Communication.Core.Model
{
    public class SmsWebhooks
    {
        public string Sid { get; set; }
        public string AccountSid { get; set; }
        public string ParentAccountSid { get; set; }
        public string Timestamp { get; set; }
        public string Level { get; set; }
        public string PayloadType { get; set; }
        public string Payload { get; set; }
    }
}
