/*
 * Builds Sicoob's free field and printed nosso número around one check digit worked over agência,
 * convênio and nosso número. The convênio takes 7 digits in the free field but 10 in the digit's
 * input, so both widths must change together.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>756-0 Sicoob: modalidade, código do cliente (Convenio) and parcela in the free field.</summary>
    public class BancoSicoob : RegrasBanco
    {
        public BancoSicoob() : base(756, "0", "Sicoob", 7)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var nossoNumero = Campo(titulo.NossoNumero, 7);
            // Widths 1+4+2+7+7+1+3 make 25, and the last three are the parcela number,
            // zero-filled.
            return Campo(titulo.Carteira, 1) + Campo(c.Agencia, 4) + Campo(c.Modalidade, 2) + Campo(c.Convenio, 7)
                + nossoNumero + DigitoNossoNumero(titulo) + Campo(titulo.Parcela.ToString(), 3);
        }

        public override string NossoNumero(Titulo titulo)
        {
            return Campo(titulo.NossoNumero, 7) + "-" + DigitoNossoNumero(titulo);
        }

        public override string CodigoCedente(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            // Agência and convênio are shown as stored, without zero-fill.
            return c.Agencia + " / " + c.Convenio;
        }

        /// <summary>Weights 3, 1, 9, 7 from the left over agência(4), cliente(10) and NN(7); 11 - remainder, 10 or 11 give 0.</summary>
        private static int DigitoNossoNumero(Titulo titulo)
        {
            // Weights 3, 1, 9 and 7 repeat from the left over the 21 digits. For example, agência
            // 0001, convênio 1 and NN 1 give 1×7 + 1×1 + 1×3 = 11. The remainder is 0, so 11 - 0 =
            // 11, which is printed as 0.
            var numero = Campo(titulo.Parent.Cedente.Agencia, 4) + Campo(titulo.Parent.Cedente.Convenio, 10) + Campo(titulo.NossoNumero, 7);
            int[] pesos = { 3, 1, 9, 7 };
            var soma = 0;
            for (int i = 0; i < numero.Length; i++)
                soma += (numero[i] - '0') * pesos[i % 4];
            var dv = 11 - soma % 11;
            return dv >= 10 ? 0 : dv;
        }
    }
}
