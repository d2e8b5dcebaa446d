/*
 * Lists three database provider choices as enum values, implicitly numbered zero through two.
 */
namespace TELTATRO.Communication.Core.Configuration
{
    public enum DBProvider
    {
        LiteDb,
        MySql,
        Sql
    }
}
