/*
 * Runs a polling loop as a hosted background service. Each pass reads stock, products, prices and
 * images from the repositories, writes one summary line of their counts to the file log, and waits
 * one second. The three repositories share the static database held by DataWorker, so the last one
 * constructed supplies the connection for all three.
 */
using BeltaLin.Repository;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BeltaLin
{
    public class Worker : BackgroundService
    {
        private readonly ILogger<Worker> _logger;
        private readonly Log _log;
        private readonly StockRepository _stockRepository;
        private readonly ProductRepository _productRepository;
        private readonly ImageRepository _imageRepository;

        public Worker(ILogger<Worker> logger, IConfiguration configuration)
        {
            _logger = logger;
            // The cast requires the injected IConfiguration to be an IConfigurationRoot; otherwise
            // construction throws InvalidCastException.
            _log = new Log { AppJson = (IConfigurationRoot)configuration };

            var connection = configuration.GetSection("ConnectionStrings").Get<ConnectionStrings>();

            _stockRepository = new StockRepository(connection.Name, connection.Database);
            _productRepository = new ProductRepository(connection.Name, connection.Database);
            _imageRepository = new ImageRepository(connection.Name, connection.Database);
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while(!stoppingToken.IsCancellationRequested)
            {
                _logger.LogInformation("Worker running at: {time}", DateTimeOffset.Now);

                // The reads run one after another, and an exception from any of them ends
                // ExecuteAsync before the log line is written.
                var estoque = await _stockRepository.GetEstoque();
                var produtos = await _productRepository.GetProdutos();
                var precos = await _productRepository.GetProdutoPrecos();
                var imagens = await _imageRepository.GetImagens();

                _log.AddLog($"{DateTimeOffset.Now}: {estoque.Count} estoques, {produtos.Count} produtos, {precos.Count} precos, {imagens.Sum(imagensProduto => imagensProduto.Count)} imagens");

                await Task.Delay(1000, stoppingToken);
            }
        }
    }
}
