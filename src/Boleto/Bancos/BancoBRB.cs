/*
 * Builds BRB's free field and nosso número. Both end with the carteira, the 6-digit sequence and
 * "070", followed by DuploDigito over everything before it. The free field also puts agência and
 * conta in front of them.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>070-1 BRB: the key with its two check digits.</summary>
    public class BancoBRB : RegrasBanco
    {
        public BancoBRB() : base(70, "1", "BRB - Banco de Brasília", 6)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            var chave = "000" + Campo(c.Agencia, 3) + Campo(c.Conta, 7) + Campo(titulo.Carteira, 1)
                + Campo(titulo.NossoNumero, 6) + "070";
            // The check digits are computed over the whole key, including the leading zeros and
            // the agência and conta.
            return chave + DuploDigito(chave);
        }

        public override string NossoNumero(Titulo titulo)
        {
            var numero = Campo(titulo.Carteira, 1) + Campo(titulo.NossoNumero, 6) + "070";
            return numero + DuploDigito(numero);
        }
    }
}
