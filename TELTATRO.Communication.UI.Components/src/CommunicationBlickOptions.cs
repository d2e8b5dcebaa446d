namespace TELTATRO.Communication.UI.Components
{
    /// <summary>
    /// Configuration options for the Communication Blick.
    /// </summary>
    public sealed class CommunicationBlickOptions
    {
        /// <summary>
        /// The configuration section name for the communication blick.
        /// </summary>
        public const string SectionName = "CommunicationBlick";

        /// <summary>
        /// Defaults to empty rather than null, so an absent key in the CommunicationBlick section
        /// leaves an empty string; nothing here checks that a value was supplied.
        /// </summary>
        public string APIBaseURL { get; set; } = string.Empty;

        public string HashSalt { get; set; } = string.Empty;

        public string TenantCode { get; set; } = string.Empty;

        /// <summary>
        /// Encryption key used for password encryption.
        /// </summary>
        public string PasswordEncryptionKey { get; set; } = string.Empty;

        /// <summary>
        /// Bound like the others from the same section.
        /// </summary>
        public string SyncfusionLicenseKey { get; set; } = string.Empty;
    }
}
