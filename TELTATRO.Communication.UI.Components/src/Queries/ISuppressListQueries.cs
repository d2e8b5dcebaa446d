/*
 * Internal contract for fetching suppress lists as an array.
 */
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.UI.Components.Queries;

internal interface ISuppressListQueries
{
    Task<SuppressList[]> GetAll();
}
