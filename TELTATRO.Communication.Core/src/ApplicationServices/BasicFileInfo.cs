/*
 * Holds a file's bytes, content type and name, each required at initialization.
 */
namespace TELTATRO.Communication.Core.ApplicationServices;

public sealed class BasicFileInfo
{
    public required byte[] FileBytes { get; set; }

    public required string ContentType { get; set; }

    public required string FileName { get; set; }
}
