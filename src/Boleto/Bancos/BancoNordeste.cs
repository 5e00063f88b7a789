/*
 * Builds Banco do Nordeste's free field and printed nosso número. Both zero-fill the nosso número
 * to 7 digits and append its modulo-11 digit, weighted 2 to 8.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>004-3 Banco do Nordeste.</summary>
    public class BancoNordeste : RegrasBanco
    {
        public BancoNordeste() : base(4, "3", "Banco do Nordeste", 7)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var nossoNumero = Campo(titulo.NossoNumero, 7);
            // Widths 4+7+1+7+1+2+3 add up to the 25 digits. Campo keeps only the rightmost digits
            // of a longer value.
            return Campo(c.Agencia, 4) + Campo(c.Conta, 7) + Campo(c.ContaDigito, 1) + nossoNumero
                + Modulo11(nossoNumero, 8) + Campo(titulo.Carteira, 2) + "000";
        }

        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 7);
            return nossoNumero + "-" + Modulo11(nossoNumero, 8);
        }
    }
}
