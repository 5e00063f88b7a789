/*
 * Builds Banrisul's free field from agência, Convenio and the 8-digit nosso número, with
 * DuploDigito appended. The nosso número gets its own DuploDigito over the sequence alone. The
 * código do cedente shows agência and Convenio.
 */
namespace BoletoDLL.Boleto
{
    /// <summary>041-8 Banrisul: the key with its two check digits; the código do cedente is the Convenio.</summary>
    public class BancoBanrisul : RegrasBanco
    {
        public BancoBanrisul() : base(41, "8", "Banrisul", 8)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            // Convenio is 7 digits wide here.
            var chave = "21" + Campo(c.Agencia, 4) + Campo(c.Convenio, 7) + Campo(titulo.NossoNumero, 8) + "40";
            return chave + DuploDigito(chave);
        }

        public override string NossoNumero(Titulo titulo)
        {
            var nossoNumero = Campo(titulo.NossoNumero, 8);
            return nossoNumero + "-" + DuploDigito(nossoNumero);
        }

        public override string CodigoCedente(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            // Here Convenio is printed as stored, not padded, next to the agência joined with its
            // digit.
            return Com(c.Agencia, c.AgenciaDigito) + " / " + c.Convenio;
        }
    }
}
