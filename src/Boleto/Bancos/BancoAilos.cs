namespace BoletoDLL.Boleto
{
    /// <summary>085-1 Ailos: the nosso número is the account with its digit and the sequence, no digit of its own.</summary>
    public class BancoAilos : RegrasBanco
    {
        public BancoAilos() : base(85, "1", "Ailos", 9)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            return Campo(c.Convenio, 6) + NossoNumero(titulo) + Campo(titulo.Carteira, 2);
        }

        public override string NossoNumero(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            return Campo(c.Conta + c.ContaDigito, 8) + Campo(titulo.NossoNumero, 9);
        }
    }
}
