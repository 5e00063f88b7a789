/*
 * Holds one beneficiary's account, identity, address and remittance settings. The bank rules read
 * it for the free field and nosso número, and the printing reads it for the name and address.
 */
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// The beneficiary (cedente) of every title of a component: its account and its address.
    /// </summary>
    public class Cedente
    {
        /// <summary>
        /// Every string starts empty, not null, because the rules and printing call OnlyNumbers and
        /// Trim on them directly.
        /// </summary>
        public string Agencia { get; set; } = "";
        /// <summary>
        /// Sicredi reads this as the two-digit posto. ContaRemessa keeps only its first character
        /// after trimming.
        /// </summary>
        public string AgenciaDigito { get; set; } = "";
        public string Conta { get; set; } = "";
        public string ContaDigito { get; set; } = "";
        /// <summary>
        /// Sicoob uses this as the client code, in the free field and in its check digit.
        /// </summary>
        public string Convenio { get; set; } = "";
        public string CodigoCedente { get; set; } = "";
        public string CNPJCPF { get; set; } = "";
        public string Nome { get; set; } = "";
        public string Logradouro { get; set; } = "";
        public string NumeroRes { get; set; } = "";
        public string Complemento { get; set; } = "";
        public string Bairro { get; set; } = "";
        public string CEP { get; set; } = "";
        public string Cidade { get; set; } = "";
        public string UF { get; set; } = "";
        /// <summary>
        /// Defaults are cobrança simples, issued by the beneficiary, traditional document, company.
        /// </summary>
        public CaracTitulo CaracTitulo { get; set; } = CaracTitulo.Simples;
        public ResponEmissao ResponEmissao { get; set; } = ResponEmissao.Cedente;
        public TipoDocumento TipoDocumento { get; set; } = TipoDocumento.Tradicional;
        public PessoaCedente TipoInscricao { get; set; } = PessoaCedente.PessoaJuridica;
        /// <summary>
        /// Sicoob puts this in two digits of its free field.
        /// </summary>
        public string Modalidade { get; set; } = "";
        public string LayoutArquivo { get; set; } = "";
        public string LayoutLote { get; set; } = "";
    }
}
