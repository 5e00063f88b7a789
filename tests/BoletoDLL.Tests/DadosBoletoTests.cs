/*
 * Checks the slip builder: the cBoleto entry point with its out values, a rejected due date whose
 * exception names the failing step, each bank's free field and printed nosso número through
 * BoletoComponent, and the due-date factor rollover. Dates and amounts are fixed in each case so
 * the expected strings stay constant.
 */
using System;
using BoletoDLL;
using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Core.Exceptions;
using Xunit;

namespace BoletoDLL.Tests
{
    public class DadosBoletoTests
    {
        [Fact]
        public void GerarDadosBoleto_com_licenca_de_teste_monta_codigo_de_barras_e_linha_digitavel()
        {
            string agencia, nossoNumero, linha, barras;
            var ret = new cBoleto().GerarDadosBoleto(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa",
                "123", "1", "10/05/2026", "10,50", out agencia, out nossoNumero, out linha, out barras, "1", "teste");

            Assert.Equal(1, ret);
            // factor 1442 (1000 + 442 days since 2025-02-22), 100 cents, check digit 1
            Assert.Equal("23791144200000001001234090000000012300123450", barras);
            // Built from the free field 1234090000000012300123450 split 5/10/10: "2379" + "12340"
            // with check 5, "9000000001" with check 9, "2300123450" with check 1, then the
            // barcode's check digit 1 and factor plus value 14420000000100.
            Assert.Equal("23791.23405 90000.000019 23001.234501 1 14420000000100", linha);
            Assert.Equal("09/00000000123-9", nossoNumero);
            Assert.Equal("1234-5 / 0012345-6", agencia);
        }

        [Fact]
        public void GerarDadosBoleto_com_vencimento_invalido_nomeia_o_passo()
        {
            string agencia, nossoNumero, linha, barras = null;
            // Assert.Throws needs exactly ACBrException, not a subclass, and the impossible day
            // must surface under that step's label.
            var ex = Assert.Throws<ACBrException>(() => new cBoleto().GerarDadosBoleto(237, "1234", "5", "0012345", "6", "09", "",
                "11222333000181", "Empresa", "123", "1", "31/02/2026", "1,00", out agencia, out nossoNumero, out linha, out barras, "1", "teste"));
            Assert.Contains("Boleto: Data Vencimento (Variáveis)", ex.Message);
        }

        /// <summary>
        /// The convênio also fills CodigoCedente; every row uses amount 1.00 and the same dates, so
        /// only the bank's own rule changes the result.
        /// </summary>
        [Theory]
        [InlineData(1, "1234", "5", "123456", "7", "1234567", "019", "17", "0000000123", "0000001234567000000012317", "12345670000000123")]
        [InlineData(1, "1234", "5", "123456", "7", "123456", "019", "17", "00123", "1234560012312340012345617", "12345600123-4")]
        [InlineData(1, "1234", "5", "123456", "7", "123456", "21", "17", "00000000000000123", "1234560000000000000012321", "00000000000000123")]
        [InlineData(1, "1234", "5", "123456", "7", "1234", "019", "17", "0000123", "1234000012312340012345617", "12340000123-9")]
        [InlineData(4, "0016", "", "0001234", "5", "", "", "21", "0000123", "0016000123450000123621000", "0000123-6")]
        [InlineData(21, "0001", "", "1234567", "", "", "", "", "00000123", "0000012300001234567202104", "00000123-60")]
        [InlineData(33, "0001", "", "", "", "1234567", "", "101", "000000000123", "9123456700000000012360101", "000000000123-6")]
        [InlineData(41, "0100", "", "", "", "1234567", "", "", "00000123", "2101001234567000001234041", "00000123-00")]
        [InlineData(70, "058", "", "6002006", "", "", "", "1", "000001", "0000586002006100000107045", "100000107012")]
        [InlineData(85, "0001", "", "1234567", "8", "123456", "", "01", "000000123", "1234561234567800000012301", "12345678000000123")]
        [InlineData(104, "0001", "", "", "", "123456", "", "", "000000000000123", "1234560000100040000001230", "14000000000000123-1")]
        [InlineData(237, "1234", "", "0012345", "", "", "", "09", "00000000123", "1234090000000012300123450", "09/00000000123-9")]
        [InlineData(341, "0057", "", "12345", "", "", "", "109", "00000123", "1090000012380057123457000", "109/00000123-8")]
        [InlineData(389, "1234", "", "", "", "123456789", "", "", "0000000123", "1234000000012301234567892", "0000000123-0")]
        [InlineData(399, "0001", "", "", "", "1234567", "", "", "0000000000123", "1234567000000000012313062", "0000000000123640")]
        [InlineData(422, "1234", "5", "12345678", "9", "", "", "", "00000123", "7123451234567890000012362", "00000123-6")]
        [InlineData(748, "0100", "02", "12345", "", "", "1", "1", "00123", "1126200123201000212345101", "26/200123-2")]
        [InlineData(756, "4133", "", "", "", "1234567", "01", "1", "0000123", "1413301123456700001234001", "0000123-4")]
        public void Cada_banco_monta_campo_livre_e_nosso_numero_pela_sua_regra(int banco, string agencia, string agenciaDigito,
            string conta, string contaDigito, string convenio, string modalidade, string carteira, string nossoNumero,
            string campoLivre, string nossoNumeroImpresso)
        {
            var componente = new BoletoComponent();
            componente.Banco.TipoCobranca = (TipoCobranca)banco;
            componente.Cedente.Agencia = agencia;
            componente.Cedente.AgenciaDigito = agenciaDigito;
            componente.Cedente.Conta = conta;
            componente.Cedente.ContaDigito = contaDigito;
            componente.Cedente.Convenio = convenio;
            componente.Cedente.CodigoCedente = convenio;
            componente.Cedente.Modalidade = modalidade;
            var titulo = componente.CriarTituloNaLista();
            titulo.Carteira = carteira;
            titulo.NossoNumero = nossoNumero;
            titulo.Parcela = 1;
            titulo.ValorDocumento = 1.00m;
            titulo.DataDocumento = new DateTime(2026, 4, 1);
            titulo.Vencimento = new DateTime(2026, 5, 10);

            // Characters from 19 on are the free field. For bank 237: agency 1234, carteira 09,
            // nosso número 00000000123, account 0012345 and 0 join into the expected 25; for 341:
            // carteira 109, 00000123, digit 8, agency 0057, account 12345, digit 7 and 000.
            Assert.Equal(campoLivre, componente.Banco.MontarCodigoBarras(titulo).Substring(19));
            // The printed form differs from the free field: 237 shows carteira/number-digit as
            // 09/00000000123-9.
            Assert.Equal(nossoNumeroImpresso, componente.Banco.MontarCampoNossoNumero(titulo));
        }

        /// <summary>
        /// The factor runs from 1000 to 9999 and restarts: 9999 the day before the reset, 1000 on
        /// it, 1001 after. The first row lies 9000 days before the reset, so it also gives 1000.
        /// </summary>
        [Theory]
        [InlineData(2000, 7, 3, "1000")]
        [InlineData(2025, 2, 21, "9999")]
        [InlineData(2025, 2, 22, "1000")]
        [InlineData(2025, 2, 23, "1001")]
        public void Fator_de_vencimento_recomeca_em_1000_em_2025_02_22(int ano, int mes, int dia, string fator)
        {
            Assert.Equal(fator, Banco.FatorVencimento(new DateTime(ano, mes, dia)));
        }
    }
}
