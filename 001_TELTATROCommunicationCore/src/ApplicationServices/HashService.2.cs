using System;
using System.Security.Cryptography;
using System.Text;

namespace TELTATRO.Communication.Core.ApplicationServices;

public sealed class BasicFileInfo
{
    public required byte[] FileBytes { get; set; }
    public required string ContentType { get; set; }
    public required string FileName { get; set; }
}

public sealed class HashService : IHashService
{
    private readonly string _salt;

    public HashService(string salt)
    {
        _salt = salt;
    }

    public string GetUrlEncodedStringHash(string inputString)
    {
        var urlEncodedHash = Uri.EscapeDataString(Convert.ToHexString(GetHash(inputString + _salt)).ToLower());
        return urlEncodedHash;
    }

    private static byte[] GetHash(string inputString)
    {
        var hash = MD5.HashData(Encoding.UTF8.GetBytes(inputString));
        return hash;
    }

    public bool CheckStringHashIsValid(string inputString, string expectedHash)
    {
        if (expectedHash is null) return false;

        var computedHash = GetUrlEncodedStringHash(inputString);
        var valid = CryptographicOperations.FixedTimeEquals(
            Encoding.UTF8.GetBytes(computedHash),
            Encoding.UTF8.GetBytes(expectedHash));

        return valid;
    }
}
