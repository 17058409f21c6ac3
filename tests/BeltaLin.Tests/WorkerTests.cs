/*
 * Runs the built service as a separate process against seeded tables and checks the count line it
 * writes first to its log.
 */
using System.Diagnostics;
using Xunit;

namespace BeltaLin.Tests
{
    public class WorkerTests
    {
        [Fact]
        public void TheServiceLogsHowManyRowsOfEachKindItReads()
        {
            Settings.Query("DELETE FROM ADD_EC_ESTOQUE");
            Settings.Query("DELETE FROM ADD_EC_PRODUTOS");
            Settings.Query("DELETE FROM ADD_EC_PRODUTO_PRECO");
            Settings.Query("DELETE FROM ADD_EC_PRODUTO_IMAGEM");
            Settings.Insert("ADD_EC_ESTOQUE", 1L, 10, 20, "Loja", 8, 2, 5, "06", "Seis", 1, 3);
            Settings.Insert("ADD_EC_PRODUTO_PRECO", "P1", 99.90m, 79.90m, 1, 5, 0);
            Settings.Insert("ADD_EC_PRODUTO_PRECO", "P2", 10m, 10m, 0, 0, 1);
            Settings.Insert("ADD_EC_PRODUTO_IMAGEM", "P1", "AZUL", 1, "http://loja/a.jpg", "http://loja/b.jpg", "http://loja/c.jpg", null, null, 1);
            // A fresh file per run, so lines from earlier runs can't satisfy the wait below.
            var arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");

            // The service as Program.cs hosts it, with its appsettings.json beside it and the log file moved.
            using (var servico = Process.Start(new ProcessStartInfo("dotnet", $"BeltaLin.dll --LogFilePath={arquivo}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
            }))
            {
                // Waits up to 30 seconds, in 100 ms steps, for the first log line, stopping early
                // if the service exits.
                var prazo = DateTime.Now.AddSeconds(30);
                while (!(File.Exists(arquivo) && File.ReadAllLines(arquivo).Length > 0) && DateTime.Now < prazo && !servico.HasExited)
                {
                    Thread.Sleep(100);
                }
                // Stopped whether or not the line appeared; the assert below reads what was
                // written.
                servico.Kill();
                servico.WaitForExit();
            }

            // Images are counted per filled slot: the one image row has three URLs, hence 3
            // imagens; ADD_EC_PRODUTOS is empty, hence 0 produtos.
            Assert.EndsWith(": 1 estoques, 0 produtos, 2 precos, 3 imagens", File.ReadAllLines(arquivo)[0]);
            File.Delete(arquivo);
        }
    }
}
