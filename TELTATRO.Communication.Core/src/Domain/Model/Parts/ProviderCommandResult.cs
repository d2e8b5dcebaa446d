namespace TELTATRO.Communication.Core.Domain.Model.Parts;

/// <summary>
/// This is the internal responses for the commands that execute the send calls to the provider
/// </summary>
public class ProviderCommandResult
{
    public bool CommandWasSuccessful { get; set; }

    public string CommandMessage { get; set; }

    public string ProviderCode { get; set; }

    public string ProviderDescription { get; set; }

    public ProviderResponse ProviderResponse { get; set; }

    public ProviderCommandResult(bool commandWasSuccessful = false, string commandMessage = null, string providerCode = null, string providerDescription = null, ProviderResponse providerResponse = null)
    {
        CommandWasSuccessful = commandWasSuccessful;

        CommandMessage = commandMessage;

        ProviderCode = providerCode;

        ProviderDescription = providerDescription;

        ProviderResponse = providerResponse;
    }

    public ProviderCommandResult()
    {
    }
}
