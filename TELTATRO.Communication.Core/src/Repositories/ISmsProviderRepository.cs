/*
 * One SMS provider: its try order, description, code and an on/off switch, plus queueing a new
 * message from SmsOptions and returning the provider response.
 */
using TELTATRO.Communication.Core.Domain.Model.Parts;

namespace TELTATRO.Communication.Core.Repositories;

public interface ISmsProviderRepository
{
    int TryOrder { get; }

    string ProviderDescription { get; }

    string ProviderCode { get; }

    bool IsEnabled { get; }

    void Enable();

    void Disable();

    Task<ProviderResponse> QueueNewMessage(SmsOptions options);
}
