namespace TELTATRO.Communication.Core.ApplicationServices;

public interface IHashService
{
    string GetUrlEncodedStringHash(string inputString);

    bool CheckStringHashIsValid(string inputString, string expectedHash);
}
