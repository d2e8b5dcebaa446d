/*
 * Holds the SMS provider repositories as a settable, mutable list.
 */
namespace TELTATRO.Communication.Core.Repositories;

public interface ISmsProviderRepositoriesContainer
{
    IList<ISmsProviderRepository> Repositories { get; set; }
}
