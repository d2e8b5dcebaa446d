using System;
using System.ComponentModel.DataAnnotations;
using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;

namespace TELTATRO.Communication.Core.Model
{
    public class EmailMessage : PersistableEntityMinimal
    {
        [ExplicitKey]
        public override Guid _id { get => base._id; set => base._id = value; }

        public bool IsArchived { get; set; }
        public string TenantCode { get; set; }
        [Required(ErrorMessage = "Required")]
        public string Subject { get; set; }
        public string TemplateFriendlyID { get; set; }        
        [Required(ErrorMessage = "Required")]
        [EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
        public string ToAddress { get; set; }
        public string ToName { get; set; }
        public string Content { get; set; }

        [EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
        public string CCEmails { get; set; }
        [EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
        public string BCCEmail { get; set; }
        [Required(ErrorMessage = "Required")]
        [EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
        public string FromAddress { get; set; }
        public string FromName { get; set; }
        public string EmailServerUsername { get; set; }
        public string EmailServerPassword { get; set; }
    }
}
