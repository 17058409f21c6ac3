/*
 * Gives the repositories MySqlConnector connections, already opened with the inherited
 * ConnectionString, and commands bound to such a connection.
 */
using MySqlConnector;
using System.Data;

namespace BeltaLin.Repository
{
    /// <summary>
    /// Banco de dados MariaDB/MySQL, criado pelo nome BeltaLin.Repository.MySqlDatabase.
    /// </summary>
    public class MySqlDatabase : Database
    {
        public override IDbConnection CreateOpenConnection()
        {
            var connection = new MySqlConnection(ConnectionString);

            connection.Open();

            return connection;
        }

        public override IDbCommand CreateCommand(string commandText, IDbConnection connection)
        {
            // The connection must be a MySqlConnection, as CreateOpenConnection returns; any other
            // IDbConnection fails this cast.
            return new MySqlCommand(commandText, (MySqlConnection)connection);
        }
    }
}
