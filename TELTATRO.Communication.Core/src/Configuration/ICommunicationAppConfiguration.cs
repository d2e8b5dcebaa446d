/*
 * Declares the service's settings, from run environment and test or debug recipients to connection
 * strings, nested option groups, and keys for encryption and hashing.
 */
namespace TELTATRO.Communication.Core.Configuration;

/// <summary>
/// Service-wide settings; test mode sends messages to the test recipients instead.
/// </summary>
public interface ICommunicationAppConfiguration
{
    /// <summary>
    /// The only member without a setter, so implementations supply it themselves.
    /// </summary>
    string ServiceName { get; }

    string RunEnvironment { get; set; }


    bool IsDebugMode { get; set; }


    bool IsTestMode { get; set; }

    string TestModeSubjectTag { get; set; }

    
    bool ForceMyFromAddress { get; set; }

    /// <summary>
    /// Test-mode emails take a list of recipients, but test-mode SMS takes a single phone number.
    /// </summary>
    string[] TestModeRecipientEmails { get; set; }

    string TestModeRecipientMobilePhone { get; set; }


    string[] DebugRecipientEmails { get; set; }

    bool ShouldSendDebugEmails { get; set; }

    string URLPrefix { get; set; }

    string ServiceBusConnectionString { get; set; }

    string ElasticSearchUri { get; set; }

    DBOptions DBOptions { get; set; }

    EmailOptions EmailOptions { get; set; }

    ProviderOutageOptions ProviderOutage { get; set; }

    FailedMessageOptions FailedMessages { get; set; }

    int SendLedgerRetentionDays { get; set; }

    string UnsubscribeLink { get; set; }

    string ESConnectionString { get; set; }


    string CryptographyEncryptionKey { get; set; }

    string HashServiceSalt { get; set; }

    /// <summary>
    /// Should run before the settings are used.
    /// </summary>
    void ValidateConfiguration();
}
