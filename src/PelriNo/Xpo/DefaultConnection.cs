/*
 * Creates a new, unopened SQL Server connection from the configuration entry named
 * ConnectionString; the caller opens and disposes it.
 */
using System.Configuration;
using System.Data.SqlClient;

namespace PelriNo.Xpo
{
    public static class DefaultConnection
    {
        public static SqlConnection CreateConnection() => new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
    }
}
