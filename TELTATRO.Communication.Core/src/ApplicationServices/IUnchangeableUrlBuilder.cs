namespace TELTATRO.Communication.Core.ApplicationServices;

/// <summary>
/// Signs URLs and checks that their query values were not changed.
/// </summary>
public interface IUnchangeableUrlBuilder
{
    // A URL must contain at least one query string parameter not including the sig parameter.
    // For example:   https://server/call1?paramname1=paramvalue1&paramname2=paramvalue2


    string AppendQueryParametersSignatureToURL(string url);

    bool ValidateURLQueryParametersSignature(string url);
}
