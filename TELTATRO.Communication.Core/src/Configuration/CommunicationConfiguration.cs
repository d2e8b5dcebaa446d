/*
 * Shared fixed values for the communication service: its service and log alias names, an email
 * pattern, a content trim length and a test-mode subject tag.
 */
namespace TELTATRO.Communication.Core.Configuration;

public static class CommunicationConfiguration
{
    public static string ServiceName => "communication";

    public static string EventLogAliasName => "communication-events";

    public static string CommandLogAliasName => "communication-commands";

    /// <summary>
    /// Requires an @ and a later dot, with no whitespace.
    /// </summary>
    public const string RegexForEmailValidator = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

    public const int TrimMessageContentToThisNumberOfCharacters = 120;

    public const string DefaultTestModeSubjectTag = "TEST MODE";
}
