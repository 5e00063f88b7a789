namespace BoletoDLL.Boleto
{
    /// <summary>399-9 HSBC, CNR: the due date as a Julian day goes into the free field.</summary>
    public class BancoHSBC : RegrasBanco
    {
        public BancoHSBC() : base(399, "9", "HSBC", 13)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var vencimento = titulo.Vencimento;
            return Campo(titulo.Parent.Cedente.CodigoCedente, 7) + Campo(titulo.NossoNumero, 13)
                + vencimento.DayOfYear.ToString("000") + (vencimento.Year % 10) + "2";
        }

        /// <summary>
        /// NN, its digit, type 4 (due date bound), then a digit over the sum of that number, the
        /// código do cedente and the due date as ddMMyy. Digits are modulo 11, weights 9 down to 2
        /// from the right, the remainder itself; 10 gives 0.
        /// </summary>
        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 13);
            var numero = nossoNumero + DigitoCNR(nossoNumero) + "4";
            var soma = long.Parse(numero) + long.Parse(Campo(titulo.Parent.Cedente.CodigoCedente, 7))
                + long.Parse(titulo.Vencimento.ToString("ddMMyy"));
            return numero + DigitoCNR(soma.ToString());
        }

        public override string CodigoCedente(Titulo titulo)
        {
            return titulo.Parent.Cedente.CodigoCedente;
        }

        private static int DigitoCNR(string numero)
        {
            var resto = Modulo11RestoDecrescente(numero);
            return resto == 10 ? 0 : resto;
        }
    }
}
