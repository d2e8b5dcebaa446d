/*
 * A flat set of settings for the Twilio, Elasticemail and Bulksms providers, plus an SMTP email
 * server and an optional IMAP folder for copies of sent mail.
 */
namespace TELTATRO.Communication.Core.Configuration;

public interface IProviderConfiguration
{
    /// <summary>
    /// Each provider gets its own try order, description and code, matching the TryOrder,
    /// ProviderDescription and ProviderCode members of ISmsProviderRepository.
    /// </summary>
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

    /// <summary>
    /// Nullable, so the connection timeout can be left unset.
    /// </summary>
    int? EmailServerConnectionTimeoutInMilliseconds { get; set; }

    int EmailServerPort { get; set; }

    /// <summary>
    /// Read-only, unlike every other member here, so the implementing class decides it.
    /// </summary>
    bool EmailServerUseSSL { get; }

    bool EmailServerRequiresAuthentication { get; set; }

    string EmailServerUsername { get; set; }

    string EmailServerPassword { get; set; }

    /// <summary>
    /// The IMAP server, port and sent folder settings below go with this flag.
    /// </summary>
    bool SaveSentCopyToIMAPFolder { get; set; }

    string IMAPServerAddress { get; set; }

    int IMAPServerPort { get; set; }

    string IMAPSentFolderName { get; set; }
}
