/*
 * Checks that the URL builder signs a URL's query with a salted hash and validates only the same
 * query signed under the same salt.
 */
using TELTATRO.Communication.Core.ApplicationServices;

namespace TELTATRO.Communication.Core.Tests;

public class UrlSigningTests
{
    private readonly UnchangeableUrlBuilder _builder = new(new HashService("salt"));

    [Fact]
    public void SignedUrlValidates()
    {
        var signed = _builder.AppendQueryParametersSignatureToURL("https://server/unsubscribe?Email=a@b.com&C=7");

        Assert.Contains("&sig=", signed);
        Assert.True(_builder.ValidateURLQueryParametersSignature(signed));
    }

    [Fact]
    public void TamperedUnsignedOrOtherSaltUrlsAreRefused()
    {
        var signed = _builder.AppendQueryParametersSignatureToURL("https://server/unsubscribe?Email=a@b.com&C=7");

        // Changing a value, dropping the signature or validating under another salt all fail.
        Assert.False(_builder.ValidateURLQueryParametersSignature(signed.Replace("C=7", "C=8")));
        Assert.False(_builder.ValidateURLQueryParametersSignature("https://server/unsubscribe?Email=a@b.com&C=7"));
        Assert.False(new UnchangeableUrlBuilder(new HashService("other")).ValidateURLQueryParametersSignature(signed));
    }

    [Fact]
    public void UrlWithoutQueryCannotBeSigned()
    {
        // Assert.Throws needs the exact type, so the builder throws a plain Exception for a URL
        // with no query.
        Assert.Throws<Exception>(() => _builder.AppendQueryParametersSignatureToURL("https://server/unsubscribe"));
    }
}
