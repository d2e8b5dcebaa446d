/*
 * Persisted suppress-list row for an email or mobile number, keyed by an explicit Guid.
 * UnsubscribeContactHandler creates these with ProviderType set to the Email channel name and
 * IsArchived false.
 */
using System;
using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;

namespace TELTATRO.Communication.Core.Model
{
    public class SuppressList : PersistableEntityMinimal
    {
        [ExplicitKey]
        public override Guid _id
        {
            get => base._id;
            set => base._id = value;
        }
        public string ProviderType { get; set; }
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string CampaignID { get; set; }
        public string ContactListID { get; set; }
        public string Reason { get; set; }
        public bool IsArchived { get; set; }
    }
}
