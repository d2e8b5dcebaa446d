/*
 * Exception for failed connections, offering the standard Exception constructors so it can carry a
 * message and an inner cause.
 */
namespace TELTATRO.Communication.UI.Components.Exceptions;

public class CouldNotConnectException : Exception
{
    public CouldNotConnectException()
    {
    }

    public CouldNotConnectException(string message)
        : base(message)
    {
    }

    public CouldNotConnectException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds the exception from serialized data through the base constructor.
    /// </summary>
    protected CouldNotConnectException(
        System.Runtime.Serialization.SerializationInfo serializationInfo,
        System.Runtime.Serialization.StreamingContext streamingContext)
        : base(serializationInfo, streamingContext)
    {
    }
}
