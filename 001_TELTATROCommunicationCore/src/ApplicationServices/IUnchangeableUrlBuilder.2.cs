namespace TELTATRO.Communication.Core.ApplicationServices
{
    /// <summary>
    /// Signs URLs and checks that their query values were not changed.
    /// </summary>
    public interface IUnchangeableUrlBuilder
    {
        string AppendQueryParametersSignatureToURL(string url);
        bool ValidateURLQueryParametersSignature(string url);
    }
}
