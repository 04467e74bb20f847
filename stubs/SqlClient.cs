// Stand-in for SQL Server and its client System.Data.SqlClient, which can't be had here: it hands
// the controllers' SQL on to SQLite. The database that Initial Catalog names is the file <name>.db in
// the working folder, attached as schema dbo so that dbo.Vehiculos resolves; Data Source is never contacted.
global using SqlDataReader = Microsoft.Data.Sqlite.SqliteDataReader;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        private readonly string catalogo;

        /// <summary>
        /// Pooling is off, unlike SqlClient, which pools connections by default, so disposing a
        /// connection here releases the database file at once.
        /// </summary>
        public SqlConnection(string connectionString) : base("Data Source=:memory:;Pooling=False")
        {
            catalogo = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Initial Catalog"];
        }

        public override void Open()
        {
            base.Open();
            SqliteCommand cmd = new SqliteCommand("ATTACH DATABASE @archivo AS dbo", this);
            cmd.Parameters.AddWithValue("@archivo", catalogo + ".db");
            cmd.ExecuteNonQuery();
        }
    }

    public class SqlCommand : SqliteCommand
    {
        public SqlCommand(string query, SqlConnection conn) : base(query, conn) { }
    }
}
