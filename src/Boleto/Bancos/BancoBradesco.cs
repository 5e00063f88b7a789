namespace BoletoDLL.Boleto
{
    /// <summary>237-2 Bradesco.</summary>
    public class BancoBradesco : RegrasBanco
    {
        public BancoBradesco() : base(237, "2", "Bradesco", 11)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            return Campo(c.Agencia, 4) + Campo(titulo.Carteira, 2) + Campo(titulo.NossoNumero, 11) + Campo(c.Conta, 7) + "0";
        }

        /// <summary>carteira/NN-DV, modulo 11 base 7 over carteira and NN; a remainder of 1 gives P.</summary>
        public override string NossoNumero(Titulo titulo)
        {
            var carteira = Campo(titulo.Carteira, 2);
            var nossoNumero = Campo(titulo.NossoNumero, 11);
            var resto = Modulo11Resto(carteira + nossoNumero, 7);
            var dv = resto == 0 ? "0" : resto == 1 ? "P" : (11 - resto).ToString();
            return carteira + "/" + nossoNumero + "-" + dv;
        }

        /// <summary>The nosso número and its digit, without the carteira.</summary>
        public override string NossoNumeroRemessa(Titulo titulo)
        {
            return base.NossoNumeroRemessa(titulo).Substring(2);
        }
    }
}
