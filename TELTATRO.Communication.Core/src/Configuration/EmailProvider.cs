/*
 * Lists four email provider choices as enum values, implicitly numbered zero through three.
 */
namespace TELTATRO.Communication.Core.Configuration
{
    public enum EmailProvider
    {
        SendGrid,
        SMTP,
        Exchange,
        Google
    }
}
