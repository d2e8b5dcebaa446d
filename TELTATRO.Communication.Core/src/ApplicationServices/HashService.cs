/*
 * Produces a salted MD5 hash of a string as lowercase hex escaped for URLs, and checks a supplied
 * hash against a freshly computed one in constant time.
 */
using System.Security.Cryptography;
using System.Text;

namespace TELTATRO.Communication.Core.ApplicationServices;

public sealed class HashService : IHashService
{
    private readonly string _salt;

    public HashService(string salt)
    {
        _salt = salt;
    }

    public string GetUrlEncodedStringHash(string inputString)
    {
        // The salt goes after the input. Hex digits are unreserved, so EscapeDataString leaves the
        // text unchanged.
        return Uri.EscapeDataString(Convert.ToHexString(GetHash(inputString + _salt)).ToLower());
    }

    private static byte[] GetHash(string inputString)
    {
        return MD5.HashData(Encoding.UTF8.GetBytes(inputString));
    }

    public bool CheckStringHashIsValid(string inputString, string expectedHash)
    {
        // A null expected hash fails without any hashing.
        if (expectedHash == null)
        {
            return false;
        }

        var computed = Encoding.UTF8.GetBytes(GetUrlEncodedStringHash(inputString));
        var expected = Encoding.UTF8.GetBytes(expectedHash);

        // Arrays of different lengths compare as unequal.
        return CryptographicOperations.FixedTimeEquals(computed, expected);
    }
}
