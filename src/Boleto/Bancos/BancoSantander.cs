/*
 * Builds Santander's free field and printed nosso número around a 12-digit nosso número and its
 * modulo-11 digit. The free field and the agência text use the código do cedente, not the conta.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>033-7 Santander: the nosso número digit is modulo 11, remainders 0 and 1 give 0, 10 gives 1.</summary>
    public class BancoSantander : RegrasBanco
    {
        public BancoSantander() : base(33, "7", "Banco Santander", 12)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 12);
            // Widths 1+7+12+1+1+3 make the 25 digits. The carteira fills the last three places.
            return "9" + Campo(titulo.Parent.Cedente.CodigoCedente, 7) + nossoNumero + Modulo11(nossoNumero)
                + "0" + Campo(titulo.Carteira, 3);
        }

        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 12);
            return nossoNumero + "-" + Modulo11(nossoNumero);
        }

        public override string CodigoCedente(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            // The agência keeps its digit when one is set, followed by the raw código do cedente.
            return Com(c.Agencia, c.AgenciaDigito) + " / " + c.CodigoCedente;
        }
    }
}
