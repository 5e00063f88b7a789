/*
 * Picks the Banco do Brasil free field and nosso número by the trimmed length of the convênio,
 * with convênios of 7 or more digits, 6 digits and any other length each handled differently. A
 * 6-digit convênio with modalidade 21 has its own 17-digit form. Only the 6-digit and other-length
 * forms append a check digit to the nosso número.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>001-9 Banco do Brasil: the free field follows the length of the convênio.</summary>
    public class BancoBrasil : RegrasBanco
    {
        public BancoBrasil() : base(1, "9", "Banco do Brasil", 10)
        {
        }

        public override int TamanhoMaximoNossoNum(Cedente cedente)
        {
            var convenio = cedente.Convenio.Trim().Length;
            // The length decides the limit: 7 or more gives 10, exactly 6 gives 5, and any other
            // length, such as 4 or 5, gives 7.
            return convenio >= 7 ? 10 : convenio == 6 ? 5 : 7;
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var carteira = Campo(titulo.Carteira, 2);
            var convenio = c.Convenio.Trim();
            if (convenio.Length >= 7)
                return "000000" + Campo(convenio, 7) + Campo(titulo.NossoNumero, 10) + carteira;
            // This test must come before the plain 6-digit case, or modalidade 21 would fall into
            // it.
            if (convenio.Length == 6 && c.Modalidade == "21")
                return Campo(convenio, 6) + Campo(titulo.NossoNumero, 17) + "21";
            if (convenio.Length == 6)
                return Campo(convenio, 6) + Campo(titulo.NossoNumero, 5) + Campo(c.Agencia, 4) + Campo(c.Conta, 8) + carteira;
            // Every convênio whose length is neither 6 nor at least 7 ends here and is cut to 4.
            return Campo(convenio, 4) + Campo(titulo.NossoNumero, 7) + Campo(c.Agencia, 4) + Campo(c.Conta, 8) + carteira;
        }

        public override string NossoNumero(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var convenio = c.Convenio.Trim();
            // Convênios of 7 or more digits give a nosso número without a check digit.
            if (convenio.Length >= 7)
                return Campo(convenio, 7) + Campo(titulo.NossoNumero, 10);
            if (convenio.Length == 6 && c.Modalidade == "21")
                return Campo(titulo.NossoNumero, 17);
            var numero = convenio.Length == 6
                ? Campo(convenio, 6) + Campo(titulo.NossoNumero, 5)
                : Campo(convenio, 4) + Campo(titulo.NossoNumero, 7);
            return numero + "-" + DigitoNossoNumero(numero);
        }

        /// <summary>Modulo 11 with weights 9 down to 2 from the right; the remainder is the digit, 10 is X.</summary>
        private static string DigitoNossoNumero(string numero)
        {
            var resto = Modulo11RestoDecrescente(numero);
            // A remainder of 10 is written as the letter X, so the digit is not always numeric.
            return resto == 10 ? "X" : resto.ToString();
        }
    }
}
