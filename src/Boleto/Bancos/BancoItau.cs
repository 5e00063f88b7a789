/*
 * Builds Itaú's fields from agência (4 digits), conta (5), carteira (3) and nosso número (8),
 * using modulo-10 DACs. The same DAC over all four appears in the free field and in the printed
 * nosso número. The agência-and-conta DAC appears in the free field and in the código do cedente.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>341-7 Itaú: modulo-10 DACs over agência, conta, carteira and nosso número.</summary>
    public class BancoItau : RegrasBanco
    {
        public BancoItau() : base(341, "7", "Itaú", 8)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var agencia = Campo(c.Agencia, 4);
            var conta = Campo(c.Conta, 5);
            var carteira = Campo(titulo.Carteira, 3);
            var nossoNumero = Campo(titulo.NossoNumero, 8);
            // The field is 3+8+1+4+5+1 digits followed by "000", which makes 25.
            return carteira + nossoNumero + Modulo10(agencia + conta + carteira + nossoNumero)
                + agencia + conta + Modulo10(agencia + conta) + "000";
        }

        public override string NossoNumero(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var carteira = Campo(titulo.Carteira, 3);
            var nossoNumero = Campo(titulo.NossoNumero, 8);
            // This is the same DAC input as in the free field, so the slip and the barcode agree.
            return carteira + "/" + nossoNumero + "-" + Modulo10(Campo(c.Agencia, 4) + Campo(c.Conta, 5) + carteira + nossoNumero);
        }

        /// <summary>The nosso número and its DAC, without the carteira.</summary>
        public override string NossoNumeroRemessa(Titulo titulo)
        {
            // Drops the first three characters, the width of the carteira.
            return base.NossoNumeroRemessa(titulo).Substring(3);
        }

        public override string CodigoCedente(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var agencia = Campo(c.Agencia, 4);
            var conta = Campo(c.Conta, 5);
            // The DAC here covers only agência and conta.
            return agencia + " / " + conta + "-" + Modulo10(agencia + conta);
        }
    }
}
