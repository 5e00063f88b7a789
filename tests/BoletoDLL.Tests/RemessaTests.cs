/*
 * Tests remessa file generation through cBoleto and BoletoComponent. RemessaGerar2 sends two
 * titles through the CNAB240 or CNAB400 layout and returns the file split into lines. The tests
 * then check record widths, the record type sequence and values at fixed character offsets. Other
 * tests check the default file name and the Remessa subfolder used when only a folder is given,
 * and check that the DBT627 layout is refused. FechandoCaixas runs a call while a timer closes any
 * open forms, so the call cannot stall on a dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BoletoDLL;
using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Core.Exceptions;
using Xunit;

namespace BoletoDLL.Tests
{
    public class RemessaTests
    {
        private static string PastaTemporaria()
        {
            // Each test gets its own new folder, so the files from different tests never mix.
            var pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        /// <summary>Makes the call, closing each message box it shows so that the call goes on.</summary>
        private static T FechandoCaixas<T>(Func<T> chamada)
        {
            // A Windows Forms timer fires only while a message loop runs on this thread, as it
            // does inside a modal dialog; the using block stops it once the call returns.
            using (var relogio = new Timer { Interval = 200 })
            {
                // ToArray copies OpenForms first, because closing a form removes it from that
                // collection during the loop.
                relogio.Tick += (s, e) => { foreach (var caixa in Application.OpenForms.Cast<Form>().ToArray()) caixa.Close(); };
                relogio.Start();
                return chamada();
            }
        }

        private static string[] RemessaGerar2(int banco, string carteira, cBoleto.eLayoutRemessa layout, string destino, out string nome)
        {
            // Two titles that differ in amount, occurrence code ("01" and then "06"), payer type
            // (CPF and then CNPJ) and due date; each array holds one entry per title.
            string[] nn = { "123", "124" }, doc = { "NF-1", "NF-2" }, emissao = { "01/12/2026", "01/12/2026" },
                venc = { "10/01/2027", "10/02/2027" }, valor = { "150,00", "99,90" }, juros = { "0,05", "0,05" }, desconto = { "0", "0" },
                cpf = { "12345678909", "11222333000181" }, nome2 = { "José da Silva", "Beta Comércio Ltda" }, end = { "Rua B", "Av. C" },
                num = { "2", "30" }, comp = { "", "Sala 4" }, bairro = { "Jardim", "Centro" }, cidade = { "Campinas", "Santos" },
                cep = { "13000-000", "11010-000" }, uf = { "SP", "SP" }, email = { "", "" }, avalista = { "", "" }, msg = { "", "" },
                instr = { "", "" }, acrescimo = { "0", "0" }, parcela = { "1", "2" }, total = { "2", "2" }, mora = { "10/01/2027", "10/02/2027" },
                ocorrencia = { "01", "06" };
            // The 7 before destino comes back in the CNAB240 file header, and semMSG is set to
            // true here.
            var ok = new cBoleto().RemessaGerar2(banco, "1234", "5", "0012345", "6", carteira, "1234567", "11222333000181", "Empresa de Teste",
                "Rua A", "1", "", "Centro", "01001-000", "São Paulo", "SP", ref nn, ref doc, ref emissao, ref venc, ref valor,
                cBoleto.eTipoImpressao.bolPadrao, 5, 2.0, 30, ref juros, ref desconto, ref cpf, ref nome2, ref end, ref num, ref comp, ref bairro,
                ref cidade, ref cep, ref uf, ref email, ref avalista, ref msg, ref instr, ref instr, ref acrescimo, ref parcela, ref total, ref mora,
                ref ocorrencia, "DM", layout, 7, destino, out nome, LicencaDLL: "teste", semMSG: true);
            Assert.True(ok);
            // Splitting on CRLF with None keeps a trailing empty entry when the file ends with a
            // line break.
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(destino), nome)).Split(new[] { "\r\n" }, StringSplitOptions.None);
        }

        [Fact]
        public void RemessaGerar2_CNAB240_escreve_header_lote_segmentos_PQR_e_trailers()
        {
            string nome;
            var linhas = RemessaGerar2(237, "09", cBoleto.eLayoutRemessa.CNAB240, Path.Combine(PastaTemporaria(), "remessa.rem"), out nome);

            // When destino is a full file path, the given file name is kept as is.
            Assert.Equal("remessa.rem", nome);
            // The final empty entry shows that the last record ends with CRLF; it is dropped
            // before the width check.
            Assert.Equal("", linhas.Last());
            linhas = linhas.Take(linhas.Length - 1).ToArray();
            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            // The record type is the character at index 7, and for type 3 records the segment
            // letter at index 13 is appended: a file header, a batch header, P/Q/R per title, then
            // the batch and file trailers.
            Assert.Equal(new[] { "0", "1", "3P", "3Q", "3R", "3P", "3Q", "3R", "5", "9" },
                linhas.Select(l => l.Substring(7, 1) + (l[7] == '3' ? l.Substring(13, 1) : "")).ToArray());
            // The sequence value 7 passed to the call, zero-padded to six digits.
            Assert.Equal("000007", linhas[0].Substring(157, 6));
            Assert.Equal("081", linhas[0].Substring(163, 3));
            Assert.Equal("040", linhas[1].Substring(13, 3));
            // batch trailer: 8 records in the batch, 2 titles, 2,00 in all; file trailer: 1 batch, 10 records
            Assert.Equal("000008" + "000002" + "00000000000000200", linhas[8].Substring(17, 29));
            Assert.Equal("000001" + "000010", linhas[9].Substring(17, 12));

            // segment P of the second title (Bradesco): movement, nosso número, due date, amount
            var p = linhas[5];
            // "06" is the occurrence code passed for the second title.
            Assert.Equal("06", p.Substring(15, 2));
            Assert.Equal("000000001247".PadRight(20), p.Substring(37, 20));
            // The 10/02/2027 due date written as ddMMyyyy.
            Assert.Equal("10022027", p.Substring(77, 8));
            Assert.Equal("000000000000100", p.Substring(85, 15));
            Assert.Equal("2" + "05", p.Substring(220, 3));
            // Accents are removed from the payer name ("Comércio" becomes "Comercio") and the name
            // is padded to 40 characters.
            Assert.Equal("Beta Comercio Ltda".PadRight(40), linhas[6].Substring(33, 40));
            // The date in segment R is 11/02/2027, one day after the due date.
            Assert.Equal("2" + "11022027" + "000000000000200", linhas[7].Substring(65, 24));
        }

        [Fact]
        public void RemessaGerar2_CNAB400_escreve_linhas_de_400_com_sequencia()
        {
            string nome;
            var linhas = RemessaGerar2(341, "109", cBoleto.eLayoutRemessa.CNAB400, Path.Combine(PastaTemporaria(), "remessa.rem"), out nome);
            linhas = linhas.Take(linhas.Length - 1).ToArray();

            Assert.Equal(4, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(400, l.Length));
            // The last six characters (indexes 394 to 399) number the records from 1 upwards.
            Assert.Equal(new[] { "000001", "000002", "000003", "000004" }, linhas.Select(l => l.Substring(394)).ToArray());
            // Spaces are removed before comparing, so only the non-space content of the first 26
            // characters is checked.
            Assert.Equal("01REMESSA01COBRANCA", linhas[0].Substring(0, 26).Replace(" ", ""));
            Assert.Equal("9000002" + "0000000000200", linhas[3].Substring(0, 20));

            // detail of the first title (Itaú): nosso número with its DAC, movement, due date, amount
            var d = linhas[1];
            // The nosso número field is 20 characters wide, left-aligned and padded with spaces.
            Assert.Equal("000001232".PadRight(20), d.Substring(62, 20));
            Assert.Equal("01", d.Substring(108, 2));
            // The 10/01/2027 due date in ddMMyy form.
            Assert.Equal("100127", d.Substring(120, 6));
            Assert.Equal("0000000000100", d.Substring(126, 13));
        }

        [Fact]
        public void GerarRemessa_recusa_DBT627()
        {
            // DirArqRemessa is given with a trailing "/".
            var componente = new BoletoComponent { LayoutRemessa = LayoutRemessa.DBT627, DirArqRemessa = PastaTemporaria() + "/" };
            var ex = Assert.Throws<ACBrException>(() => componente.GerarRemessa(1));
            Assert.Contains("DBT627", ex.Message);
        }

        [Theory]
        [InlineData("/")]
        [InlineData("")]
        public void RemessaGerar_com_so_a_pasta_da_nome_ao_arquivo_na_subpasta_Remessa(string separadorFinal)
        {
            var pasta = PastaTemporaria();
            string nome = null;
            var ok = FechandoCaixas(() => new cBoleto().RemessaGerar(1, "3064", "3", "45678", "9", "17019", "2345678", "11222333000181", "Empresa", "Rua A", "1", "",
                "Centro", "01001-000", "São Paulo", "SP", "123", "NF-1", "01/12/2026", "10/01/2027", "10,00", cBoleto.eTipoImpressao.bolPadrao,
                0, 0, 0, "0", "0", "12345678909", "José", "Rua B", "Jardim", "Campinas", "13000-000", "SP", "", "", "", "", "", "0", "DM",
                cBoleto.eLayoutRemessa.CNAB400, 3, pasta + separadorFinal, out nome, "1", "10/01/2027", LicencaDLL: "teste", semMSG: true));

            Assert.True(ok);
            // The name is "CB", the current day and month, the sequence 3 padded to two digits,
            // and ".REM"; run on 25 March, it would be "CB250303.REM".
            Assert.Equal("CB" + DateTime.Now.ToString("ddMM") + "03.REM", nome);
            // The file goes into a "Remessa" subfolder of the given folder, not into the folder
            // itself.
            Assert.True(File.Exists(Path.Combine(pasta, "Remessa", nome)));
        }

        [Fact]
        public void RemessaGerar3_com_a_pasta_sem_separador_grava_na_subpasta_Remessa()
        {
            var pasta = PastaTemporaria();
            // Single-title arrays; some arrays, such as zero, vazio, parcela and venc, are passed
            // for several ref parameters.
            string[] nn = { "123" }, doc = { "NF-1" }, emissao = { "01/12/2026" }, venc = { "10/01/2027" }, valor = { "150,00" }, zero = { "0" },
                tipoMulta = { "2" }, multa = { "2,00" }, cpf = { "12345678909" }, sacado = { "José da Silva" }, end = { "Rua B" }, num = { "2" },
                vazio = { "" }, bairro = { "Jardim" }, cidade = { "Campinas" }, cep = { "13000-000" }, uf = { "SP" }, parcela = { "1" },
                ocorrencia = { "01" };
            string nome = null;
            var ok = FechandoCaixas(() => new cBoleto().RemessaGerar3(237, "1234", "5", "0012345", "6", "09", "1234567", "11222333000181",
                "Empresa de Teste", "Rua A", "1", "", "Centro", "01001-000", "São Paulo", "SP", ref nn, ref doc, ref emissao, ref venc, ref valor,
                cBoleto.eTipoImpressao.bolPadrao, 5, ref tipoMulta, ref multa, 30, ref zero, ref zero, ref cpf, ref sacado, ref end, ref num, ref vazio,
                ref bairro, ref cidade, ref cep, ref uf, ref vazio, ref vazio, ref vazio, ref vazio, ref vazio, ref zero, ref parcela, ref parcela, ref venc,
                ref ocorrencia, "DM", cBoleto.eLayoutRemessa.CNAB240, 7, pasta, out nome, LicencaDLL: "teste"));

            Assert.True(ok);
            // Here the sequence is 7, so the name ends in "07.REM".
            Assert.Equal("CB" + DateTime.Now.ToString("ddMM") + "07.REM", nome);
            // One CNAB240 title gives 7 records: a file header, a batch header, P/Q/R, a batch
            // trailer and a file trailer; ReadAllLines does not count the final line break.
            Assert.Equal(7, File.ReadAllLines(Path.Combine(pasta, "Remessa", nome)).Length);
        }
    }
}
