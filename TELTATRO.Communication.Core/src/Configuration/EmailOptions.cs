/*
 * Settings for sending email. They give the chosen provider, the sender name and address, and a
 * BCC address. They also hold a separate credentials group for each of SendGrid, Exchange and
 * Google OAuth.
 */
namespace TELTATRO.Communication.Core.Configuration;

public sealed class EmailOptions
{
    public EmailProvider Provider { get; set; }

    public string EmailFromName { get; set; }

    public string BCCEmailAddress { get; set; }

    public string EmailFromAddress { get; set; }

    public SendGridOptions SendGridOptions { get; set; }

    public ExchangeOptions ExchangeOptions { get; set; }

    public GoogleOAuthOptions GoogleOAuthOptions { get; set; }
}

public class SendGridOptions
{
    public string Key { get; set; }
}

public sealed class ExchangeOptions
{
    public string AppId { get; set; }

    public string ClientSecret { get; set; }

    public string TenantId { get; set; }
}

/// <summary>
/// Client ID, secret and refresh token, as used by an OAuth 2.0 refresh-token grant.
/// </summary>
public sealed class GoogleOAuthOptions
{
    public string ClientID { get; set; }

    public string ClientSecret { get; set; }

    public string RefreshToken { get; set; }
}
