/*
 * Tests ProductRepository against ADD_EC_PRODUTOS, ADD_EC_PRODUTO_PRECO, ADD_EC_GET_PRODUTOS and
 * caprodutos. Produto builds a table row together with the Product that GetProdutos should make of
 * it, with Medidas lowercased as the only change. The update test seeds four products with an old
 * date. It then checks that UpdateProdutos stamps only the ones the view lists but the call
 * doesn't name.
 */
using BeltaLin.Models;
using BeltaLin.Repository;
using Xunit;

namespace BeltaLin.Tests
{
    public class ProductRepositoryTests
    {
        private readonly ProductRepository _repository = new ProductRepository(Settings.Name, Settings.ConnectionString);

        /// <summary>
        /// One row of ADD_EC_PRODUTOS, in the schema's column order, and the Product that it gives.
        /// </summary>
        private static (object[] Row, Product Product) Produto(string id, string tamanho, string medidas)
        {
            // A whole-second date with no fraction, compared exactly after the round trip through
            // the table.
            var dataInclusao = new DateTime(2026, 1, 2, 3, 4, 5);
            // Order must match the table's columns, since Settings.Insert passes values by
            // position with no column list.
            var row = new object[]
            {
                id, 100L, "G1", 1, "Camisa", "Algodao", "Lavar a mao", 2, "Roupas", 3, "Camisas", 4, "Manga curta",
                11, "Tecido", 12, "Gola", 13, "Bolso", 14, "Botao", 15, "Estampa",
                21, "Malha", 22, "V", 23, "Sem", 24, "Madeira", 25, "Lisa",
                "Azul", tamanho, "Azul-" + tamanho, "REF1", "Belta", 1.25m, medidas, 1, 0, 2, dataInclusao, 1,
                "789", "Camisa azul", "camisa", "6105", "0", 1, "a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg",
            };
            // Same values as the row, field by field; Medidas is the only one transformed, e.g.
            // 30X40CM becomes 30x40cm.
            var product = new Product
            {
                Id = id, GradeProduto = 100, GradeCor = "G1", Atualiza = 1, Descricao = "Camisa", Detalhamento = "Algodao",
                InformacoesAdicionais = "Lavar a mao", CategoriaCodigo = 2, CategoriaDescricao = "Roupas",
                SubCategoriaCodigo = 3, SubCategoriaDescricao = "Camisas", SubsubCategoriaCodigo = 4, SubsubCategoriaDescricao = "Manga curta",
                NomeCaracteristicaACodigo = 11, NomeCaracteristicaADescricao = "Tecido", NomeCaracteristicaBCodigo = 12, NomeCaracteristicaBDescricao = "Gola",
                NomeCaracteristicaCCodigo = 13, NomeCaracteristicaCDescricao = "Bolso", NomeCaracteristicaDCodigo = 14, NomeCaracteristicaDDescricao = "Botao",
                NomeCaracteristicaECodigo = 15, NomeCaracteristicaEDescricao = "Estampa",
                CaracteristicaACodigo = 21, CaracteristicaADescricao = "Malha", CaracteristicaBCodigo = 22, CaracteristicaBDescricao = "V",
                CaracteristicaCCodigo = 23, CaracteristicaCDescricao = "Sem", CaracteristicaDCodigo = 24, CaracteristicaDDescricao = "Madeira",
                CaracteristicaECodigo = 25, CaracteristicaEDescricao = "Lisa",
                Cor = "Azul", Tamanho = tamanho, Variacao = "Azul-" + tamanho, Referencia = "REF1", Marca = "Belta", Peso = 1.25m,
                Medidas = medidas.ToLower(), Lancamento = 1, Vitrine = 0, Genero = 2, DataInclusao = dataInclusao, Status = 1,
                EanGtin = "789", MetaTitle = "Camisa azul", MetaKeywords = "camisa", Ncm = "6105", NcmOrigem = "0", AtualizaImagem = 1,
                ImagemA = "a.jpg", ImagemB = "b.jpg", ImagemC = "c.jpg", ImagemD = "d.jpg", ImagemE = "e.jpg",
            };
            return (row, product);
        }

