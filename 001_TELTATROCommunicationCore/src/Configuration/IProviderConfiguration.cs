namespace TELTATRO.Communication.Core.Configuration;

public interface IProviderConfiguration
{
    int TwilioTryOrder { get; set; }

    string TwilioProviderDescription { get; set; }

    string TwilioProviderCode { get; set; }

    string TwilioAccountSid { get; set; }

    string TwilioApiKeySecret { get; set; }

    string TwilioFromServiceValue { get; set; }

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

    string EmailServerAddress { get; set; }

    int? EmailServerConnectionTimeoutInMilliseconds { get; set; }

    int EmailServerPort { get; set; }

    bool EmailServerUseSSL { get; }

    bool EmailServerRequiresAuthentication { get; set; }

    string EmailServerUsername { get; set; }

    string EmailServerPassword { get; set; }

    bool SaveSentCopyToIMAPFolder { get; set; }

    string IMAPServerAddress { get; set; }

    int IMAPServerPort { get; set; }

    string IMAPSentFolderName { get; set; }
}
