/*
 * Fills ADD_EC_PRODUTO_IMAGEM with rows covering each case. It checks that GetImagens returns one
 * group per row to update, holding an Image for every filled slot with its position from 1 to 5.
 */
using BeltaLin.Models;
using BeltaLin.Repository;
using Xunit;

namespace BeltaLin.Tests
{
    public class ImageRepositoryTests
    {
        [Fact]
        public async Task GetImagensGivesTheFilledSlotsOfTheRowsToUpdate()
        {
            var arquivo = Path.GetTempFileName();
            File.WriteAllBytes(arquivo, new byte[] { 1, 2, 3, 250 });
            Settings.Query("DELETE FROM ADD_EC_PRODUTO_IMAGEM");
            // Null and empty slots are skipped, so P1 yields positions 1, 3 and 5 only.
            Settings.Insert("ADD_EC_PRODUTO_IMAGEM", "P1", "AZUL", 1, "http://loja/a.jpg", null, "http://loja/c.jpg", "", "http://loja/e.jpg", 1);
            // A path to a readable file is expected back as the text asserted below in place of
            // the path, and a path to a missing file as a null Url.
            Settings.Insert("ADD_EC_PRODUTO_IMAGEM", "P2", "VERDE", 2, arquivo, "/no/such/file.jpg", null, null, null, 1);
            // P3 (last column 0), P4 (option 3) and P5 (no filled slot) are each expected to give
            // no group.
            Settings.Insert("ADD_EC_PRODUTO_IMAGEM", "P3", "AZUL", 1, "http://loja/x.jpg", null, null, null, null, 0);
            Settings.Insert("ADD_EC_PRODUTO_IMAGEM", "P4", "AZUL", 3, "http://loja/y.jpg", null, null, null, null, 1);
            Settings.Insert("ADD_EC_PRODUTO_IMAGEM", "P5", "AZUL", 1, null, null, null, null, null, 1);

            var imagens = await new ImageRepository(Settings.Name, Settings.ConnectionString).GetImagens();

            Assert.Equivalent(new[]
            {
                new[]
                {
                    new Image { Codigo = "P1", Variacao = "AZUL", Posicao = 1, Opcao = 1, Url = "http://loja/a.jpg" },
                    new Image { Codigo = "P1", Variacao = "AZUL", Posicao = 3, Opcao = 1, Url = "http://loja/c.jpg" },
                    new Image { Codigo = "P1", Variacao = "AZUL", Posicao = 5, Opcao = 1, Url = "http://loja/e.jpg" },
                },
                new[]
                {
                    new Image { Codigo = "P2", Variacao = "VERDE", Posicao = 1, Opcao = 2, Url = "AQID+g==" },
                    new Image { Codigo = "P2", Variacao = "VERDE", Posicao = 2, Opcao = 2, Url = null },
                },
            }, imagens, strict: true);
            File.Delete(arquivo);
        }
    }
}
