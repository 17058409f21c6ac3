/*
 * Clears the six temp_ec tables, then saves one order with one record of each related kind three
 * times. It checks that repeats add no rows, that a changed status overwrites the stored order,
 * and that every value comes back as given. Values hold single quotes so the stored text can be
 * compared exactly. Changing the transaction's Ident then adds a second transaction row.
 */
using BeltaLin.Models;
using BeltaLin.Repository;
using Xunit;

namespace BeltaLin.Tests
{
    public class OrderRepositoryTests
    {
        /// <summary>
        /// Every table SavePedidos writes; each is emptied first and must end with exactly one row.
        /// </summary>
        private static readonly string[] Tabelas = { "temp_ec_pedidos", "temp_ec_itens", "temp_ec_cliente", "temp_ec_dados_entrega", "temp_ec_transacao", "temp_ec_dados_transporte" };

        [Fact]
        public async Task SavePedidosWritesEachRowOnceAndUpdatesTheStatusOfAnOrderAlreadyThere()
        {
            foreach (var tabela in Tabelas)
            {
                Settings.Query($"DELETE FROM {tabela}");
            }
            var pedido = new Order { CodigoPedido = 7001, Data = "2026-12-01", CodigoStatusPedido = 1, DescricaoLojaStatusPedido = "Aguardando", StatusTransacao = "Pendente", NomeFormaPagamento = "Cartao d'Oeste", NumeroPedidoTroca = "T9" };
            var item = new Item { Codigo = "I1", ProdutoCodigo = "P1", Qtd = 2, Descricao = "Camisa 'azul'", IdMarketplaceItem = "M1", CodigoPedido = 7001 };
            var cliente = new Client { Codigo = 55, Nome = "O'Brien", Email = "ob@loja", DataNasc = "1980-05-06", CodigoPedido = 7001 };
            var entrega = new DeliveryData { Nome = "O'Brien", Endereco = "Rua d'Ajuda", Cidade = "Recife", TelefoneComercial = "8133", CodigoPedido = 7001 };
            var transacao = new TransactionData { Data = "2026-12-01", Parcelas = 3, Ident = "TX-1", NomeConta = "Conta", CodigoPedido = 7001 };
            var transporte = new TransportData { Modalidade = "PAC", CodigoRastreio = "BR1", DataEntrega = "2026-12-09", CodigoPedido = 7001 };
            // One pooled connection: a save that leaves its connection open can't make the next one.
            var repository = new OrderRepository(Settings.Name, Settings.ConnectionString + ";Maximum Pool Size=1");

            // Each call passes the same objects, so changes made to them between calls are what
            // the next save sends.
            async Task Save() => await repository.SavePedidos(new List<Order> { pedido }, new List<Item> { item }, new List<Client> { cliente },
                new List<DeliveryData> { entrega }, new List<TransactionData> { transacao }, new List<TransportData> { transporte });

            await Save();
            // Same data again: each table must still hold a single row afterwards.
            await Save();
            // Only the status fields change, and the stored order row is expected to take them.
            pedido.CodigoStatusPedido = 4;
            pedido.DescricaoLojaStatusPedido = "Pago";
            pedido.StatusTransacao = "Aprovada";
            await Save();

            Assert.All(Tabelas, tabela => Assert.Single(Settings.Query($"SELECT * FROM {tabela}")));
            // Columns are read back as text, so numbers such as 7001 and 4 are compared as
            // strings.
            Assert.Equal(new object[] { "7001", "4", "Pago", "Aprovada", "Cartao d'Oeste", "T9" },
                Settings.Query("SELECT CODIGO_PEDIDO, CODIGO_STATUS_PEDIDO, DES_LOJA_STATUS_PEDIDO, STATUS_TRANSACAO, NOME_FORMA_PAGAMENTO, NUMERO_PEDIDO_TROCA FROM temp_ec_pedidos")[0]);
            Assert.Equal(new object[] { "I1", "2", "Camisa 'azul'", "M1", "7001" },
                Settings.Query("SELECT CODIGO, QTD, DESCRICAO, ID_MARKETPLACE_ITEM, CODIGO_PEDIDO FROM temp_ec_itens")[0]);
            Assert.Equal(new object[] { "55", "O'Brien", "ob@loja", "1980-05-06", "7001" },
                Settings.Query("SELECT CODIGO, NOME, EMAIL, DATA_NASC, CODIGO_PEDIDO FROM temp_ec_cliente")[0]);
            Assert.Equal(new object[] { "O'Brien", "Rua d'Ajuda", "Recife", "8133", "7001" },
                Settings.Query("SELECT NOME, ENDERECO, CIDADE, TELEFONE_COMERCIAL, CODIGO_PEDIDO FROM temp_ec_dados_entrega")[0]);
            Assert.Equal(new object[] { "2026-12-01", "3", "TX-1", "Conta", "7001" },
                Settings.Query("SELECT DATA, PARCELAS, IDENT, NOME_CONTA, CODIGO_PEDIDO FROM temp_ec_transacao")[0]);
            Assert.Equal(new object[] { "PAC", "BR1", "2026-12-09", "7001" },
                Settings.Query("SELECT MODALIDADE, CODIGO_RASTREIO, DATA_ENTREGA, CODIGO_PEDIDO FROM temp_ec_dados_transporte")[0]);

            // With a new Ident the transaction is stored beside the first one rather than
            // replacing it, unlike the order's status update.
            transacao.Ident = "TX-2";
            await Save();
            // Sorted by IDENT so the check doesn't depend on row order.
            Assert.Equal(new object[] { "TX-1", "TX-2" }, Settings.Query("SELECT IDENT FROM temp_ec_transacao ORDER BY IDENT").Select(row => row[0]));
        }
    }
}
