using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.Communication.Core.Enums;
using TELTATRO.Communication.Core.Domain.Model.Parts;
using TELTATRO.Communication.Core.Repositories;

namespace TELTATRO.Communication.Core.Domain.Model
{
    public class SmsMessage
    {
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
            _smsProviderRepositories = smsRepositoriesContainer.Repositories.ToList();
        }

        private static string FormatMobileNumber(string unformattedMobile)
        {
            return "+1" + unformattedMobile.Trim().Replace("-", "");
        }

        private static string FormatMessage(string unformattedMessage)
        {
            return unformattedMessage.Replace("\r", "").Replace("\n", " ").Trim();
        }

        public async Task<ProviderCommandResult> TryProviders()
        {
            if (string.IsNullOrWhiteSpace(Options.ToMobile)) return new ProviderCommandResult { CommandWasSuccessful = false, CommandMessage = "No mobile phone number provided" };

            if (string.IsNullOrWhiteSpace(Options.Message)) return new ProviderCommandResult { CommandWasSuccessful = false, CommandMessage = "No message provided" };

            // pick the provider repositories to queue up, in order of preference
            IOrderedEnumerable<ISmsProviderRepository> reposInOrderOfPreference;
            if (string.IsNullOrWhiteSpace(Options.PreferredProviderCode))
            {
                reposInOrderOfPreference = _smsProviderRepositories.OrderBy(r => r.TryOrder);
            }
            else
            {
                reposInOrderOfPreference = _smsProviderRepositories
                                            .OrderByDescending(r => (r.ProviderCode == Options.PreferredProviderCode))
                                            .ThenBy(r => r.TryOrder);
            }

            foreach (var repo in reposInOrderOfPreference)
            {
                if (repo != null)
                {
                    try
                    {
                        var response = await repo.QueueNewMessage(Options);
                        if (response.ProviderWasSuccessful) return new ProviderCommandResult { CommandWasSuccessful = true, CommandMessage = "Message Queued", ProviderCode = repo.ProviderCode, ProviderDescription = repo.ProviderDescription, ProviderResponse = response };
                        else Console.WriteLine($"Error queueing message with provider {repo.ProviderCode} {repo.ProviderDescription}. {Newtonsoft.Json.JsonConvert.SerializeObject(response)}");
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine($"Caught exception queuing message with provider {repo.ProviderCode} {repo.ProviderDescription}. {err.Message} [{Newtonsoft.Json.JsonConvert.SerializeObject(err)}]");
                    }
                }
            }

            return new ProviderCommandResult { CommandWasSuccessful = false, CommandMessage = "Tried all providers without success. Giving up." };
        }
    }
}
