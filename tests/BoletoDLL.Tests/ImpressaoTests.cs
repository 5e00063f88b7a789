/*
 * Tests the output side of cBoleto and two DadosBoleto helpers. Imprimir sends two titles to a
 * print queue named "PDF", and the test expects that queue to drop a PDF into a PDF folder under
 * the user profile. PDFGerar is checked by page count, with one page per title in the normal
 * layout and three titles per page in the carnê layout. HTMLGerar is checked for each title's
 * linha digitável. MensagensPadrao is checked for which title fields produce which standard
 * message lines, and Intercalado25 for its bar pattern.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BoletoDLL;
using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Printer;
using PdfSharp.Pdf.IO;
using Xunit;

namespace BoletoDLL.Tests
{
    public class ImpressaoTests
    {
        /// <summary>
        /// Each constant holds two ';'-separated entries, one per title; every per-title list
        /// passed to a call must have the same number of entries.
        /// </summary>
        private const string Docs = "123;124", NumDocs = "NF-1;NF-2", Datas = "01/12/2026;01/12/2026", Vencimentos = "10/01/2027;10/02/2027",
            Valores = "150,00;150,00", Zeros = "0,00;0,00", Parcelas = "1;2";

        /// <summary>
        /// Import mode is enough to read PageCount, and the using block releases the file
        /// afterwards.
        /// </summary>
        private static int Paginas(string pdf)
        {
            using (var documento = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
                return documento.PageCount;
        }

        private static string Temporario(string extensao)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extensao);
        }

        [Fact]
        public void Imprimir_direto_na_fila_PDF_imprime_os_dois_titulos()
        {
            var pasta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // The files present before the call are recorded so that the Except below yields only
            // the file this print produced.
            var antes = Directory.Exists(pasta) ? Directory.GetFiles(pasta) : new string[0];

            var ok = new cBoleto().Imprimir(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa de Teste", "Rua A", "1", "",
                "Centro", "01001-000", "São Paulo", "SP", Docs, NumDocs, Datas, Vencimentos, Valores, cBoleto.eTipoImpressao.bolPadrao, 0, 0, 0,
                Zeros, Zeros, "12345678909", "José da Silva", "Rua B, 2", "Jardim", "Campinas", "13000-000", "SP", "", "", "", "", "", Zeros, "DM",
                true, "PDF", Parcelas, Vencimentos, "N", 2, "teste");

            Assert.True(ok);
            string novo = null;
            // Polls up to 60 × 500 ms = 30 s for the queue to write its output.
            for (int i = 0; i < 60 && novo == null; i++)
            {
                Thread.Sleep(500);
                novo = Directory.Exists(pasta) ? Directory.GetFiles(pasta, "*.pdf").Except(antes).FirstOrDefault() : null;
            }
            Assert.NotNull(novo);
            // Loops until the file size is unchanged over one second, since the queue may still be
            // writing when the file first appears.
            for (long tamanho = -1; tamanho != new FileInfo(novo).Length; Thread.Sleep(1000))
                tamanho = new FileInfo(novo).Length;
            // Two titles printed in the normal layout yield two pages.
            Assert.Equal(2, Paginas(novo));
        }

        private static bool GerarPDF(cBoleto.eTipoImpressao tipo, string arquivo, string documentos, string vencimentos)
        {
            // n is the title count; lista repeats a value n times, so "1;2;3;4" makes
            // lista("10,00") = "10,00;10,00;10,00;10,00" and every list matches in length.
            var n = documentos.Split(';').Length;
            Func<string, string> lista = v => string.Join(";", Enumerable.Repeat(v, n));
            // The documentos list is passed both as the document numbers and as the second list
            // argument.
            return new cBoleto().PDFGerar(341, "0057", "", "12345", "7", "109", "", "11222333000181", "Empresa de Teste", "Rua A", "1", "",
                "Centro", "01001-000", "São Paulo", "SP", documentos, documentos, lista("01/12/2026"), vencimentos, lista("10,00"), tipo, 0, 0, 0,
                lista("0"), lista("0"), "12345678909", "José da Silva", "Rua B, 2", "Jardim", "Campinas", "13000-000", "SP", "", "", "", "", "",
                lista("0"), "DM", arquivo, lista("1"), vencimentos, "N", 2, "teste");
        }

        [Fact]
        public void PDFGerar_escreve_uma_pagina_por_titulo_e_o_carne_tres_por_pagina()
        {
            var normal = Temporario(".pdf");
            var carne = Temporario(".pdf");
            const string docs = "1;2;3;4", vencs = "10/01/2027;10/02/2027;10/03/2027;10/04/2027";

            Assert.True(GerarPDF(cBoleto.eTipoImpressao.bolPadrao, normal, docs, vencs));
            Assert.True(GerarPDF(cBoleto.eTipoImpressao.bolCarne, carne, docs, vencs));

            // The same four titles give 4 pages in the normal layout and ceil(4 / 3) = 2 pages as
            // a carnê.
            Assert.Equal(4, Paginas(normal));
            Assert.Equal(2, Paginas(carne));
        }

        [Fact]
        public void HTMLGerar_escreve_a_linha_digitavel_de_cada_titulo()
        {
            var arquivo = Temporario(".html");
            var ok = new cBoleto().HTMLGerar(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa de Teste", "Rua A", "1", "",
                "Centro", "01001-000", "São Paulo", "SP", Docs, NumDocs, Datas, Vencimentos, Valores, cBoleto.eTipoImpressao.bolPadrao, 0, 0, 0,
                Zeros, Zeros, "12345678909", "José da Silva", "Rua B, 2", "Jardim", "Campinas", "13000-000", "SP", "", "", "", "", "", Zeros, "DM",
                arquivo, Parcelas, Vencimentos, "N", 2, "teste");

            Assert.True(ok);
            var html = File.ReadAllText(arquivo);
            // One expected line per title; both are fully fixed by the inputs, so any change in
            // how the line is computed breaks these asserts.
            Assert.Contains("23791.23405 90000.000019 23001.234501 3 16870000000100", html);
            Assert.Contains("23791.23405 90000.000019 24001.234509 9 17180000000100", html);
        }

        [Fact]
        public void Mensagens_padrao_saem_dos_juros_multa_desconto_protesto_e_dias_para_nao_receber()
        {
            // A title with only a due date produces no standard messages.
            var titulo = new BoletoComponent().CriarTituloNaLista();
            titulo.Vencimento = new DateTime(2027, 1, 10);
            Assert.Empty(DadosBoleto.MensagensPadrao(titulo));

            // Each field set below adds one message; the expected array fixes the order as juros,
            // multa, desconto, protesto and the não receber limit.
            titulo.ValorMoraJuros = 0.05m;
            titulo.DataMoraJuros = new DateTime(2027, 1, 11);
            titulo.PercentualMulta = 2;
            titulo.ValorDesconto = 1;
            titulo.DataDesconto = new DateTime(2027, 1, 10);
            // The protest date falls 5 days after the 10/01/2027 due date, and with
            // TipoDiasProtesto Uteis the message says "dias úteis".
            titulo.DataProtesto = new DateTime(2027, 1, 15);
            titulo.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
            titulo.DiasNaoReceber = 30;
            Assert.Equal(new[]
            {
                "Após o vencimento cobrar juros de R$ 0,05 ao dia a partir de 11/01/2027",
                "Após o vencimento cobrar multa de 2,00%",
                "Conceder desconto de R$ 1,00 até 10/01/2027",
                "Protestar após 5 dias úteis do vencimento",
                "Não receber após 30 dias do vencimento"
            }, DadosBoleto.MensagensPadrao(titulo));

            // Once ValorMulta is set, the multa message gives that currency value instead of the
            // percentage, even though PercentualMulta is still 2.
            titulo.ValorMulta = 3.5m;
            Assert.Equal("Após o vencimento cobrar multa de R$ 3,50", DadosBoleto.MensagensPadrao(titulo)[1]);
        }

        [Fact]
        public void Intercalado25_codifica_pares_de_digitos_entre_inicio_e_fim()
        {
            // start nnnn; "12": bars of 1 (wnnnw) interleaved with spaces of 2 (nwnnw); stop wnn
            Assert.Equal("nnnn" + "wnnwnnnnww" + "wnn", DadosBoleto.Intercalado25("12"));
        }
    }
}
