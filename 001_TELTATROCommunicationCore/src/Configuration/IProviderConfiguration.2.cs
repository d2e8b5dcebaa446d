namespace TELTATRO.Communication.Core.Configuration
{
    /// <summary>
    /// Per-provider credentials and ordering; each TryOrder sets when that provider is tried among
    /// the others.
    /// </summary>
    public interface IProviderConfiguration
    {
        int TwilioTryOrder { get; set; }
        string TwilioProviderDescription { get; set; }
        string TwilioProviderCode { get; set; }
        string TwilioAccountSid { get; set; }
        string TwilioApiKeySecret { get; set; }
        string TwilioFromServiceValue { get; set; }
        /// <summary>
        /// Tells whether TwilioFromServiceValue is a service SID rather than a sender number.
        /// </summary>
        bool TwilioFromServiceValueIsSid { get; set; }
        bool TwilioRequestValidationIsEnabled { get; set; }

        int ElasticemailTryOrder { get; set; }
        string ElasticemailProviderDescription { get; set; }
        string ElasticemailProviderCode { get; set; }

        string ElasticemailApiKey { get; set; }

        int BulksmsTryOrder { get; set; }
        string BulksmsProviderDescription { get; set; }
        string BulksmsProviderCode { get; set; }
        string BulksmsUsername { get; set; }
        string BulksmsPassword { get; set; }

        /// <summary>
        /// SMTP sending settings, plus optional saving of a sent copy to an IMAP folder.
        /// </summary>
        public string EmailServerAddress { get; set; }
        public int? EmailServerConnectionTimeoutInMilliseconds { get; set; }
        public int EmailServerPort { get; set; }
        /// <summary>
        /// Read-only, so implementations work out SSL use themselves instead of having it set.
        /// </summary>
        public bool EmailServerUseSSL { get; }
        public bool EmailServerRequiresAuthentication { get; set; }
        public string EmailServerUsername { get; set; }
        public string EmailServerPassword { get; set; }
        public bool SaveSentCopyToIMAPFolder { get; set; }
        public string IMAPServerAddress { get; set; }
        public int IMAPServerPort { get; set; }
        public string IMAPSentFolderName { get; set; }
    }
}