        [Fact]
        public async Task GetProdutosReadsEveryRowWithMedidasLowerCased()
        {
            // Mixed-case sizes and measures show that only Medidas is lowercased; Tamanho and
            // Variacao keep their case.
            var first = Produto("P1", "06", "30X40CM");
            var second = Produto("P2", "G", "Unico");
            Settings.Query("DELETE FROM ADD_EC_PRODUTOS");
            Settings.Insert("ADD_EC_PRODUTOS", first.Row);
            Settings.Insert("ADD_EC_PRODUTOS", second.Row);

            // Strict, so each Product must match with no extra or missing properties.
            Assert.Equivalent(new[] { first.Product, second.Product }, await _repository.GetProdutos(), strict: true);
        }

        [Fact]
        public async Task GetProdutoPrecosReadsEveryRowOfTheView()
        {
            Settings.Query("DELETE FROM ADD_EC_PRODUTO_PRECO");
            // Columns map in order to Id, PrecoDe, PrecoPor, ManterDesconto, DescontoAVista and
            // OcultaValor.
            Settings.Insert("ADD_EC_PRODUTO_PRECO", "P1", 99.90m, 79.90m, 1, 5, 0);
            Settings.Insert("ADD_EC_PRODUTO_PRECO", "P2", 10m, 10m, 0, 0, 1);

            Assert.Equivalent(new[]
            {
                new ProductPrice { Id = "P1", PrecoDe = 99.90m, PrecoPor = 79.90m, ManterDesconto = 1, DescontoAVista = 5, OcultaValor = 0 },
                new ProductPrice { Id = "P2", PrecoDe = 10m, PrecoPor = 10m, ManterDesconto = 0, DescontoAVista = 0, OcultaValor = 1 },
            }, await _repository.GetProdutoPrecos(), strict: true);
        }

        [Fact]
        public async Task UpdateProdutosMarksTheViewsProductsThatAreNotGivenAndNoneForAnEmptyList()
        {
            var antes = new DateTime(2020, 1, 1);
            Settings.Query("DELETE FROM caprodutos");
            Settings.Query("DELETE FROM ADD_EC_GET_PRODUTOS");
            // The view lists products 1 to 3; caprodutos also has 4, which the view leaves out.
            Settings.Insert("ADD_EC_GET_PRODUTOS", 1);
            Settings.Insert("ADD_EC_GET_PRODUTOS", 2);
            Settings.Insert("ADD_EC_GET_PRODUTOS", 3);
            foreach (var produto in new[] { 1, 2, 3, 4 })
            {
                Settings.Insert("caprodutos", produto, antes);
            }

            // One pooled connection: an update that leaves its connection open can't make the next one.
            var repository = new ProductRepository(Settings.Name, Settings.ConnectionString + ";Maximum Pool Size=1");
            // If the empty list stamped every view product, 2 and 3 would end with a recent date
            // and fail the check below.
            await repository.UpdateProdutos(new List<int>());
            // Of the view's 1, 2 and 3, only 1 is not given, so only product 1 gets a new
            // dataalteracao; 4 is outside the view and stays.
            await repository.UpdateProdutos(new List<int> { 2, 3 });
            // Repeating the call checks that the single pooled connection was given back.
            await repository.UpdateProdutos(new List<int> { 2, 3 });

            var datas = Settings.Query("SELECT produto, dataalteracao FROM caprodutos ORDER BY produto")
                .Select(row => (DateTime)row[1]).ToList();
            // Product 1's date must be within a minute of now, taken as the time of the update.
            Assert.InRange(datas[0], DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Equal(new[] { antes, antes, antes }, datas.Skip(1));
        }
    }
}
