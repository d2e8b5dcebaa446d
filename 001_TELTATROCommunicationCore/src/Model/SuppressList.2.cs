using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;
using System;

namespace TELTATRO.Communication.Core.Model
{
    public class SuppressList : PersistableEntityMinimal
    {
        [ExplicitKey]
        public override Guid _id { get => base._id; set => base._id = value; }

        public string ProviderType { get; set; }
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string CampaignID { get; set; }
        public string ContactListID { get; set; }
        public string Reason { get; set; }
        public bool IsArchived { get; set; }
    }
}
