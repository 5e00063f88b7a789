/*
 * Builds Caixa's SIGCB fields from the 6-digit CodigoCedente and the 15-digit nosso número. Each
 * gets a modulo-11 digit from DigitoModulo11, and the free field gets one more over the whole
 * field. The printed nosso número puts "14" in front.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>104-0 Caixa Econômica Federal, SIGCB: a 17-digit nosso número starting with 14.</summary>
    public class BancoCaixa : RegrasBanco
    {
        public BancoCaixa() : base(104, "0", "Caixa Econômica Federal", 15)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var beneficiario = Campo(titulo.Parent.Cedente.CodigoCedente, 6);
            var nossoNumero = Campo(titulo.NossoNumero, 15);
            // The 15 digits are split 3, 3 and 9, with "1" and "4" placed between the parts, which
            // gives 6+1+3+1+3+1+9 = 24 digits before the final digit.
            var campo = beneficiario + DigitoModulo11(beneficiario) + nossoNumero.Substring(0, 3) + "1"
                + nossoNumero.Substring(3, 3) + "4" + nossoNumero.Substring(6, 9);
            return campo + DigitoModulo11(campo);
        }

        public override string NossoNumero(Titulo titulo)
        {
            // "14" plus 15 digits makes the 17-digit number.
            var nossoNumero = "14" + Campo(titulo.NossoNumero, 15);
            return nossoNumero + "-" + DigitoModulo11(nossoNumero);
        }

        public override string CodigoCedente(Titulo titulo)
        {
            var beneficiario = Campo(titulo.Parent.Cedente.CodigoCedente, 6);
            return titulo.Parent.Cedente.Agencia + " / " + beneficiario + "-" + DigitoModulo11(beneficiario);
        }

        /// <summary>Modulo 11, weights 2 to 9, 11 - remainder; above 9 gives 0.</summary>
        private static int DigitoModulo11(string numero)
        {
            var dv = 11 - Modulo11Resto(numero, 9);
            // A remainder of 0 or 1 gives 11 or 10, and both become 0.
            return dv > 9 ? 0 : dv;
        }
    }
}
