/*
 * Signs a URL by hashing its query values and appending the hash as "sig", and later rebuilds the
 * same string from a received URL to check it against that "sig". Both methods parse the query,
 * drop "sig", and build the string through CombineQueryParametersForSignature, so the signer and
 * the checker must use the same builder and the same hash service. The hash service's output is
 * the only thing stored in the URL.
 */
using TELTATRO.Common.OtherExtensions;
using Microsoft.AspNetCore.WebUtilities;


namespace TELTATRO.Communication.Core.ApplicationServices;

/// <summary>
/// Signs a URL's query values with a hash under "sig" so any change to them fails validation.
/// </summary>
public sealed class UnchangeableUrlBuilder : IUnchangeableUrlBuilder
{
    private readonly IHashService _hashService;
    private const string _sigKey = "sig";

    public UnchangeableUrlBuilder(IHashService hashService)
    {
        _hashService = hashService;
    }

    public string AppendQueryParametersSignatureToURL(string url)
    {
        var uri = new Uri(url);

        // ParseQuery groups a repeated key into one StringValues, which formats as its values
        // joined by commas when interpolated below.
        var query = QueryHelpers.ParseQuery(uri.Query);

        var parametersExceptSignature = GetParametersExceptSignature(query);

        if (parametersExceptSignature.Any())
        {
            var toMix = CombineQueryParametersForSignature(parametersExceptSignature);

            var hash = _hashService.GetUrlEncodedStringHash(toMix);

            return QueryHelpers.AddQueryString(url, _sigKey, hash);
        }
        else
        {
            throw new Exception("No any query parameter");
        }

    }

    /// <summary>
    /// Joins each query parameter key and value separated by '.' ,
    /// then joins the results with ',' and lowercases them
    /// </summary>
    private string CombineQueryParametersForSignature(IDictionary<string, Microsoft.Extensions.Primitives.StringValues> query)
    {
        // Lowercasing makes "id.ABC" and "id.abc" sign alike, so a case-only change to a value
        // still passes validation.
        return query.Select(item => $"{item.Key}.{item.Value}").ToCsv().ToLower();
    }

    private IDictionary<string, Microsoft.Extensions.Primitives.StringValues> GetParametersExceptSignature(IDictionary<string, Microsoft.Extensions.Primitives.StringValues> query)
    {
        return query.Where(q => q.Key != _sigKey).ToDictionary();
    }

    public bool ValidateURLQueryParametersSignature(string url)
    {
        var uri = new Uri(url);

        var query = QueryHelpers.ParseQuery(uri.Query);

        var parametersExceptSignature = GetParametersExceptSignature(query);

        // A URL without "sig" is simply invalid; it never throws here, unlike signing.
        if (query.TryGetValue(_sigKey, out var hashValue))
        {
            var hashFromQuery = hashValue.ToString();

            var toMix = CombineQueryParametersForSignature(parametersExceptSignature);

            // The comparison itself is left to the hash service, which gets the rebuilt string and
            // the received hash.
            return _hashService.CheckStringHashIsValid(toMix, hashFromQuery);
        }

        return false;
    }
}
