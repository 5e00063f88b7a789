/*
 * Works out the printed text of one title. The constructor asks the component's Banco once for the
 * barcode, payable line, nosso número and agência/código, and copies the title's messages, adding
 * the standard instruction lines when asked. Dates, money, parcela and addresses are formatted
 * from the title and beneficiary each time they are read. Static helpers format money and dates
 * and build the Interleaved 2 of 5 pattern that the HTML barcode draws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto.Printer
{
    /// <summary>
    /// The printed values of one title, worked out once for the drawing and the HTML page.
    /// </summary>
    public class DadosBoleto
    {
        /// <summary>
        /// pt-BR formatting uses dot thousands and a comma decimal, so 1234.5 prints as 1.234,50.
        /// </summary>
        private static readonly CultureInfo Brasil = new CultureInfo("pt-BR");

        public DadosBoleto(Titulo titulo, bool mensagemPadrao)
        {
            var banco = titulo.Parent.Banco;
            Titulo = titulo;
            Cedente = titulo.Parent.Cedente;
            CodigoBanco = banco.Codigo.ToString("000") + "-" + banco.Digito;
            CodigoBarras = banco.MontarCodigoBarras(titulo);
            // The payable line is built from the barcode just made, so the barcode must come
            // first.
            LinhaDigitavel = banco.MontarLinhaDigitavel(CodigoBarras, titulo);
            NossoNumero = banco.MontarCampoNossoNumero(titulo);
            AgenciaCodigoCedente = banco.MontarCampoCodigoCedente(titulo);
            // This is a copy, so adding the standard lines leaves the title's Mensagem list
            // unchanged.
            Instrucoes = new List<string>(titulo.Mensagem);
            if (mensagemPadrao)
                Instrucoes.AddRange(MensagensPadrao(titulo));
        }

        public Titulo Titulo { get; }
        public Cedente Cedente { get; }
        public string CodigoBanco { get; }
        public string CodigoBarras { get; }
        public string LinhaDigitavel { get; }
        public string NossoNumero { get; }
        public string AgenciaCodigoCedente { get; }
        public List<string> Instrucoes { get; }

        public string Vencimento
        {
            get { return Data(Titulo.Vencimento); }
        }

        public string Valor
        {
            get { return Moeda(Titulo.ValorDocumento); }
        }

        public string Parcela
        {
            // Prints as, for example, 2/12.
            get { return Titulo.Parcela + "/" + Titulo.TotalParcelas; }
        }

        public string EnderecoCedente
        {
            get { return Endereco(Cedente.Logradouro, Cedente.NumeroRes, Cedente.Complemento, Cedente.Bairro, Cedente.Cidade, Cedente.UF, Cedente.CEP); }
        }

        public string EnderecoSacado
        {
            get
            {
                var s = Titulo.Sacado;
                return Endereco(s.Logradouro, s.Numero, s.Complemento, s.Bairro, s.Cidade, s.UF, s.CEP);
            }
        }

        public string Avalista
        {
            get
            {
                var s = Titulo.Sacado;
                // When both the name and the CNPJ/CPF are empty, the result is empty text.
                return (s.Avalista.Trim() + (s.AvalistaCNPJCPF.Length > 0 ? " - CNPJ/CPF: " + s.AvalistaCNPJCPF : "")).Trim();
            }
        }

        /// <summary>
        /// The standard instruction lines made from the title's interest, fine, discount, protest
        /// and the days after which it is not to be received.
        /// </summary>
        public static List<string> MensagensPadrao(Titulo titulo)
        {
            var linhas = new List<string>();
            if (titulo.ValorMoraJuros > 0)
                linhas.Add(string.Format("Após o vencimento cobrar juros de R$ {0} ao dia a partir de {1}", Moeda(titulo.ValorMoraJuros), Data(titulo.DataMoraJuros)));
            // A fixed fine amount takes precedence. The percentage is printed only when ValorMulta
            // is zero or less.
            if (titulo.ValorMulta > 0)
                linhas.Add(string.Format("Após o vencimento cobrar multa de R$ {0}", Moeda(titulo.ValorMulta)));
            else if (titulo.PercentualMulta > 0)
                linhas.Add(string.Format("Após o vencimento cobrar multa de {0}%", Moeda(titulo.PercentualMulta)));
            if (titulo.ValorDesconto > 0)
                linhas.Add(string.Format("Conceder desconto de R$ {0} até {1}", Moeda(titulo.ValorDesconto), Data(titulo.DataDesconto)));
            // The printed day count is the calendar difference from the due date. Only the word
            // úteis or corridos comes from TipoDiasProtesto.
            if (titulo.DataProtesto > titulo.Vencimento)
                linhas.Add(string.Format("Protestar após {0} dias {1} do vencimento", (titulo.DataProtesto - titulo.Vencimento).Days,
                    titulo.TipoDiasProtesto == TipoDiasIntrucao.Uteis ? "úteis" : "corridos"));
            // DiasNaoReceber is printed as given.
            if (titulo.DiasNaoReceber > 0)
                linhas.Add(string.Format("Não receber após {0} dias do vencimento", titulo.DiasNaoReceber));
            return linhas;
        }

        /// <summary>
        /// The Interleaved 2 of 5 pattern of an even count of digits, one letter an element from
        /// the first bar, bars and spaces alternating: n narrow, w wide.
        /// </summary>
        public static string Intercalado25(string digitos)
        {
            string[] padroes = { "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn" };
            // The start guard is nnnn and the stop guard below is wnn.
            var sb = new StringBuilder("nnnn");
            // Digits go in pairs, so with an odd count the last digit is left out.
            for (int i = 0; i + 1 < digitos.Length; i += 2)
            {
                // The table is indexed by the digit. The first digit of a pair takes the bars and
                // the second takes the spaces, interleaved element by element.
                var barras = padroes[digitos[i] - '0'];
                var espacos = padroes[digitos[i + 1] - '0'];
                for (int j = 0; j < 5; j++)
                    sb.Append(barras[j]).Append(espacos[j]);
            }
            return sb.Append("wnn").ToString();
        }

        public static string Moeda(decimal valor)
        {
            // N2 always shows two decimals.
            return valor.ToString("N2", Brasil);
        }

        public static string Data(DateTime data)
        {
            // DateTime.MinValue prints as empty text.
            return data == DateTime.MinValue ? "" : data.ToString("dd/MM/yyyy");
        }

        private static string Endereco(string logradouro, string numero, string complemento, string bairro, string cidade, string uf, string cep)
        {
            // Trimming spaces and commas removes the dangling ", " when the number and complemento
            // are empty, so "X, " becomes "X".
            var rua = string.Join(", ", new[] { logradouro.Trim(), (numero.Trim() + " " + complemento.Trim()).Trim() }).Trim(' ', ',');
            // Empty parts keep their separators, so a missing bairro still leaves " -  - ".
            return string.Format("{0} - {1} - {2}/{3} - CEP: {4}", rua, bairro.Trim(), cidade.Trim(), uf.Trim(), cep.Trim());
        }
    }
}
