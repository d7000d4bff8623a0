using System.Configuration;
using System.Data.SqlClient;

namespace PelriNo.Xpo
{
    public static class DefaultConnection
    {
        // Unopened; SqlDataAdapter opens and closes it itself.
        public static SqlConnection CreateConnection() => new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
    }
}
