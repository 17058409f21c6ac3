/*
 * Seeds ADD_EC_ESTOQUE with two rows and checks that GetEstoque maps each column, in order, onto
 * an Estoque, with no row dropped or added.
 */
using BeltaLin.Models;
using BeltaLin.Repository;
using Xunit;

namespace BeltaLin.Tests
{
    public class StockRepositoryTests
    {
        [Fact]
        public async Task GetEstoqueReadsEveryRowOfTheView()
        {
            Settings.Query("DELETE FROM ADD_EC_ESTOQUE");
            // Id is inserted as a long; the rest line up with Estabelecimento through PrazoExtra
            // as in the expected objects, including zero reservations and action 0.
            Settings.Insert("ADD_EC_ESTOQUE", 1L, 10, 20, "Loja", 8, 2, 5, "06", "Seis", 1, 3);
            Settings.Insert("ADD_EC_ESTOQUE", 2L, 11, 21, "Deposito", 9, 0, 9, "P", "Pequeno", 0, 0);

            var estoque = await new StockRepository(Settings.Name, Settings.ConnectionString).GetEstoque();

            Assert.Equivalent(new[]
            {
                new Estoque { Id = 1, Estabelecimento = 10, LocalEstoque = 20, LocalEstoqueDescricao = "Loja", QuantidadeEstoque = 8, QuantidadeReservas = 2, QuantidadeDeEstoqueSemReservas = 5, Tamanho = "06", TamanhoDescricao = "Seis", Acao = 1, PrazoExtra = 3 },
                new Estoque { Id = 2, Estabelecimento = 11, LocalEstoque = 21, LocalEstoqueDescricao = "Deposito", QuantidadeEstoque = 9, QuantidadeReservas = 0, QuantidadeDeEstoqueSemReservas = 9, Tamanho = "P", TamanhoDescricao = "Pequeno", Acao = 0, PrazoExtra = 0 },
            }, estoque, strict: true);
        }
    }
}
