/*
 * Holds the CommunicationBlick settings that ServicesExtensions reads through IOptions. APIBaseURL
 * and HashSalt are read there, and an empty APIBaseURL fails its URL check.
 */
namespace TELTATRO.Communication.UI.Components.Configuration;

public sealed class CommunicationBlickConfiguration
{
    public const string SectionName = "CommunicationBlick";

    public string APIBaseURL { get; set; } = string.Empty;
    public string HashSalt { get; set; } = string.Empty;
    public string TenantCode { get; set; } = string.Empty;
    public string PasswordEncryptionKey { get; set; } = string.Empty;
    public string SyncfusionLicenseKey { get; set; } = string.Empty;
}
