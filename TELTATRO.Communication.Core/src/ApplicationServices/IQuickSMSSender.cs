/*
 * Sends an SMS to one mobile for a tenant, either as plain text or from a template filled with
 * merge field values, optionally with an image URL.
 */
namespace TELTATRO.Communication.Core.ApplicationServices;

public interface IQuickSMSSender
{
    Task SendPlainSMS(string tenantCode, string messageContent, string toMobile, string? imageURL = null);

    Task SendSMSWithTemplate(string tenantCode, string templateFriendlyID, IDictionary<string, object> mergeFieldValues, string toMobile, string? imageURL = null);
}
