/*
 * Contract for changing the suppress list, implemented over HTTP by SuppressListCommands.
 */
namespace TELTATRO.Communication.UI.Components.Commands;

public interface ISuppressListCommands
{
    Task AddEmailAddressToSuppressList(string suppressReason, string email, string campaignID, string contactListID);
    Task RemoveFromSuspendedList(Guid id);
}
