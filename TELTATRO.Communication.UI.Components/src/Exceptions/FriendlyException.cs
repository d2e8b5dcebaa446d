namespace TELTATRO.Communication.UI.Components.Exceptions;

/// <summary>
/// An error whose message is meant to be shown to the user as it is.
/// </summary>
public class FriendlyException : Exception
{
    public FriendlyException(string message)
        : base(message)
    {
    }

    public FriendlyException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
