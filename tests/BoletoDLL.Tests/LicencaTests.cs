/*
 * Checks that license failures surface as ACBrException: GerarLicenca when the license service
 * refuses the given CNPJ and CPF, and GerarDadosBoleto when it is called with an empty license
 * argument.
 */
using BoletoDLL;
using BoletoDLL.Core.Exceptions;
using Xunit;

namespace BoletoDLL.Tests
{
    public class LicencaTests
    {
        [Fact]
        public void GerarLicenca_relata_a_recusa_do_servico_como_ACBrException()
        {
            var ex = Assert.Throws<ACBrException>(() => new cBoleto().GerarLicenca("11222333000181", "12345678909"));
            Assert.StartsWith("Erro - GerarLicenca.", ex.Message);
        }

        [Fact]
        public void GerarDadosBoleto_sem_licenca_e_recusado()
        {
            string agencia, nossoNumero, linha, barras;
            // The final empty string is the license argument; the call must fail before any output
            // value is computed.
            var ex = Assert.Throws<ACBrException>(() => new cBoleto().GerarDadosBoleto(237, "1234", "5", "0012345", "6", "09", "",
                "11222333000181", "Empresa", "123", "1", "10/05/2026", "10,50", out agencia, out nossoNumero, out linha, out barras, "1", ""));
            // The whole message must match exactly, not just its prefix.
            Assert.Equal("Licença Inválida!", ex.Message);
        }
    }
}
