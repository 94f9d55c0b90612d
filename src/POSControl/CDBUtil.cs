/*
 * Opens MySQL connections from the "pos" connection string and runs SQL text on them, either
 * filling a DataTable or executing a non-query; callers own the returned open connection and must
 * close it.
 */
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["pos"].ConnectionString);
            conn.Open();
            return conn;
        }

        public DataTable List(string sql, MySqlConnection conn)
        {
            DataTable rs = new DataTable();
            new MySqlDataAdapter(sql, conn).Fill(rs);
            return rs;
        }

        public void sqlExecute(string sql, MySqlConnection conn)
        {
            new MySqlCommand(sql, conn).ExecuteNonQuery();
        }
    }
}
