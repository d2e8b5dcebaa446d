using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.Core.Repositories;

/// <summary>
/// Stores suppress-list rows; addresses found here are not sent to.
/// </summary>
public interface ISuppressListRepository
{
    /// <summary>
    /// The rows whose field of that name holds the value, e.g. GetBy("Email", address).
    /// </summary>
    Task<IEnumerable<SuppressList>> GetBy(string fieldName, object value);

    Task Create(SuppressList suppressList);
}
