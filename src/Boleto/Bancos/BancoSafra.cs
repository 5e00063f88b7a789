/*
 * Builds Safra's free field and printed nosso número from an 8-digit nosso número and its
 * modulo-11 digit, weighted 2 to 9.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>422-7 Safra: agência and conta with their digits.</summary>
    public class BancoSafra : RegrasBanco
    {
        public BancoSafra() : base(422, "7", "Banco Safra", 8)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var nossoNumero = Campo(titulo.NossoNumero, 8);
            // Widths 1+5+9+8+1+1 make 25. Agência and conta are joined to their digits before the
            // zero-fill, so the digit takes the last place.
            return "7" + Campo(c.Agencia + c.AgenciaDigito, 5) + Campo(c.Conta + c.ContaDigito, 9) + nossoNumero
                + Modulo11(nossoNumero) + "2";
        }

        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 8);
            return nossoNumero + "-" + Modulo11(nossoNumero);
        }
    }
}
