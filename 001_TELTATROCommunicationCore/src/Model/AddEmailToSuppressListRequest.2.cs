using System.ComponentModel.DataAnnotations;

namespace TELTATRO.Communication.Core.Model
{
    public sealed class AddEmailToSuppressListRequest
    {
        [Required]
        [EmailAddress]
        public string Email { get; set; }

        public string Reason { get; set; }

        public string CampaignID { get; set; }

        public string ContactListID { get; set; }
    }
}
