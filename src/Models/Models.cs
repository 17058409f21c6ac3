/*
 * Plain data classes with public auto-properties and no behaviour, carrying order, customer,
 * delivery, payment, shipping, product, price, image and stock records. Order is keyed by
 * CodigoPedido, and Client, DeliveryData, Item, TransactionData and TransportData each hold an int
 * CodigoPedido that ties a record to its order by value alone, since Order holds no references or
 * collections of them. Estoque is filled row by row from the ADD_EC_ESTOQUE table by
 * StockRepository.GetEstoque. No property validates or converts its value, so any rule on ranges
 * or formats must be kept by whoever fills them.
 */
namespace BeltaLin.Models
{
    /// <summary>
    /// Customer of the order given by CodigoPedido.
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Codigo and CodigoPedido are independent ints; nothing here ties one to the other or
        /// keeps either unique.
        /// </summary>
        public int Codigo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// The three phone numbers are separate strings with no default, so any of them may be null
        /// when the record is built without it.
        /// </summary>
        public string TelefoneResidencial { get; set; }
        public string TelefoneCelular { get; set; }
        public string TelefoneComercial { get; set; }
        public string CpfCnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// DataNasc is a string, not a DateTime, so no date format is checked and callers must
        /// parse it themselves.
        /// </summary>
        public string DataNasc { get; set; }
        public int CodigoPedido { get; set; }
    }
    /// <summary>
    /// Delivery address and contact for the order given by CodigoPedido.
    /// </summary>
    public class DeliveryData
    {
        /// <summary>
        /// DeliveryData has its own Nome, Email and phone fields, independent of the Client record
        /// for the same CodigoPedido, so the two can hold different values.
        /// </summary>
        public string Nome { get; set; }
        public string Rg { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Instrucoes { get; set; }
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string Cidade { get; set; }
        public string Estado { get; set; }
        public string Email { get; set; }
        public string TelefoneResidencial { get; set; }
        public string TelefoneCelular { get; set; }
        public string TelefoneComercial { get; set; }
        public int CodigoPedido { get; set; }
    }
    /// <summary>
    /// Estoque mirrors one row of ADD_EC_ESTOQUE; GetEstoque fills every property from the column
    /// of the same name in camel case, except QuantidadeDeEstoqueSemReservas, which is read from
    /// quantidadeEstoqueSemReservas.
    /// </summary>
    public class Estoque
    {
        /// <summary>
        /// Id is read with Convert.ToInt64, so ids beyond the int range fit here.
        /// </summary>
        public long Id { get; set; }
        public int Estabelecimento { get; set; }
        public int LocalEstoque { get; set; }
        public string LocalEstoqueDescricao { get; set; }
        public int QuantidadeEstoque { get; set; }
        public int QuantidadeReservas { get; set; }
        /// <summary>
        /// This value is loaded from its own column, not computed here; a row with
        /// QuantidadeEstoque 10 and QuantidadeReservas 3 keeps whatever that column holds, which
        /// need not be 7.
        /// </summary>
        public int QuantidadeDeEstoqueSemReservas { get; set; }
        public string Tamanho { get; set; }
        public string TamanhoDescricao { get; set; }
        public int Acao { get; set; }
        public int PrazoExtra { get; set; }
    }
    /// <summary>
    /// Image links to a product only through its string Codigo and Variacao; Posicao and Opcao are
    /// plain ints with no range enforced here.
    /// </summary>
    public class Image
    {
        public string Codigo { get; set; }
        public string Variacao { get; set; }
        public string Url { get; set; }
        public int Posicao { get; set; }
        public int Opcao { get; set; }
    }
    /// <summary>
    /// One order line; Valor and ValorPago are separate decimals and nothing here computes either
    /// from Qtd, so a line with Qtd 2 and Valor 50 does not imply ValorPago 100.
    /// </summary>
    public class Item
    {
        public string Codigo { get; set; }
        public string ProdutoCodigo { get; set; }
        public string ProdutoCodigoCor { get; set; }
        public string ProdutoCodigoTamanho { get; set; }
        public string IdMarketplaceItem { get; set; }
        public int Qtd { get; set; }
        public string Cor { get; set; }
        public string Tamanho { get; set; }
        public string NomeLoja { get; set; }
        public string CodLoja { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorPago { get; set; }
        /// <summary>
        /// PrazoEntregaExtra and NfeOrigem are nullable, so null stays distinct from 0; the other
        /// numeric fields default to 0 when not set.
        /// </summary>
        public int? PrazoEntregaExtra { get; set; }
        public string NfeNcm { get; set; }
        public int? NfeOrigem { get; set; }
        /// <summary>
        /// Peso is a string here while Product.Peso is a decimal, so copying between them needs an
        /// explicit parse or format.
        /// </summary>
        public string Peso { get; set; }
        public string Presente { get; set; }
        public string PreVenda { get; set; }
        public string Personalizacao { get; set; }
        public string DataEnvioPreVenda { get; set; }
        public string Descricao { get; set; }
        public int CodigoPedido { get; set; }

    }
    /// <summary>
    /// Order carries totals, discounts and payment details but no items or customer; those are
    /// found by matching CodigoPedido.
    /// </summary>
    public class Order
    {
        public int CodigoPedido { get; set; }
        public string Data { get; set; }
        public string DataUltimaAtualizacao { get; set; }
        public string NumeroPedidoTroca { get; set; }
        public string CodigoFormaPagamento { get; set; }
        public string NomeFormaPagamento { get; set; }
        public string LojaVenda { get; set; }
        public string NomeLojaPagamento { get; set; }
        public int CodigoStatusPedido { get; set; }
        public string DescricaoLojaStatusPedido { get; set; }
        public string DescricaoClienteStatusPedido { get; set; }
        public string StatusTransacao { get; set; }
        public int Parcelas { get; set; }
        public decimal ValorAcrescimo { get; set; }
        public decimal ValorParcial { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorFrete { get; set; }
        public decimal ValorPresente { get; set; }
        /// <summary>
        /// ValorTaxaGateway is a string unlike the decimal amounts around it, so it can't take part
        /// in sums without parsing.
        /// </summary>
        public string ValorTaxaGateway { get; set; }
        public string FormaPagamentoSistemaPagamento { get; set; }
        /// <summary>
        /// DescontoTotal is stored alongside the separate discounts and is not computed from them
        /// here, so DescontoCupom 5 and DescontoBonus 3 do not force DescontoTotal to 8.
        /// </summary>
        public decimal DescontoBonus { get; set; }
        public decimal DescontoPontos { get; set; }
        public decimal DescontoVlrCompra { get; set; }
        public decimal DescontoNumPedidos { get; set; }
        public decimal DescontoCupom { get; set; }
        public string ClearSaleScore { get; set; }
        public string CodigoCupomDesconto { get; set; }
        public decimal DescontoTotal { get; set; }
        public string ClienteIp { get; set; }
        public string SeparadoPorUsuario { get; set; }
        public string DataSeparado { get; set; }
        public string Navegador { get; set; }
        public string NavegadorVersao { get; set; }
        public string SistemaOperacional { get; set; }
        /// <summary>
        /// Mobile, MeioAmbiente and Importado are ints with no allowed values defined here.
        /// </summary>
        public int Mobile { get; set; }
        public int MeioAmbiente { get; set; }
        public string PagamentoVencBoleto { get; set; }
        public int Importado { get; set; }
        public int CampanhaId { get; set; }
        public string CampanhaIdent { get; set; }
        public string PagamentoIdentificador { get; set; }
        public string PagamentoEfetuado { get; set; }
        /// <summary>
        /// QuantidadeDeItens is a string, and nothing keeps it equal to the number of Item records
        /// with this CodigoPedido.
        /// </summary>
        public string QuantidadeDeItens { get; set; }
        public string PedidoTroca { get; set; }
        public string CodigoRevendedor { get;set; }

    }
    
    /// <summary>
    /// Product holds flat lettered groups instead of collections: five NomeCaracteristica code and
    /// description pairs, five Caracteristica code and description pairs, and five image strings A
    /// to E, so a sixth entry needs new properties.
    /// </summary>
    public class Product
    {
        public string Id { get; set; }
        public long GradeProduto { get; set; }
        public string GradeCor { get; set; }
        public int Atualiza { get; set; }
        public string Descricao { get; set; }
        public string Detalhamento { get; set; }
        public string InformacoesAdicionais { get; set; }
        public int CategoriaCodigo { get; set; }
        public string CategoriaDescricao { get; set; }
        public int SubCategoriaCodigo { get; set; }
        public string SubCategoriaDescricao { get; set; }
        public int SubsubCategoriaCodigo { get; set; }
        public string SubsubCategoriaDescricao { get; set; }
        public int NomeCaracteristicaACodigo { get; set; }
        public string NomeCaracteristicaADescricao { get; set; }
        public int NomeCaracteristicaBCodigo { get; set; }
        public string NomeCaracteristicaBDescricao { get; set; }
        public int NomeCaracteristicaCCodigo { get; set; }
        public string NomeCaracteristicaCDescricao { get; set; }
        public int NomeCaracteristicaDCodigo { get; set; }
        public string NomeCaracteristicaDDescricao { get; set; }
        public int NomeCaracteristicaECodigo { get; set; }
        public string NomeCaracteristicaEDescricao { get; set; }
        public int CaracteristicaACodigo { get; set; }
        public string CaracteristicaADescricao { get; set; }
        public int CaracteristicaBCodigo { get; set; }
        public string CaracteristicaBDescricao { get; set; }
        public int CaracteristicaCCodigo { get; set; }
        public string CaracteristicaCDescricao { get; set; }
        public int CaracteristicaDCodigo { get; set; }
        public string CaracteristicaDDescricao { get; set; }
        public int CaracteristicaECodigo { get; set; }
        public string CaracteristicaEDescricao { get; set; }
        public string Cor { get; set; }
        public string Tamanho { get; set; }
        public string Variacao { get; set; }
        public string Referencia { get; set; }
        public string Marca { get; set; }
        public decimal Peso { get; set; }
        public string Medidas { get; set; }
        public int Lancamento { get; set; }
        public int Vitrine { get; set; }
        public int Genero { get; set; }
        /// <summary>
        /// DataInclusao is the only DateTime in these models, while other dates are strings; when
        /// unset it holds DateTime.MinValue.
        /// </summary>
        public DateTime DataInclusao { get; set; }
        public int Status { get; set; }
        public string EanGtin { get; set; }
        public string MetaTitle { get; set; }
        public string MetaKeywords { get; set; }
        public string Ncm { get; set; }
        public string NcmOrigem { get; set; }
        public int AtualizaImagem { get; set; }
        public string ImagemA { get; set; }
        public string ImagemB { get; set; }
        public string ImagemC { get; set; }
        public string ImagemD { get; set; }
        public string ImagemE { get; set; }

    }
    /// <summary>
    /// PrecoDe and PrecoPor are independent decimals and no relation between them is checked here;
    /// Id is a string like Product.Id.
    /// </summary>
    public class ProductPrice
    {
        public string Id { get; set; }
        public decimal PrecoDe { get; set; }
        public decimal PrecoPor { get; set; }
        public int ManterDesconto { get; set; }
        public decimal DescontoAVista { get; set; }
        public int OcultaValor { get; set; }
    }
    /// <summary>
    /// CodFormaPagamento is an int while Order.CodigoFormaPagamento is a string, so comparing the
    /// two needs a conversion.
    /// </summary>
    public class TransactionData
    {
        public string Data { get; set; }
        public int CodFormaPagamento { get; set; }
        public string FormaPagamento { get; set; }
        public int Parcelas { get; set; }
        public string Gateway { get; set; }
        public decimal ValorTotal { get; set; }
        public string VencimentoBoleto { get; set; }
        public string MensagemRetorno { get; set; }
        public string CodigoRetorno { get; set; }
        public string NumAutorizacao { get; set; }
        public string NumTransacao { get; set; }
        public string Ident { get; set; }
        public string Adquirente { get; set; }
        public string NumCompVenda { get; set; }
        public string DataPagamento { get; set; }
        public string DataAprovacao { get; set; }
        public string IdentificadorConta { get; set; }
        public string NomeConta { get; set; }
        public int CodigoPedido { get; set; }
    }

    /// <summary>
    /// PrazoEntrega is an int and both dates are strings; ValorTransporte is kept apart from
    /// Order.ValorFrete and neither is derived from the other here.
    /// </summary>
    public class TransportData
    {
        public string Modalidade { get; set; }
        public string CodigoRastreio { get; set; }
        public decimal ValorTransporte { get; set; }
        public int PrazoEntrega { get; set; }
        public int CodigoTransportadora { get; set; }
        public string Tipo { get; set; }
        public string DataPostagem { get; set; }
        public string DataEntrega { get; set; }
        public int CodigoPedido { get; set; }
    }

}
