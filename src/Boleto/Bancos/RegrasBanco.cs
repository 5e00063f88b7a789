using System;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// One bank's slip rules: its code, name, free field (campo livre) and nosso número. What all
    /// banks share, the barcode and the payable line, is in Banco.
    /// </summary>
    public abstract class RegrasBanco
    {
        protected RegrasBanco(int codigo, string digito, string nome, int tamanhoNossoNumero)
        {
            Codigo = codigo;
            Digito = digito;
            Nome = nome;
            TamanhoNossoNumero = tamanhoNossoNumero;
        }

        public int Codigo { get; }
        public string Digito { get; }
        public string Nome { get; }
        protected int TamanhoNossoNumero { get; }

        /// <summary>How many digits the callers zero-fill the nosso número to.</summary>
        public virtual int TamanhoMaximoNossoNum(Cedente cedente)
        {
            return TamanhoNossoNumero;
        }

        /// <summary>The 25 digits of the barcode that the bank defines.</summary>
        public abstract string CampoLivre(Titulo titulo);

        /// <summary>The nosso número as printed, with its check digits.</summary>
        public abstract string NossoNumero(Titulo titulo);

        /// <summary>The "Agência / Código do Beneficiário" text of the slip.</summary>
        public virtual string CodigoCedente(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            return Com(c.Agencia, c.AgenciaDigito) + " / " + Com(c.Conta, c.ContaDigito);
        }

        /// <summary>
        /// Agência and conta as the remittance files carry them (20 characters): agência(5), its
        /// digit, conta(12), its digit and the digit of both (blank).
        /// </summary>
        public virtual string ContaRemessa(Cedente cedente)
        {
            return Campo(cedente.Agencia, 5) + cedente.AgenciaDigito.Trim().PadRight(1).Substring(0, 1)
                + Campo(cedente.Conta, 12) + cedente.ContaDigito.Trim().PadRight(1).Substring(0, 1) + " ";
        }

        /// <summary>The convênio as the remittance files carry it.</summary>
        public virtual string ConvenioRemessa(Cedente cedente)
        {
            return cedente.Convenio.OnlyNumbers();
        }

        /// <summary>The nosso número as the remittance files carry it: the printed one without separators.</summary>
        public virtual string NossoNumeroRemessa(Titulo titulo)
        {
            return NossoNumero(titulo).Replace("-", "").Replace("/", "").Replace(".", "");
        }

        /// <summary>The rules of the bank a TipoCobranca names.</summary>
        public static RegrasBanco Criar(TipoCobranca tipo)
        {
            switch (tipo)
            {
                case TipoCobranca.BancoDoBrasil: return new BancoBrasil();
                case TipoCobranca.BancoDoNordeste: return new BancoNordeste();
                case TipoCobranca.Banestes: return new BancoBanestes();
                case TipoCobranca.Santander: return new BancoSantander();
                case TipoCobranca.Banrisul: return new BancoBanrisul();
                case TipoCobranca.BRB: return new BancoBRB();
                case TipoCobranca.Ailos: return new BancoAilos();
                case TipoCobranca.CaixaEconomica: return new BancoCaixa();
                case TipoCobranca.Bradesco: return new BancoBradesco();
                case TipoCobranca.Itau: return new BancoItau();
                case TipoCobranca.Mercantil: return new BancoMercantil();
                case TipoCobranca.HSBC: return new BancoHSBC();
                case TipoCobranca.Safra: return new BancoSafra();
                case TipoCobranca.Sicredi: return new BancoSicredi();
                case TipoCobranca.Sicoob: return new BancoSicoob();
                default: throw new ArgumentOutOfRangeException(nameof(tipo), "Banco não suportado: " + tipo);
            }
        }

        /// <summary>The digits of a value, zero-filled on the left and cut to n from the right.</summary>
        protected static string Campo(string valor, int n)
        {
            return valor.OnlyNumbers().ZeroFill(n).Right(n);
        }

        /// <summary>"valor-digito", or the value alone when there is no digit.</summary>
        protected static string Com(string valor, string digito)
        {
            return string.IsNullOrEmpty(digito) ? valor : valor + "-" + digito;
        }

        /// <summary>Modulo-10 check digit, weights 2 and 1 from the right.</summary>
        public static int Modulo10(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                var p = (numero[i] - '0') * peso;
                soma += p > 9 ? p - 9 : p;
                peso = peso == 2 ? 1 : 2;
            }
            return (10 - soma % 10) % 10;
        }

        /// <summary>Remainder of the modulo-11 sum, weights 2 up to pesoMaximo from the right.</summary>
        public static int Modulo11Resto(string numero, int pesoMaximo = 9)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                soma += (numero[i] - '0') * peso;
                peso = peso == pesoMaximo ? 2 : peso + 1;
            }
            return soma % 11;
        }

        /// <summary>Remainder of the modulo-11 sum, weights 9 down to 2 from the right.</summary>
        protected static int Modulo11RestoDecrescente(string numero)
        {
            int soma = 0, peso = 9;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                soma += (numero[i] - '0') * peso;
                peso = peso == 2 ? 9 : peso - 1;
            }
            return soma % 11;
        }

        /// <summary>Modulo-11 check digit 11 - remainder; remainders 0 and 1 give 0.</summary>
        protected static int Modulo11(string numero, int pesoMaximo = 9)
        {
            var resto = Modulo11Resto(numero, pesoMaximo);
            return resto < 2 ? 0 : 11 - resto;
        }

        /// <summary>
        /// The two check digits of the state banks' key (Banestes, Banrisul, BRB): a modulo-10
        /// digit, then a modulo-11 digit (weights 2 to 7) over the number and the first digit;
        /// a remainder of 1 adds one to the first digit and the second is worked out again.
        /// </summary>
        protected static string DuploDigito(string numero)
        {
            var d1 = Modulo10(numero);
            while (true)
            {
                var resto = Modulo11Resto(numero + d1, 7);
                if (resto != 1)
                    return d1.ToString() + (resto == 0 ? 0 : 11 - resto);
                d1 = (d1 + 1) % 10;
            }
        }
    }
}
