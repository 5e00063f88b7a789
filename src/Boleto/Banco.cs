using System;
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// The bank of a component; setting TipoCobranca picks that bank's rules. The barcode and the
    /// payable line (FEBRABAN), the same for every bank, are built here around the bank's free
    /// field.
    /// </summary>
    public class Banco
    {
        private static readonly DateTime DataBase = new DateTime(1997, 10, 7);
        private static readonly DateTime NovaDataBase = new DateTime(2025, 2, 22);

        private readonly BoletoComponent parent;
        private TipoCobranca tipoCobranca;

        public Banco(BoletoComponent parent)
        {
            this.parent = parent;
            TipoCobranca = TipoCobranca.BancoDoBrasil;
        }

        /// <summary>The bank's rules, picked by TipoCobranca.</summary>
        public RegrasBanco Regras { get; private set; }

        public TipoCobranca TipoCobranca
        {
            get { return tipoCobranca; }
            set
            {
                tipoCobranca = value;
                Regras = RegrasBanco.Criar(value);
            }
        }

        public int Codigo
        {
            get { return Regras.Codigo; }
        }

        public string Digito
        {
            get { return Regras.Digito; }
        }

        public string Nome
        {
            get { return Regras.Nome; }
        }

        public int TamanhoMaximoNossoNum
        {
            get { return Regras.TamanhoMaximoNossoNum(parent.Cedente); }
        }

        public string MontarCampoCodigoCedente(Titulo titulo)
        {
            return Regras.CodigoCedente(titulo);
        }

        public string MontarCampoNossoNumero(Titulo titulo)
        {
            return Regras.NossoNumero(titulo);
        }

        /// <summary>
        /// The 44 digits: bank, currency 9, check digit, due-date factor, amount in cents and the
        /// bank's 25-digit free field.
        /// </summary>
        public string MontarCodigoBarras(Titulo titulo)
        {
            var campoLivre = Regras.CampoLivre(titulo);
            var valor = ((long)Math.Round(titulo.ValorDocumento * 100, MidpointRounding.AwayFromZero)).ToString("0000000000");
            var semDigito = Codigo.ToString("000") + "9" + FatorVencimento(titulo.Vencimento) + valor + campoLivre;
            return semDigito.Substring(0, 4) + DigitoCodigoBarras(semDigito) + semDigito.Substring(4);
        }

        /// <summary>
        /// The barcode in five fields; the first three carry a modulo-10 digit:
        /// AAAAA.AAAAA BBBBB.BBBBBB CCCCC.CCCCCC D EEEEEEEEEEEEEE.
        /// </summary>
        public string MontarLinhaDigitavel(string codigoBarras, Titulo titulo)
        {
            var campoLivre = codigoBarras.Substring(19, 25);
            var campo1 = codigoBarras.Substring(0, 4) + campoLivre.Substring(0, 5);
            var campo2 = campoLivre.Substring(5, 10);
            var campo3 = campoLivre.Substring(15, 10);
            campo1 += RegrasBanco.Modulo10(campo1);
            campo2 += RegrasBanco.Modulo10(campo2);
            campo3 += RegrasBanco.Modulo10(campo3);
            return campo1.Substring(0, 5) + "." + campo1.Substring(5) + " "
                + campo2.Substring(0, 5) + "." + campo2.Substring(5) + " "
                + campo3.Substring(0, 5) + "." + campo3.Substring(5) + " "
                + codigoBarras.Substring(4, 1) + " " + codigoBarras.Substring(5, 14);
        }

        /// <summary>Days from 1997-10-07; from 2025-02-22 on the count starts again at 1000.</summary>
        public static string FatorVencimento(DateTime vencimento)
        {
            var fator = vencimento.Date < NovaDataBase
                ? (vencimento.Date - DataBase).Days
                : 1000 + (vencimento.Date - NovaDataBase).Days;
            return fator.ToString("0000");
        }

        /// <summary>Modulo 11 over the 43 digits, weights 2 to 9; 0, 10 and 11 give 1.</summary>
        private static int DigitoCodigoBarras(string numero)
        {
            var dv = 11 - RegrasBanco.Modulo11Resto(numero, 9);
            return dv > 9 ? 1 : dv;
        }
    }
}
