/*
 * Database settings: which provider to use and its connection string.
 */
namespace TELTATRO.Communication.Core.Configuration;

public class DBOptions
{
    public DBProvider Provider { get; set; }

    public string ConnectionString { get; set; }
}
