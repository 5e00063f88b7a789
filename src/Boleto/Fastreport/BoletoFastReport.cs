/*
 * Turns a component's titles into slips on paper, a PDF or an HTML page. Each output builds a
 * fresh DesenhoBoleto from Parent and the layout settings, so Parent must be set first and values
 * are read at call time, not kept. Paper and PDF go through DesenharPagina with a GDI or PdfSharp
 * surface wrapper. The HTML page reads the per-title values the drawing exposes in Boletos.
 * NomeArquivo names the file of both the PDF and the HTML output.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Interfaces;
using BoletoDLL.Boleto.Printer;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace BoletoDLL.Boleto.Fastreport
{
    /// <summary>
    /// The printer of a component's slips: a preview window or a printer, a PDF file and an HTML
    /// file, all drawn by DesenhoBoleto in the layout picked. FastFileFolder is kept as the
    /// callers set it; no report templates are read.
    /// </summary>
    public class BoletoFastReport : IBoletoPrinter
    {
        public BoletoComponent Parent { get; set; }
        public string DirLogo { get; set; } = "";
        public string FastFileFolder { get; set; } = "";
        public LayoutBoleto Layout { get; set; } = LayoutBoleto.Normal;
        public string SoftwareHouse { get; set; } = "";
        public bool MostrarPreview { get; set; } = true;
        public bool MostrarSetup { get; set; } = true;
        public string NomeImpressora { get; set; } = "";
        public int NumCopias { get; set; } = 1;
        public string NomeArquivo { get; set; } = "";

        /// <summary>
        /// A new drawing for each call, so Layout, DirLogo or SoftwareHouse set between calls take
        /// effect on the next output.
        /// </summary>
        private DesenhoBoleto Desenho()
        {
            return new DesenhoBoleto(Parent, Layout, DirLogo, SoftwareHouse);
        }

        /// <summary>
        /// MostrarPreview shows the pages in a preview window; otherwise MostrarSetup shows the
        /// print dialog, and the job goes to NomeImpressora (the default printer when empty) with
        /// NumCopias copies.
        /// </summary>
        public void Imprimir()
        {
            var desenho = Desenho();
            using (var documento = new PrintDocument())
            {
                // This page counter is shared by both handlers. BeginPrint resets it, so printing
                // again from the preview window starts over at page 0.
                var pagina = 0;
                documento.DocumentName = "Boletos";
                // PaperSize is in hundredths of an inch, so 827 by 1169 is the 8.27 by 11.69 inch
                // A4 sheet.
                documento.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);
                documento.BeginPrint += (s, e) => pagina = 0;
                documento.PrintPage += (s, e) =>
                {
                    // The same drawing coordinates land as pixels in the preview and as points on
                    // paper.
                    e.Graphics.PageUnit = documento.PrintController.IsPreview ? GraphicsUnit.Pixel : GraphicsUnit.Point;
                    desenho.DesenharPagina(new TelaGdi(e.Graphics), pagina);
                    // The counter rises after each page. With Paginas 3, pages 0, 1 and 2 are
                    // drawn and HasMorePages turns false after the third.
                    e.HasMorePages = ++pagina < desenho.Paginas;
                };
                // With no name set, the job goes to the system's default printer.
                if (!string.IsNullOrEmpty(NomeImpressora))
                    documento.PrinterSettings.PrinterName = NomeImpressora;
                // PrinterSettings.Copies is a short, hence the cast.
                documento.PrinterSettings.Copies = (short)NumCopias;

                // Preview takes precedence over the print dialog. With both off, the job prints at
                // once with no dialog.
                if (MostrarPreview)
                {
                    using (var preview = new PrintPreviewDialog { Document = documento, Width = 900, Height = 1000 })
                    {
                        // Zoom 1 opens the preview at 100 percent.
                        preview.PrintPreviewControl.Zoom = 1;
                        preview.ShowDialog();
                    }
                }
                else if (MostrarSetup)
                {
                    // Printing happens only when the dialog returns OK, so cancelling prints
                    // nothing.
                    using (var dialogo = new PrintDialog { Document = documento })
                        if (dialogo.ShowDialog() == DialogResult.OK)
                            documento.Print();
                }
                else
                {
                    documento.Print();
                }
            }
        }

        /// <summary>Writes the slips as a PDF document, one A4 page for each page of the layout.</summary>
        public void GerarPDF(Stream destino)
        {
            var desenho = Desenho();
            using (var pdf = new PdfDocument())
            {
                // Each layout page becomes one A4 PDF page, drawn through its own XGraphics
                // wrapped in TelaPdf.
                for (int i = 0; i < desenho.Paginas; i++)
                {
                    var pagina = pdf.AddPage();
                    pagina.Size = PageSize.A4;
                    using (var g = XGraphics.FromPdfPage(pagina))
                        desenho.DesenharPagina(new TelaPdf(g), i);
                }
                // Passing false leaves the stream open, which lets EnviarEmail rewind its
                // MemoryStream and attach it.
                pdf.Save(destino, false);
            }
        }

        /// <summary>Writes the slips as a PDF file named NomeArquivo.</summary>
        public void GerarPDF()
        {
            // File.Create replaces any existing file, and the stream is closed once the PDF is
            // written.
            using (var arquivo = File.Create(NomeArquivo))
                GerarPDF(arquivo);
        }

        /// <summary>
        /// Writes NomeArquivo as one HTML page holding every title's fields, payable line and
        /// barcode.
        /// </summary>
        public void GerarHTML()
        {
            // The markup is one table per title, 190 mm wide, with small labels stacked above the
            // values.
            var html = new StringBuilder("<!DOCTYPE html>\n<html lang=\"pt-BR\"><head><meta charset=\"utf-8\"><title>Boletos</title>\n"
                + "<style>table{border-collapse:collapse;width:190mm;margin-bottom:12mm;font:9pt sans-serif}"
                + "td{border:1px solid #000;padding:2px 4px;vertical-align:top}small{display:block;font-size:7pt}"
                + ".linha{font-size:12pt;font-weight:bold;text-align:right}</style></head><body>\n");
            foreach (var b in Desenho().Boletos)
            {
                var t = b.Titulo;
                // The header row puts the bank code and name over two columns and the payable line
                // over four. Each row below also fills six columns, for example 5+1 or 1+1+3+1.
                html.Append("<table>\n<tr><td colspan=\"2\"><b>").Append(H(b.CodigoBanco)).Append(" ").Append(H(Parent.Banco.Nome))
                    .Append("</b></td><td colspan=\"4\" class=\"linha\">").Append(H(b.LinhaDigitavel)).Append("</td></tr>\n<tr>");
                Celula(html, "Local de Pagamento", t.LocalPagamento, 5);
                Celula(html, "Vencimento", b.Vencimento, 1);
                html.Append("</tr>\n<tr>");
                Celula(html, "Beneficiário", b.Cedente.Nome + " - CNPJ/CPF: " + b.Cedente.CNPJCPF + " - " + b.EnderecoCedente, 5);
                Celula(html, "Agência/Código do Beneficiário", b.AgenciaCodigoCedente, 1);
                html.Append("</tr>\n<tr>");
                Celula(html, "Data do Documento", DadosBoleto.Data(t.DataDocumento), 1);
                Celula(html, "Nº do Documento", t.NumeroDocumento, 1);
                Celula(html, "Espécie Doc.", t.EspecieDoc, 1);
                // Aceite prints as S or N.
                Celula(html, "Aceite", t.Aceite == AceiteTitulo.Sim ? "S" : "N", 1);
                Celula(html, "Data Processamento", DadosBoleto.Data(t.DataProcessamento), 1);
                Celula(html, "Nosso Número", b.NossoNumero, 1);
                html.Append("</tr>\n<tr>");
                Celula(html, "Carteira", t.Carteira, 1);
                Celula(html, "Espécie", t.EspecieMod, 1);
                Celula(html, "Parcela", b.Parcela, 3);
                Celula(html, "(=) Valor do Documento", b.Valor, 1);
                html.Append("</tr>\n<tr>");
                // Instruction lines are joined with \n, which Celula turns into <br>.
                Celula(html, "Instruções", string.Join("\n", b.Instrucoes), 6);
                html.Append("</tr>\n<tr>");
                Celula(html, "Pagador", t.Sacado.NomeSacado + " - CNPJ/CPF: " + t.Sacado.CNPJCPF + "\n" + b.EnderecoSacado
                    + "\nSacador/Avalista: " + b.Avalista, 6);
                html.Append("</tr>\n<tr><td colspan=\"6\">").Append(CodigoBarrasSvg(b.CodigoBarras)).Append("</td></tr>\n</table>\n");
            }
            html.Append("<p><small>").Append(H(SoftwareHouse)).Append("</small></p></body></html>\n");
            // Written as UTF-8 without a byte-order mark, matching the page's meta charset.
            File.WriteAllText(NomeArquivo, html.ToString(), new UTF8Encoding(false));
        }

        private static void Celula(StringBuilder html, string rotulo, string valor, int colunas)
        {
            // The value is encoded before newlines become <br>, so the tags survive while markup
            // in the data is escaped.
            html.Append("<td colspan=\"").Append(colunas).Append("\"><small>").Append(H(rotulo)).Append("</small>")
                .Append(H(valor).Replace("\n", "<br>")).Append("</td>");
        }

        private static string H(string texto)
        {
            // A null value becomes empty text.
            return WebUtility.HtmlEncode(texto ?? "");
        }

        /// <summary>The Interleaved 2 of 5 barcode as SVG bars, one unit to the narrow element.</summary>
        private static string CodigoBarrasSvg(string codigo)
        {
            // Letters alternate bar and space, starting with a bar. Only even indexes become
            // rectangles, and spaces just advance x.
            var padrao = DadosBoleto.Intercalado25(codigo);
            var svg = new StringBuilder();
            var x = 0;
            for (int i = 0; i < padrao.Length; i++)
            {
                // A wide element takes 3 units and a narrow one takes 1.
                var largura = padrao[i] == 'w' ? 3 : 1;
                if (i % 2 == 0)
                    svg.AppendFormat("<rect x=\"{0}\" width=\"{1}\" height=\"50\"/>", x, largura);
                x += largura;
            }
            // The viewBox spans the total units, and preserveAspectRatio none stretches them to
            // 103 by 13 mm. For example, 44 digits give 4 + 22×18 + 5 = 405 units.
            return string.Format("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"103mm\" height=\"13mm\" viewBox=\"0 0 {0} 50\" preserveAspectRatio=\"none\">{1}</svg>", x, svg);
        }
    }
}
