/*
 * Settings naming the Azure Storage connection string and blob container.
 */
namespace TELTATRO.Communication.Core.Configuration;

public interface IAzureFileHandlerConfiguration
{
    string AzureStorageConnectionString { get; set; }

    string AzureStorageBlobContainerName { get; set; }
}
