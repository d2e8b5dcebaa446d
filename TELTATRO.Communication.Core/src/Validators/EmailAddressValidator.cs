using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using TELTATRO.Communication.Core.Configuration;

namespace TELTATRO.Communication.Core.Validators
{
    // Shared email-address validation.
    //
    // IsValidEmailAddress accepts a bare address or exactly one well-formed
    // "Display Name <address>" and checks the address against the shared pattern.
    //
    // AsValidEmailAddress parses the input with MailAddress and returns only the
    // normalized address when it passes the same check, otherwise null.
    public static class EmailAddressValidator
    {
        private static readonly Regex AddressPattern =
            new Regex(CommunicationConfiguration.RegexForEmailValidator, RegexOptions.Compiled);

        // Display-name policy: an unquoted name is letters/digits separated by whitespace;
        // anything else must be a quoted string with no unescaped inner quote.
        private static readonly Regex UnquotedDisplayNamePattern =
            new Regex(@"^[A-Za-z0-9]+(?:\s+[A-Za-z0-9]+)*$", RegexOptions.Compiled);

        /// <summary>
        /// True when the string is a bare address, or a single well-formed display-name
        /// wrapper, whose address matches the shared pattern.
        /// </summary>
        public static bool IsValidEmailAddress(this string emailString)
        {
            var address = ExtractAddress(emailString);
            return address != null && AddressPattern.IsMatch(address);
        }

        /// <summary>
        /// The parsed address for a delivery input, or null when the input is unusable.
        /// The display name itself is never returned.
        /// </summary>
        public static string AsValidEmailAddress(this string emailString)
        {
            try
            {
                // A null input makes MailAddress throw, so it falls to the catch and returns null.
                var parsed = new MailAddress(emailString?.Trim());
                // The parsed address must also match the shared pattern. Only the bare address is
                // returned, never the display name.
                if (IsValidEmailAddress(parsed.Address))
                    return parsed.Address;
            }
            catch
            {
                // MailAddress rejects malformed input; treat it as unusable.
            }

            return null;
        }

        // The address a delivery input carries, or null when the input is unusable:
        // a bare address, or exactly one well-formed "Display Name <address>" whose bracket
        // content is fully consumed (no extra '<' or '>').
        private static string ExtractAddress(string emailString)
        {
            if (string.IsNullOrWhiteSpace(emailString))
                return null;

            var trimmed = emailString.Trim();
            // Only the first '<' and the first '>' are located here; the checks below reject stray
            // brackets.
            var open = trimmed.IndexOf('<');
            var close = trimmed.IndexOf('>');

            // No angle wrapper at all → the whole string must itself be an address.
            if (open < 0 && close < 0)
                return trimmed;

            // Otherwise exactly one well-bounded wrapper must end the string.
            if (open < 0 || close < open || close != trimmed.Length - 1)
                return null;
            if (trimmed.IndexOf('<', open + 1) >= 0 || trimmed.IndexOf('>', open + 1) != close)
                return null;

            var address = trimmed.Substring(open + 1, close - open - 1);
            if (address.Length == 0 || address.Any(char.IsWhiteSpace))
                return null;

            return IsValidDisplayName(trimmed.Substring(0, open).Trim()) ? address : null;
        }

        private static bool IsValidDisplayName(string displayName)
        {
            // An empty display name is allowed, so a bare '<address>' passes.
            if (displayName.Length == 0)
                return true;

            // A leading quote selects the quoted rules. An unquoted name may hold no quote at all,
            // and 'Jo, Smith' fails on the comma.
            return displayName[0] == '"'
                ? IsValidQuotedDisplayName(displayName)
                : !displayName.Contains('"') && UnquotedDisplayNamePattern.IsMatch(displayName);
        }

        // A quoted name: closing quote last, non-empty, and no unescaped inner quote.
        private static bool IsValidQuotedDisplayName(string displayName)
        {
            // Needs both an opening and a closing quote. A lone '"' has length 1 and fails.
            if (displayName.Length < 2 || displayName[displayName.Length - 1] != '"')
                return false;

            // Strips the two outer quotes.
            var inner = displayName.Substring(1, displayName.Length - 2);
            for (var i = 0; i < inner.Length; i++)
            {
                if (inner[i] == '\\')
                {
                    // Skips the escaped character, so a backslash-escaped quote inside the name is
                    // accepted.
                    i++; // the next char is escaped
                }
                else if (inner[i] == '"')
                {
                    return false; // a raw dquote must be escaped
                }
            }

            // Rejects the empty quoted name '""'.
            return inner.Length > 0;
        }
    }
}
