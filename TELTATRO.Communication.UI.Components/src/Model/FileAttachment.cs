/*
 * An attached file as its name, byte size, raw bytes and content type.
 */
namespace TELTATRO.Communication.UI.Components.Model;

public class FileAttachment
{
    public string? FileName { get; set; }

    public long SizeInBytes { get; set; }

    public byte[]? FileBytes { get; set; }

    public string? ContentType { get; set; }
}
