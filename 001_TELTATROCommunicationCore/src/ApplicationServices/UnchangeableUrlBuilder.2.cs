using TELTATRO.Common.OtherExtensions;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.Communication.Core.ApplicationServices
{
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
            // Requires an absolute URL; a relative one makes the Uri constructor throw.
            var query = QueryHelpers.ParseQuery(new Uri(url).Query);
            var sortableParameters = GetParametersExceptSignature(query);

            // A URL with no query parameters other than "sig" cannot be signed and throws.
            if (sortableParameters.Any())
            {
                var combined = CombineQueryParametersForSignature(sortableParameters);

                var hash = _hashService.GetUrlEncodedStringHash(combined);

                // Adds "sig" without removing an existing one, so a URL that already carries it
                // ends up with two values.
                return QueryHelpers.AddQueryString(url, _sigKey, hash);
            }
            else
                throw new Exception("No any query parameter");
        }

        /// <summary>
        /// Joins each query parameter key and value separated by '.' ,
        /// then joins the results with ',' and lowercases them
        /// </summary>
        private string CombineQueryParametersForSignature(IDictionary<string, StringValues> query)
        {
            // Parameters are joined in parse order, not sorted, so reordering them changes the
            // signature. Lowercasing makes keys and values case-insensitive: "Id=5" and "id=5"
            // both give "id.5".
            return query
                .Select(item => $"{item.Key}.{item.Value}")
                .ToCsv().ToLower();
        }

        private IDictionary<string, StringValues> GetParametersExceptSignature(IDictionary<string, StringValues> query)
        {
            return query
             .Where(q => q.Key != _sigKey)
               .ToDictionary(r => r.Key, x => x.Value);
        }

        public bool ValidateURLQueryParametersSignature(string url)
        {
            var query = QueryHelpers.ParseQuery(new Uri(url).Query);
            var parametersToCheckSignature = GetParametersExceptSignature(query);

            // A URL without "sig" is always invalid. If "sig" repeats, its values are joined with
            // commas and compared as one hash.
            if (query.TryGetValue(_sigKey, out StringValues value))
            {
                var hash = value.ToString();
                var combined = CombineQueryParametersForSignature(parametersToCheckSignature);
                return _hashService.CheckStringHashIsValid(combined, hash);
            }

            return false;
        }
    }
}
