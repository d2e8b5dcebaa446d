/*
 * Sends one SMS by trying each configured provider in turn until one accepts it. The constructor
 * copies the container's repositories into a private list. TryProviders checks that a number and
 * message are present, then orders the providers: a preferred provider code comes first, then the
 * rest by TryOrder. It returns the first successful ProviderCommandResult. Rejections and
 * exceptions from a provider are only written to the console, so a caller gets a single failure
 * result once every provider has been tried.
 */
using TELTATRO.Communication.Core.Domain.Model.Parts;
using TELTATRO.Communication.Core.Enums;
using TELTATRO.Communication.Core.Repositories;
using Newtonsoft.Json;

namespace TELTATRO.Communication.Core.Domain.Model;

public class SmsMessage
{
    /// <summary>
    /// Filled by enumerating the container once in the constructor, so later changes to that
    /// collection do not reach this list.
    /// </summary>
    private readonly List<ISmsProviderRepository> _smsProviderRepositories;

    public MessageStatus Status { get; protected set; }

    public SmsOptions Options { get; protected set; }

    public MessageContext MessageContext { get; protected set; }

    public ProviderCommandResult ProviderCommandResult { get; protected set; }

    public SmsMessage(MessageStatus status, SmsOptions options, MessageContext messageContext, ISmsProviderRepositoriesContainer smsRepositoriesContainer)
    {
        Status = status;

        Options = options;

        MessageContext = messageContext;

        _smsProviderRepositories = [.. smsRepositoriesContainer.Repositories];
    }

    private static string FormatMobileNumber(string unformattedMobile)
    {
        return "+1" + unformattedMobile.Trim().Replace("-", "");
    }

    private static string FormatMessage(string unformattedMessage)
    {
        //also common sense stuff: take new lines out but leave one space in their place (so they don't concatenate words together, e.g. hello\nbye would become helloBye)
        return unformattedMessage.Replace("\r", "").Replace("\n", " ").Trim();
    }

    public async Task<ProviderCommandResult> TryProviders()
    {
        if (string.IsNullOrWhiteSpace(Options.ToMobile))
        {
            return new ProviderCommandResult(false, "No mobile phone number provided");
        }

        if (string.IsNullOrWhiteSpace(Options.Message))
        {
            return new ProviderCommandResult(false, "No message provided");
        }

        // When a preferred code is set, descending order on the boolean match puts matching
        // providers first, since true sorts after false. Ties are then broken by TryOrder. For
        // example, with A at TryOrder 1, B at 2 and B preferred, the order is B then A.
        var orderedProviderRepos = string.IsNullOrWhiteSpace(Options.PreferredProviderCode)
          ? _smsProviderRepositories.OrderBy(r => r.TryOrder)
          : _smsProviderRepositories.OrderByDescending(r => r.ProviderCode == Options.PreferredProviderCode).ThenBy(r => r.TryOrder);

        foreach (var repo in orderedProviderRepos)
        {
            // A null entry is skipped so the remaining providers are still tried.
            if (repo == null)
            {
                continue;
            }

            try
            {
                var response = await repo.QueueNewMessage(Options);

                if (response.ProviderWasSuccessful)
                {
                    return new ProviderCommandResult(true, "Message Queued", repo.ProviderCode, repo.ProviderDescription, response);
                }
                else
                {
                    // A rejected response is logged and the loop moves on to the next provider.
                    Console.WriteLine($"Error queueing message with provider {repo.ProviderCode} {repo.ProviderDescription}. {JsonConvert.SerializeObject(response)}");
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine($"Caught exception queuing message with provider {repo.ProviderCode} {repo.ProviderDescription}. {ex.Message} [{JsonConvert.SerializeObject(ex)}]");
            }
        }

        // Reached when every provider rejected or threw, or when there are no providers.
        return new ProviderCommandResult(false, "Tried all providers without success. Giving up.");
    }
}
