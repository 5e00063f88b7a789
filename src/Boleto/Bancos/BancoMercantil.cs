/*
 * Builds Mercantil's fields around a 10-digit nosso número, with a modulo-11 digit over the
 * 4-digit agência followed by that number. The free field adds the 9-digit Convenio and a final
 * "2".
 */
namespace BoletoDLL.Boleto
{
    /// <summary>389-1 Mercantil do Brasil: the contract is the Convenio.</summary>
    public class BancoMercantil : RegrasBanco
    {
        public BancoMercantil() : base(389, "1", "Banco Mercantil do Brasil", 10)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var nossoNumero = Campo(titulo.NossoNumero, 10);
            return Campo(c.Agencia, 4) + nossoNumero + Modulo11(Campo(c.Agencia, 4) + nossoNumero) + Campo(c.Convenio, 9) + "2";
        }

        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 10);
            // The agência is padded to 4 here as in the free field, so the digit matches the one
            // in the barcode.
            return nossoNumero + "-" + Modulo11(Campo(titulo.Parent.Cedente.Agencia, 4) + nossoNumero);
        }
    }
}
