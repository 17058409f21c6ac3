/*
 * Reads product and price rows and marks products as changed. GetProdutos and GetProdutoPrecos
 * each run a full-table SELECT and map every row by column name into Product or ProductPrice
 * objects. UpdateProdutos takes a list of product IDs and sets the change date on every product
 * from ADD_EC_GET_PRODUTOS that is not in that list. All three wrap failures in a new Exception
 * that keeps the original as InnerException. None awaits real I/O, so each one runs synchronously.
 */
using BeltaLin.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeltaLin.Repository
{
    public class ProductRepository : DataWorker
    {
        public ProductRepository(string name, string connectionString) : base(name, connectionString)
        {
        }

        /// <summary>
        /// Returns one Product per row of ADD_EC_PRODUTOS, and an empty table yields an empty list.
        /// </summary>
        public async Task<List<Product>> GetProdutos()
        {
            try
            {
                var produtoList = new List<Product>();

                using (var connection = database.CreateOpenConnection())
                {
                    // WHERE 1 = 1 matches every row, so the whole table is returned. string.Format
                    // with no arguments returns the text unchanged.
                    var commandText = string.Format("SELECT * FROM ADD_EC_PRODUTOS WHERE 1 = 1");

                    using (var command = database.CreateCommand(commandText, connection))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            // Each Read advances one row. Medidas is lower-cased after conversion,
                            // and a DBNull column becomes an empty string first, which ToLower
                            // handles.
                            while (reader.Read())
                            {
                                // Mapping is by column name, so renaming a table column breaks
                                // only its line here. Convert.ToString turns DBNull into an empty
                                // string, but Convert.ToInt32, ToInt64, ToDecimal and ToDateTime
                                // throw on DBNull, so one null in a numeric or date column aborts
                                // the whole read. Characteristic A reads caracteristicaA columns
                                // while B to E read caracteristicasB to caracteristicasE, and each
                                // name must match its column as spelled.
                                Product produto = new Product
                                {
                                    Id = Convert.ToString(reader["id"]),
                                    GradeProduto = Convert.ToInt64(reader["gradeProduto"]),
                                    GradeCor = Convert.ToString(reader["gradeCor"]),
                                    Atualiza = Convert.ToInt32(reader["atualiza"]),
                                    Descricao = Convert.ToString(reader["descricao"]),
                                    Detalhamento = Convert.ToString(reader["detalhamento"]),
                                    InformacoesAdicionais = Convert.ToString(reader["informacoesAdicionais"]),
                                    CategoriaCodigo = Convert.ToInt32(reader["categoriaCod"]),
                                    CategoriaDescricao = Convert.ToString(reader["categoriaDesc"]),
                                    SubCategoriaCodigo = Convert.ToInt32(reader["subCategoriaCod"]),
                                    SubCategoriaDescricao = Convert.ToString(reader["subCategoriaDesc"]),
                                    SubsubCategoriaCodigo = Convert.ToInt32(reader["subSubCategoriaCod"]),
                                    SubsubCategoriaDescricao = Convert.ToString(reader["subSubCategoriaDesc"]),
                                    NomeCaracteristicaACodigo = Convert.ToInt32(reader["nomecaracteristicaAcod"]),
                                    NomeCaracteristicaADescricao = Convert.ToString(reader["nomecaracteristicaAdesc"]),
                                    NomeCaracteristicaBCodigo = Convert.ToInt32(reader["nomecaracteristicaBcod"]),
                                    NomeCaracteristicaBDescricao = Convert.ToString(reader["nomecaracteristicaBdesc"]),
                                    NomeCaracteristicaCCodigo = Convert.ToInt32(reader["nomecaracteristicaCcod"]),
                                    NomeCaracteristicaCDescricao = Convert.ToString(reader["nomecaracteristicaCdesc"]),
                                    NomeCaracteristicaDCodigo = Convert.ToInt32(reader["nomecaracteristicaDcod"]),
                                    NomeCaracteristicaDDescricao = Convert.ToString(reader["nomecaracteristicaDdesc"]),
                                    NomeCaracteristicaECodigo = Convert.ToInt32(reader["nomecaracteristicaEcod"]),
                                    NomeCaracteristicaEDescricao = Convert.ToString(reader["nomecaracteristicaEdesc"]),
                                    CaracteristicaACodigo = Convert.ToInt32(reader["caracteristicaACod"]),
                                    CaracteristicaADescricao = Convert.ToString(reader["caracteristicaADesc"]),
                                    CaracteristicaBCodigo = Convert.ToInt32(reader["caracteristicasBCod"]),
                                    CaracteristicaBDescricao = Convert.ToString(reader["caracteristicasBDesc"]),
                                    CaracteristicaCCodigo = Convert.ToInt32(reader["caracteristicasCCod"]),
                                    CaracteristicaCDescricao = Convert.ToString(reader["caracteristicasCDesc"]),
                                    CaracteristicaDCodigo = Convert.ToInt32(reader["caracteristicasDCod"]),
                                    CaracteristicaDDescricao = Convert.ToString(reader["caracteristicasDDesc"]),
                                    CaracteristicaECodigo = Convert.ToInt32(reader["caracteristicasECod"]),
                                    CaracteristicaEDescricao = Convert.ToString(reader["caracteristicasEDesc"]),
                                    Cor = Convert.ToString(reader["cor"]),
                                    Tamanho = Convert.ToString(reader["tamanho"]),
                                    Variacao = Convert.ToString(reader["variacao"]),
                                    Referencia = Convert.ToString(reader["referencia"]),
                                    Marca = Convert.ToString(reader["marca"]),
                                    Peso = Convert.ToDecimal(reader["peso"]),
                                    Medidas = Convert.ToString(reader["medidas"]).ToLower(),
                                    Lancamento = Convert.ToInt32(reader["lancamento"]),
                                    Vitrine = Convert.ToInt32(reader["vitrine"]),
                                    Genero = Convert.ToInt32(reader["genero"]),
                                    DataInclusao = Convert.ToDateTime(reader["dataInclusao"]),
                                    Status = Convert.ToInt32(reader["status"]),
                                    EanGtin = Convert.ToString(reader["eangtin"]),
                                    MetaTitle = Convert.ToString(reader["metatitle"]),
                                    MetaKeywords = Convert.ToString(reader["metakeywords"]),
                                    Ncm = Convert.ToString(reader["ncm"]),
                                    NcmOrigem = Convert.ToString(reader["ncmorigem"]),
                                    AtualizaImagem = Convert.ToInt32(reader["atualizaimagem"]),
                                    ImagemA = Convert.ToString(reader["imagemA"]),
                                    ImagemB = Convert.ToString(reader["imagemB"]),
                                    ImagemC = Convert.ToString(reader["imagemC"]),
                                    ImagemD = Convert.ToString(reader["imagemD"]),
                                    ImagemE = Convert.ToString(reader["imagemE"]),
                                };

                                produtoList.Add(produto);
                            }
                        }
                    }

                    // Close is explicit here, and the using block disposes the connection right
                    // after.
                    connection.Close();
                }

                // Nothing awaits real I/O, so the list is complete by the time the task is
                // returned.
                await Task.CompletedTask;
                return produtoList;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns one ProductPrice per row of ADD_EC_PRODUTO_PRECO, read the same way as
        /// GetProdutos.
        /// </summary>
        public async Task<List<ProductPrice>> GetProdutoPrecos()
        {
            try
            {
                var produtoPrecoList = new List<ProductPrice>();

                using (var connection = database.CreateOpenConnection())
                {
                    var commandText = string.Format("SELECT * FROM ADD_EC_PRODUTO_PRECO WHERE 1 = 1");

                    using (var command = database.CreateCommand(commandText, connection))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The three flag columns go through Convert.ToInt16, which throws
                                // OverflowException outside -32768 to 32767 and throws on DBNull.
                                // PrecoDe and PrecoPor need non-null values for the same reason.
                                ProductPrice produtoPreco = new ProductPrice
                                {
                                    Id = Convert.ToString(reader["id"]),
                                    PrecoDe = Convert.ToDecimal(reader["precode"]),
                                    PrecoPor = Convert.ToDecimal(reader["precopor"]),
                                    ManterDesconto = Convert.ToInt16(reader["manter_desconto"]),
                                    DescontoAVista = Convert.ToInt16(reader["desconto_avista"]),
                                    OcultaValor = Convert.ToInt16(reader["oculta_vlr"])
                                };

                                produtoPrecoList.Add(produtoPreco);
                            }
                        }
                        // The connection is closed while the command is still in scope. The reader
                        // is already disposed, and the outer using disposes the connection when
                        // the method returns.
                        connection.Close();
                    }

                    await Task.CompletedTask;
                    // Returning inside the using block still disposes the connection before the
                    // task completes.
                    return produtoPrecoList;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Sets dataalteracao to the database's current date on every caprodutos row whose product
        /// appears in ADD_EC_GET_PRODUTOS but not in produtoList.
        /// </summary>
        public async Task UpdateProdutos(List<int> produtoList)
        {
            try
            {
                string lista = "";
                // Builds a comma-separated list: for [3, 7, 9] the loop gives "3,7,9," and the
                // Substring below trims the last comma to "3,7,9".
                foreach (var produto in produtoList)
                {
                    lista += produto + ",";
                }
                // An empty input leaves lista empty, and the method returns before touching the
                // database, since an IN list with no values is not valid SQL.
                if (lista.Length == 0)
                    return;
                lista = lista.Substring(0, lista.Length - 1);

                // The IDs are ints, so they go into the IN list unquoted. sysdate is the database
                // server's current date and time, not this machine's.
                var update = "UPDATE caprodutos SET dataalteracao = sysdate WHERE produto IN(SELECT ID FROM ADD_EC_GET_PRODUTOS WHERE ID NOT IN(" + lista + "))";
                using var connection = database.CreateOpenConnection();
                using var command = database.CreateCommand(update, connection);
                // ExecuteReader runs the UPDATE. The reader is never read and is disposed with the
                // command and connection when the method ends.
                using var reader = command.ExecuteReader();

                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // The original exception survives as InnerException under a plain Exception with
                // the same message.
                throw new Exception(ex.Message, ex);
            }
        }
    }
}
