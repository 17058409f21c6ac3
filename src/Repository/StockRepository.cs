/*
 * Reads the whole ADD_EC_ESTOQUE table into a list of Estoque objects through the database helper
 * inherited from DataWorker. GetEstoque opens a connection, runs one query, maps each row's
 * columns into a new Estoque and returns the list, wrapping any failure in a new Exception.
 */
using System.Data;
using BeltaLin.Models;

namespace BeltaLin.Repository
{
    public class StockRepository : DataWorker
    {

        /// <summary>
        /// Passes the name and connection string straight to DataWorker, which supplies the
        /// database object GetEstoque uses.
        /// </summary>
        public StockRepository(string name, string connectionString) : base(name, connectionString)
        {
            
        }
        
        /// <summary>
        /// All work runs synchronously before the only await, so the caller's thread executes the
        /// query; an empty table gives an empty list, not null.
        /// </summary>
        public async Task<List<Estoque>> GetEstoque()
        {
            try
            {
                List<Estoque> estoqueList = new List<Estoque>();

                using (IDbConnection conn = database.CreateOpenConnection())
                {
                    // The 1 = 1 condition filters nothing, so every row is returned; the query
                    // takes no parameters.
                    string sql = $"SELECT * FROM ADD_EC_ESTOQUE WHERE 1 = 1";

                    using (IDbCommand command = database.CreateCommand(sql, conn))
                    {
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // A NULL in any numeric column makes Convert.ToInt32 or
                                // Convert.ToInt64 throw, which the catch below wraps; NULL text
                                // columns become empty strings.
                                var estoque = new Estoque
                                {
                                    Id = Convert.ToInt64(reader["id"]),
                                    Estabelecimento = Convert.ToInt32(reader["estabelecimento"]),
                                    LocalEstoque = Convert.ToInt32(reader["localEstoque"]),
                                    LocalEstoqueDescricao = Convert.ToString(reader["localEstoqueDescricao"]),
                                    QuantidadeEstoque = Convert.ToInt32(reader["quantidadeEstoque"]),
                                    QuantidadeReservas = Convert.ToInt32(reader["quantidadeReservas"]),
                                    QuantidadeDeEstoqueSemReservas = Convert.ToInt32(reader["quantidadeEstoqueSemReservas"]),
                                    Tamanho = Convert.ToString(reader["tamanho"]),
                                    TamanhoDescricao = Convert.ToString(reader["tamanhoDescricao"]),
                                    Acao = Convert.ToInt32(reader["acao"]),
                                    PrazoExtra = Convert.ToInt32(reader["prazoExtra"]),
                                };

                                estoqueList.Add(estoque);
                            }
                        }
                    }

                    conn.Close();
                }

                // The task is already complete, so this only makes the method awaitable and adds
                // no real asynchrony.
                await Task.CompletedTask;

                return estoqueList;
            }
            catch (Exception ex)
            {
                // The message is rethrown in a plain Exception, with the original one, its type and
                // stack trace as the inner exception.
                throw new Exception(ex.Message, ex);
            }
        }
    }
    
}
