using System;
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// The bank of a component; setting TipoCobranca picks that bank's slip rules.
    /// </summary>
    public class Banco
    {
        public TipoCobranca TipoCobranca { get; set; }

        public string Nome
        {
            get { throw new NotImplementedException(); }
        }

        public int TamanhoMaximoNossoNum
        {
            get { throw new NotImplementedException(); }
        }

        public string MontarCampoCodigoCedente(Titulo titulo)
        {
            throw new NotImplementedException();
        }

        public string MontarCampoNossoNumero(Titulo titulo)
        {
            throw new NotImplementedException();
        }

        public string MontarCodigoBarras(Titulo titulo)
        {
            throw new NotImplementedException();
        }

        public string MontarLinhaDigitavel(string codigoBarras, Titulo titulo)
        {
            throw new NotImplementedException();
        }
    }
}
