namespace TELTATRO.Communication.Core.ApplicationServices;

public interface IAzureStorage
{
    Task<string> UploadFile(string blobNameToUse, Stream fileStream, string fileName, string fileContentType, string fileCacheControl = "max-age=31536000", CancellationToken cancellationToken = default(CancellationToken));

    Task<BasicFileInfo[]> SearchBlobs(string prefix, CancellationToken cancellationToken = default(CancellationToken));

    Task<Stream> DownloadBlob(string blobName, CancellationToken cancellationToken = default(CancellationToken));
}
