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
        var url1 = new Uri(url);

        var query1 = QueryHelpers.ParseQuery(url1.Query);

        var parametersExceptSignature = GetParametersExceptSignature(query1);

        if (parametersExceptSignature.Any())
        {
            var toMix = CombineQueryParametersForSignature(parametersExceptSignature);

            var hash = _hashService.GetUrlEncodedStringHash(toMix);

            var newUrl = QueryHelpers.AddQueryString(url, _sigKey, hash);

            return newUrl;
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
        var toMix = query.Select(item => $"{item.Key}.{item.Value}").ToCsv().ToLower();

        return toMix;
    }

    private IDictionary<string, Microsoft.Extensions.Primitives.StringValues> GetParametersExceptSignature(IDictionary<string, Microsoft.Extensions.Primitives.StringValues> query)
    {
        return query.Where(q => q.Key != _sigKey).ToDictionary();
    }

    public bool ValidateURLQueryParametersSignature(string url)
    {
        var url1 = new Uri(url);

        var query = QueryHelpers.ParseQuery(url1.Query);

        var parametersExceptSignature = GetParametersExceptSignature(query);

        bool b = query.TryGetValue(_sigKey, out var hashValue);

        if (b)
        {
            var hashFromQuery = hashValue.ToString();

            var toMix = CombineQueryParametersForSignature(parametersExceptSignature);

            var b2 = _hashService.CheckStringHashIsValid(toMix, hashFromQuery);

            return b2;
        }

        return false;
    }
}
