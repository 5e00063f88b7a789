/*
 * Holds a title's payer and its guarantor as plain settable values, every string starting empty
 * and the person type starting as Fisica. The Ficha joins NomeSacado and CNPJCPF with text
 * directly, so an unset value prints as nothing. The Avalista fields describe a second party, kept
 * apart from the payer's name and address.
 */
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// The payer (sacado) of a title, and its guarantor (sacador/avalista).
    /// </summary>
    public class Sacado
    {
        public Pessoa Pessoa { get; set; } = Pessoa.Fisica;
        public string NomeSacado { get; set; } = "";
        public string CNPJCPF { get; set; } = "";
        public string Email { get; set; } = "";
        public string Logradouro { get; set; } = "";
        public string Numero { get; set; } = "";
        public string Complemento { get; set; } = "";
        public string Bairro { get; set; } = "";
        public string Cidade { get; set; } = "";
        public string UF { get; set; } = "";
        public string CEP { get; set; } = "";
        public string Avalista { get; set; } = "";
        public string AvalistaCNPJCPF { get; set; } = "";
        public string AvalistaEndereco { get; set; } = "";
        public string AvalistaBairro { get; set; } = "";
        public string AvalistaCEP { get; set; } = "";
        public string AvalistaCidade { get; set; } = "";
        public string AvalistaUF { get; set; } = "";
    }
}
