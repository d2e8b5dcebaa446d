using System;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace TELTATRO.Communication.Core.Validators
{
    public static class EmailAddressValidator
    {
        public static bool IsValidEmailAddress(this string emailString)
        {
            try
            {
                var emailAddress = new MailAddress(emailString);
                var regex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
                return regex.IsMatch(emailAddress.Address);
            }
            catch
            {
                return false;
            }
        }

        public static string AsValidEmailAddress(this string emailString)
        {
            try
            {
                var emailAddress = new MailAddress(emailString?.Trim());
                if (emailAddress.Address.IsValidEmailAddress()) return emailAddress.Address;
            }
            catch
            {
                return null;
            }
            return null;
        }
    }
}
