namespace TELTATRO.Communication.Core.Repositories;

public interface ISmsProviderRepositoriesContainer
{
    IList<ISmsProviderRepository> Repositories { get; set; }
}
