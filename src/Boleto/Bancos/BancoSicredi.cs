/*
 * Builds Sicredi's nosso número from the document year, a fixed 2, five digits and a modulo-11
 * digit over agência, posto and conta. The free field then embeds those 9 digits and closes with
 * its own modulo-11 digit.
 */
using BoletoDLL.Core.Extensions;

namespace BoletoDLL.Boleto
{
    /// <summary>748-X Sicredi: agência, posto (AgenciaDigito) and beneficiário (Conta).</summary>
    public class BancoSicredi : RegrasBanco
    {
        public BancoSicredi() : base(748, "X", "Sicredi", 5)
        {
        }

        public override string CampoLivre(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            // The widths 2+9+4+2+5+2 make 24 digits, and the check digit below brings the total to
            // 25. OnlyNumbers drops the / and - of the printed form.
            var campo = "1" + "1" + NossoNumero(titulo).OnlyNumbers() + Campo(c.Agencia, 4) + Campo(c.AgenciaDigito, 2)
                + Campo(c.Conta, 5) + "1" + "0";
            return campo + Modulo11(campo);
        }

        /// <summary>yy/2NNNNN-D: the digit is over agência, posto, beneficiário, year, 2 and NN.</summary>
        public override string NossoNumero(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            // Year % 100 formatted as "00" keeps a leading zero, so the year always takes two
            // digits.
            var ano = (titulo.DataDocumento.Year % 100).ToString("00");
            var numero = "2" + Campo(titulo.NossoNumero, 5);
            var dv = Modulo11(Campo(c.Agencia, 4) + Campo(c.AgenciaDigito, 2) + Campo(c.Conta, 5) + ano + numero);
            return ano + "/" + numero + "-" + dv;
        }

        public override string CodigoCedente(Titulo titulo)
        {
            var c = titulo.Parent.Cedente;
            return Campo(c.Agencia, 4) + "." + Campo(c.AgenciaDigito, 2) + "." + Campo(c.Conta, 5);
        }
    }
}
