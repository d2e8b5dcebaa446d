/*
 * Stores files as blobs, finds blobs by name prefix, and downloads a blob as a stream.
 */
namespace TELTATRO.Communication.Core.ApplicationServices;

public interface IAzureStorage
{
    /// <summary>
    /// The default cache header, max-age=31536000 seconds, lets clients cache an uploaded file for
    /// 365 days.
    /// </summary>
    Task<string> UploadFile(string blobNameToUse, Stream fileStream, string fileName, string fileContentType, string fileCacheControl = "max-age=31536000", CancellationToken cancellationToken = default(CancellationToken));

    Task<BasicFileInfo[]> SearchBlobs(string prefix, CancellationToken cancellationToken = default(CancellationToken));

    Task<Stream> DownloadBlob(string blobName, CancellationToken cancellationToken = default(CancellationToken));
}
