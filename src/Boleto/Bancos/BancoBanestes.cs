namespace BoletoDLL.Boleto
{
    /// <summary>021-3 Banestes: the ASBACE key with its two check digits.</summary>
    public class BancoBanestes : RegrasBanco
    {
        public BancoBanestes() : base(21, "3", "Banestes", 8)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var chave = Campo(titulo.NossoNumero, 8) + Campo(titulo.Parent.Cedente.Conta, 11) + "2" + "021";
            return chave + DuploDigito(chave);
        }

        /// <summary>Two modulo-11 digits: weights 2 to 9 over the number, then 2 to 10 over it and the first.</summary>
        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 8);
            var d1 = Modulo11(nossoNumero, 9);
            var d2 = Modulo11(nossoNumero + d1, 10);
            return nossoNumero + "-" + d1 + d2;
        }
    }
}
