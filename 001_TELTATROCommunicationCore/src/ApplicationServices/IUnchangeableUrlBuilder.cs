namespace TELTATRO.Communication.Core.ApplicationServices;

public interface IUnchangeableUrlBuilder
{
    // A URL must contain at least one query string parameter not including the sig parameter.
    // For example:   https://server/call1?paramname1=paramvalue1&paramname2=paramvalue2


    string AppendQueryParametersSignatureToURL(string url);

    bool ValidateURLQueryParametersSignature(string url);
}
