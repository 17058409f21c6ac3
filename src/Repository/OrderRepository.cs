/*
 * Writes order data into the temp_ec_* staging tables using SQL text built by string
 * concatenation. SavePedidos drives the work. For each order it calls PedidoJaExiste, then runs
 * UpdatePedidoStatus for a known order or an INSERT for a new one, and afterwards inserts items,
 * clients, delivery data, transactions and transport data from their own lists. Every insert uses
 * INSERT ... SELECT ... FROM DUAL WHERE NOT EXISTS, so a row whose key is already present is
 * skipped and a rerun adds no duplicates. Each statement gets its own connection, command and
 * reader, all disposed before the next statement.
 */
using BeltaLin.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace BeltaLin.Repository
{
    public class OrderRepository : DataWorker
    {
        public OrderRepository(string name, string connectionString) : base(name, connectionString)
        {
        }

        /// <summary>
        /// Converts any value to text and doubles each single quote so it fits inside a quoted SQL
        /// literal: O'Neil becomes O''Neil. The object overload of Convert.ToString returns an
        /// empty string for null, so a null property is written as ''.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Lists are handled in a fixed order: orders first, then items, clients, delivery,
        /// transactions and transport. Child lists are inserted whether their order was just
        /// inserted or only updated. This method opens no transaction.
        /// </summary>
        public async Task SavePedidos(List<Order> listPedido, List<Item> listItem, List<Client> listCliente, List<DeliveryData> listDadosEntrega, List<TransactionData> listTransacao, List<TransportData> listDadosTransporte)
        {
            try
            {
                // Only listPedido is checked for null; a null in any of the other five lists
                // throws in its foreach and is wrapped by the catch below.
                if (listPedido != null)
                {
                    foreach (var pedido in listPedido)
                    {
                        // Each order costs one SELECT round trip before its write, and the answer
                        // decides between a status update and a full insert.
                        var pedidoExiste = PedidoJaExiste(pedido.CodigoPedido);

                        if (pedidoExiste)
                        {
                            // For a known order only the store status description, status code and
                            // transaction status are written; every other column is left
                            // untouched.
                            UpdatePedidoStatus(pedido.CodigoPedido, pedido.DescricaoLojaStatusPedido, pedido.CodigoStatusPedido, pedido.StatusTransacao);
                        }
                        else
                        {

                            // The value list names no columns, so values map to temp_ec_pedidos
                            // columns by position, and adding or reordering a property here must
                            // follow the table's column order exactly. Fields written with plain
                            // ToString are not escaped and are quoted like text. The NOT EXISTS
                            // clause repeats the CodigoPedido check, so the insert is still
                            // skipped if the row appeared after PedidoJaExiste ran.
                            var insert = "INSERT INTO temp_ec_pedidos SELECT " +
                            "'" + pedido.CodigoPedido.ToString() + "'," +
                            "'" + EscapeSql(pedido.Data) + "'," +
                            "'" + EscapeSql(pedido.DataUltimaAtualizacao) + "'," +
                            "'" + EscapeSql(pedido.CodigoFormaPagamento) + "'," +
                            "'" + EscapeSql(pedido.NomeFormaPagamento) + "'," +
                            "'" + EscapeSql(pedido.LojaVenda) + "'," +
                            "'" + EscapeSql(pedido.NomeLojaPagamento) + "'," +
                            "'" + pedido.CodigoStatusPedido.ToString() + "'," +
                            "'" + EscapeSql(pedido.DescricaoLojaStatusPedido) + "'," +
                            "'" + EscapeSql(pedido.DescricaoClienteStatusPedido) + "'," +
                            "'" + EscapeSql(pedido.StatusTransacao) + "'," +
                            "'" + EscapeSql(pedido.PagamentoEfetuado) + "'," +
                            "'" + pedido.Parcelas.ToString() + "'," +
                            "'" + pedido.ValorAcrescimo.ToString() + "'," +
                            "'" + pedido.ValorParcial.ToString() + "'," +
                            "'" + pedido.ValorTotal.ToString() + "'," +
                            "'" + pedido.ValorFrete.ToString() + "'," +
                            "'" + pedido.ValorPresente.ToString() + "'," +
                            "'" + EscapeSql(pedido.ValorTaxaGateway) + "'," +
                            "'" + EscapeSql(pedido.FormaPagamentoSistemaPagamento) + "'," +
                            "'" + pedido.DescontoBonus.ToString() + "'," +
                            "'" + pedido.DescontoPontos.ToString() + "'," +
                            "'" + pedido.DescontoVlrCompra.ToString() + "'," +
                            "'" + pedido.DescontoNumPedidos.ToString() + "'," +
                            "'" + pedido.DescontoCupom.ToString() + "'," +
                            "'" + EscapeSql(pedido.ClearSaleScore) + "'," +
                            "'" + EscapeSql(pedido.CodigoCupomDesconto) + "'," +
                            "'" + pedido.DescontoTotal.ToString() + "'," +
                            "'" + EscapeSql(pedido.ClienteIp) + "'," +
                            "'" + EscapeSql(pedido.QuantidadeDeItens) + "'," +
                            "'" + EscapeSql(pedido.SeparadoPorUsuario) + "'," +
                            "'" + EscapeSql(pedido.DataSeparado) + "'," +
                            "'" + EscapeSql(pedido.Navegador) + "'," +
                            "'" + EscapeSql(pedido.NavegadorVersao) + "'," +
                            "'" + EscapeSql(pedido.SistemaOperacional) + "'," +
                            "'" + pedido.Mobile.ToString() + "'," +
                            "'" + pedido.MeioAmbiente.ToString() + "'," +
                            "'" + EscapeSql(pedido.PagamentoVencBoleto) + "'," +
                            "'" + pedido.Importado.ToString() + "'," +
                            "'" + pedido.CampanhaId.ToString() + "'," +
                            "'" + EscapeSql(pedido.CampanhaIdent) + "'," +
                            "'" + EscapeSql(pedido.PagamentoIdentificador) + "'," +
                            "'" + EscapeSql(pedido.CodigoRevendedor) + "'," +
                            "'" + EscapeSql(pedido.PedidoTroca) + "'," +
                            "'" + EscapeSql(pedido.NumeroPedidoTroca) +

                            "' FROM DUAL WHERE NOT EXISTS(SELECT CODIGO_PEDIDO FROM TEMP_EC_PEDIDOS WHERE CODIGO_PEDIDO = '" + pedido.CodigoPedido.ToString() + "')";

                            using IDbConnection connection = database.CreateOpenConnection();
                            using IDbCommand command = database.CreateCommand(insert, connection);
                            using IDataReader reader = command.ExecuteReader();
                        }
                    }
                }

                // Items are keyed by order code plus item code, so an order can hold many items,
                // but the same item code is stored only once per order.
                foreach (var item in listItem)
                {
                    // Values follow the temp_ec_itens columns by position and end with
                    // CodigoPedido; Qtd, Valor, ValorPago, PrazoEntregaExtra and NfeOrigem use
                    // plain ToString.
                    var insert = "INSERT INTO temp_ec_itens SELECT " +
                    "'" + EscapeSql(item.Codigo) + "'," +
                    "'" + EscapeSql(item.ProdutoCodigo) + "'," +
                    "'" + EscapeSql(item.ProdutoCodigoCor) + "'," +
                    "'" + EscapeSql(item.ProdutoCodigoTamanho) + "'," +
                    "'" + item.Qtd.ToString() + "'," +
                    "'" + EscapeSql(item.Cor) + "'," +
                    "'" + EscapeSql(item.Tamanho) + "'," +
                    "'" + EscapeSql(item.NomeLoja) + "'," +
                    "'" + EscapeSql(item.CodLoja) + "'," +
                    "'" + item.Valor.ToString() + "'," +
                    "'" + item.ValorPago.ToString() + "'," +
                    "'" + item.PrazoEntregaExtra.ToString() + "'," +
                    "'" + EscapeSql(item.NfeNcm) + "'," +
                    "'" + item.NfeOrigem.ToString() + "'," +
                    "'" + EscapeSql(item.Peso) + "'," +
                    "'" + EscapeSql(item.Presente) + "'," +
                    "'" + EscapeSql(item.PreVenda) + "'," +
                    "'" + EscapeSql(item.Personalizacao) + "'," +
                    "'" + EscapeSql(item.DataEnvioPreVenda) + "'," +
                    "'" + EscapeSql(item.Descricao) + "'," +
                    "'" + EscapeSql(item.IdMarketplaceItem) + "'," +
                    "'" + item.CodigoPedido.ToString() +

                    "' FROM DUAL WHERE NOT EXISTS(SELECT CODIGO FROM temp_ec_itens WHERE CODIGO_PEDIDO = '" + item.CodigoPedido.ToString() + "' AND CODIGO = '" + EscapeSql(item.Codigo) + "')";

                    using IDbConnection connection = database.CreateOpenConnection();
                    using IDbCommand command = database.CreateCommand(insert, connection);
                    using IDataReader reader = command.ExecuteReader();
                }

                // Clients are keyed only by order code, so the first client row for an order wins
                // and any later one is skipped. Example: two entries with CodigoPedido 10 insert a
                // single row.
                foreach (var cliente in listCliente)
                {
                    // cliente.Codigo and CodigoPedido use plain ToString and are not escaped;
                    // every other field passes through EscapeSql.
                    string insert = "INSERT INTO temp_ec_cliente SELECT " +
                                "'" + cliente.Codigo.ToString() + "'," +
                                "'" + EscapeSql(cliente.Nome) + "'," +
                                "'" + EscapeSql(cliente.TelefoneResidencial) + "'," +
                                "'" + EscapeSql(cliente.TelefoneCelular) + "'," +
                                "'" + EscapeSql(cliente.TelefoneComercial) + "'," +
                                "'" + EscapeSql(cliente.CpfCnpj) + "'," +
                                "'" + EscapeSql(cliente.InscricaoEstadual) + "'," +
                                "'" + EscapeSql(cliente.Email) + "'," +
                                "'" + EscapeSql(cliente.DataNasc) + "'," +
                                "'" + cliente.CodigoPedido.ToString() +

                                "' FROM DUAL WHERE NOT EXISTS(SELECT CODIGO_PEDIDO FROM temp_ec_cliente WHERE CODIGO_PEDIDO = '" + cliente.CodigoPedido.ToString() + "')";

                    using IDbConnection connection = database.CreateOpenConnection();
                    using IDbCommand command = database.CreateCommand(insert, connection);
                    using IDataReader reader = command.ExecuteReader();
                }

                // Delivery data is also keyed only by CodigoPedido, so each order keeps at most
                // one delivery row from this code.
                foreach (var dadosEntrega in listDadosEntrega)
                {
                    // All text fields are escaped; only CodigoPedido is written with plain
                    // ToString.
                    var insert = "INSERT INTO temp_ec_dados_entrega SELECT " +
                    "'" + EscapeSql(dadosEntrega.Nome) + "'," +
                    "'" + EscapeSql(dadosEntrega.Rg) + "'," +
                    "'" + EscapeSql(dadosEntrega.Endereco) + "'," +
                    "'" + EscapeSql(dadosEntrega.Numero) + "'," +
                    "'" + EscapeSql(dadosEntrega.Complemento) + "'," +
                    "'" + EscapeSql(dadosEntrega.Instrucoes) + "'," +
                    "'" + EscapeSql(dadosEntrega.Bairro) + "'," +
                    "'" + EscapeSql(dadosEntrega.Cep) + "'," +
                    "'" + EscapeSql(dadosEntrega.Cidade) + "'," +
                    "'" + EscapeSql(dadosEntrega.Estado) + "'," +
                    "'" + EscapeSql(dadosEntrega.Email) + "'," +
                    "'" + EscapeSql(dadosEntrega.TelefoneResidencial) + "'," +
                    "'" + EscapeSql(dadosEntrega.TelefoneCelular) + "'," +
                    "'" + EscapeSql(dadosEntrega.TelefoneComercial) + "'," +
                    "'" + dadosEntrega.CodigoPedido.ToString() +

                    "' FROM DUAL WHERE NOT EXISTS(SELECT CODIGO_PEDIDO FROM temp_ec_dados_entrega WHERE CODIGO_PEDIDO = '" + dadosEntrega.CodigoPedido.ToString() + "')";

                    using IDbConnection connection = database.CreateOpenConnection();
                    using IDbCommand command = database.CreateCommand(insert, connection);
                    using IDataReader reader = command.ExecuteReader();
                }

                // Transactions are keyed by order code and Ident, so an order can hold several
                // transactions as long as their Ident values differ.
                foreach (var transacao in listTransacao)
                {
                    // Ident is escaped in both the value list and the NOT EXISTS filter, so the
                    // comparison uses the same text that gets inserted.
                    var insert = "INSERT INTO temp_ec_transacao SELECT " +
                    "'" + EscapeSql(transacao.Data) + "'," +
                    "'" + transacao.CodFormaPagamento.ToString() + "'," +
                    "'" + EscapeSql(transacao.FormaPagamento) + "'," +
                    "'" + transacao.Parcelas.ToString() + "'," +
                    "'" + EscapeSql(transacao.Gateway) + "'," +
                    "'" + transacao.ValorTotal.ToString() + "'," +
                    "'" + EscapeSql(transacao.VencimentoBoleto) + "'," +
                    "'" + EscapeSql(transacao.MensagemRetorno) + "'," +
                    "'" + EscapeSql(transacao.CodigoRetorno) + "'," +
                    "'" + EscapeSql(transacao.NumAutorizacao) + "'," +
                    "'" + EscapeSql(transacao.NumTransacao) + "'," +
                    "'" + EscapeSql(transacao.Ident) + "'," +
                    "'" + EscapeSql(transacao.Adquirente) + "'," +
                    "'" + EscapeSql(transacao.NumCompVenda) + "'," +
                    "'" + EscapeSql(transacao.DataPagamento) + "'," +
                    "'" + EscapeSql(transacao.DataAprovacao) + "'," +
                    "'" + EscapeSql(transacao.IdentificadorConta) + "'," +
                    "'" + EscapeSql(transacao.NomeConta) + "'," +
                    "'" + transacao.CodigoPedido.ToString() +
                    "' FROM DUAL WHERE NOT EXISTS(SELECT CODIGO_PEDIDO FROM temp_ec_transacao WHERE CODIGO_PEDIDO = '" + transacao.CodigoPedido.ToString() + "' AND IDENT = '" + EscapeSql(transacao.Ident) + "')";

                    using IDbConnection connection = database.CreateOpenConnection();
                    using IDbCommand command = database.CreateCommand(insert, connection);
                    using IDataReader reader = command.ExecuteReader();
                }

                // Transport data is keyed only by CodigoPedido, so each order keeps at most one
                // transport row.
                foreach (var transporte in listDadosTransporte)
                {
                    // ValorTransporte, PrazoEntrega, CodigoTransportadora and CodigoPedido go in
                    // through plain ToString; the rest are escaped.
                    var insert = "INSERT INTO temp_ec_dados_transporte SELECT " +
                    "'" + EscapeSql(transporte.Modalidade) + "'," +
                    "'" + EscapeSql(transporte.CodigoRastreio) + "'," +
                    "'" + transporte.ValorTransporte.ToString() + "'," +
                    "'" + transporte.PrazoEntrega.ToString() + "'," +
                    "'" + transporte.CodigoTransportadora.ToString() + "'," +
                    "'" + EscapeSql(transporte.Tipo) + "'," +
                    "'" + EscapeSql(transporte.DataPostagem) + "'," +
                    "'" + EscapeSql(transporte.DataEntrega) + "'," +
                    "'" + transporte.CodigoPedido.ToString() +

                    "' FROM DUAL WHERE NOT EXISTS(SELECT CODIGO_PEDIDO FROM temp_ec_dados_transporte WHERE CODIGO_PEDIDO = '" + transporte.CodigoPedido.ToString() + "')";

                    using IDbConnection connection = database.CreateOpenConnection();
                    using IDbCommand command = database.CreateCommand(insert, connection);
                    using IDataReader reader = command.ExecuteReader();
                }

                // No statement above is awaited, so the whole method runs synchronously and
                // returns a completed task.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException, and callers see a plain
                // Exception with the same message.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Asks the database whether temp_ec_pedidos already holds a row for the code, comparing
        /// the code as a quoted string.
        /// </summary>
        public bool PedidoJaExiste(int codPedido)
        {
            try
            {
                // CASE WHEN EXISTS over DUAL yields exactly one row, holding 'S' when a match
                // exists and 'N' otherwise.
                var select = "select case " +
                                        "when exists " +
                                            "(select 1 from temp_ec_pedidos " +
                                            "where codigo_pedido  = '" + codPedido.ToString() + "')then 'S' else 'N' end as rec_exists from dual";
                using IDbConnection connection = database.CreateOpenConnection();
                using IDbCommand command = database.CreateCommand(select, connection);
                using IDataReader reader = command.ExecuteReader();

                // The loop returns on the first row, so it acts as a single read; the false after
                // it covers a reader that yields no row.
                while (reader.Read())
                {
                    // Only the exact text 'S' means the order exists; any other value counts as
                    // absent.
                    if (reader[0].ToString().Equals("S"))
                        return true;
                    else
                        return false;
                }

                return false;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Overwrites only the three status columns of the order with the given code. The
        /// affected-row count is never read, so an unknown code changes nothing and raises no
        /// error.
        /// </summary>
        public void UpdatePedidoStatus(int codigoPedido, string descStatusPedido, int statusPedido, string statusTransacao)
        {
            try
            {
                // Both text values are escaped, and the two integers are written with ToString
                // inside quotes.
                var update = "UPDATE TEMP_EC_PEDIDOS " +
                    "SET DES_LOJA_STATUS_PEDIDO = '" + EscapeSql(descStatusPedido) + "'," +
                    "CODIGO_STATUS_PEDIDO = '" + statusPedido.ToString() + "'," +
                    "STATUS_TRANSACAO = '" + EscapeSql(statusTransacao) + "'" +
                "WHERE CODIGO_PEDIDO = '" + codigoPedido.ToString() + "'";
                using IDbConnection connection = database.CreateOpenConnection();
                using IDbCommand command = database.CreateCommand(update, connection);
                using IDataReader reader = command.ExecuteReader();
            }
            catch (Exception)
            {
                // Rethrows unchanged with the original stack trace, and SavePedidos then wraps it.
                throw;
            }
        }
    }
}
