using System.Data;

namespace BeltaLin.Repository
{
    /// <summary>
    /// Banco de dados usado pelos repositórios; o tipo concreto é escolhido pelo DatabaseFactory.
    /// </summary>
    public abstract class Database
    {
        public string ConnectionString
        {
            get; set;
        }

        public abstract IDbConnection CreateOpenConnection();

        public abstract IDbCommand CreateCommand(string commandText, IDbConnection connection);
    }
}
