/*
 * Turns each title of a component into a DadosBoleto and draws one page per call on an ITela
 * surface, in millimetres. A caller reads Paginas, then calls DesenharPagina for each index from
 * zero. Each section method draws from the y it is given and returns where the next section
 * starts, 6 mm under its dashed cut, so sections stack down the page in call order. Campo,
 * Cabecalho and Corte are the shared box, header band and cut line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto.Printer
{
    /// <summary>
    /// Draws the pages of a component's slips on A4, in the layout picked: Normal (payer's receipt
    /// above the Ficha de Compensação), Carne (three slips with stubs a page), Fatura (an invoice
    /// above the Ficha) and CompEntrega (a delivery receipt, the payer's receipt and the Ficha).
    /// </summary>
    public class DesenhoBoleto
    {
        /// <summary>
        /// Full-width sections run from x 10 to 200 mm, matching the 10 and 200 hard-coded in
        /// Recibo, ComprovanteEntrega and Fatura.
        /// </summary>
        private const double Esquerda = 10, Largura = 190;
        /// <summary>
        /// Bar widths in millimetres; the wide one is three times the narrow, and CodigoBarras uses
        /// Larga for each 'w'.
        /// </summary>
        private const double Estreita = 0.254, Larga = 0.762;

        /// <summary>
        /// A page index points into this list, taken three at a time for the Carne.
        /// </summary>
        private readonly List<DadosBoleto> boletos = new List<DadosBoleto>();
        private readonly LayoutBoleto layout;
        /// <summary>
        /// Null when the logo file is missing, and Cabecalho then draws no image.
        /// </summary>
        private readonly byte[] logo;
        private readonly string softwareHouse;

        public DesenhoBoleto(BoletoComponent componente, LayoutBoleto layout, string dirLogo, string softwareHouse)
        {
            // The titles are copied here, so titles added to the component later are not drawn.
            foreach (var titulo in componente.Titulos)
                boletos.Add(new DadosBoleto(titulo, componente.ImprimirMensagemPadrao));
            this.layout = layout;
            // Every title of a component has the same bank, so its logo is read once.
            var arquivoLogo = Path.Combine(dirLogo ?? "", componente.Banco.Codigo.ToString("000") + ".png");
            logo = File.Exists(arquivoLogo) ? File.ReadAllBytes(arquivoLogo) : null;
            this.softwareHouse = softwareHouse ?? "";
        }

        public List<DadosBoleto> Boletos
        {
            get { return boletos; }
        }

        /// <summary>One title a page; three a page for the Carne.</summary>
        public int Paginas
        {
            // Ceiling division: 7 titles give (7 + 2) / 3 = 3 pages, the last with one slip; no
            // titles give 0.
            get { return layout == LayoutBoleto.Carne ? (boletos.Count + 2) / 3 : boletos.Count; }
        }

        /// <summary>
        /// Outside the Carne, an index at or past Boletos.Count throws from the list indexer; for
        /// the Carne it draws only the footer.
        /// </summary>
        public void DesenharPagina(ITela tela, int pagina)
        {
            if (layout == LayoutBoleto.Carne)
            {
                // Slips sit 95 mm apart at y 4, 99 and 194; the bound check stops early on a last
                // page with fewer than three titles.
                for (int i = 0; i < 3 && pagina * 3 + i < boletos.Count; i++)
                    Carne(tela, boletos[pagina * 3 + i], 4 + i * 95);
            }
            else
            {
                var b = boletos[pagina];
                var y = 10.0;
                // Order is fixed: invoice or delivery receipt, then the payer's receipt except
                // under Fatura, then the Ficha wherever y has reached.
                if (layout == LayoutBoleto.Fatura)
                    y = Fatura(tela, b, y);
                if (layout == LayoutBoleto.CompEntrega)
                    y = ComprovanteEntrega(tela, b, y);
                if (layout != LayoutBoleto.Fatura)
                    y = Recibo(tela, b, y);
                // For Normal the Ficha starts at 62; for CompEntrega at 116, after 54 mm for the
                // delivery receipt and 52 for the receipt.
                Ficha(tela, b, Esquerda, y, Largura, false);
            }
            tela.Texto(softwareHouse, Esquerda + Largura, 290.5, 6, false, true);
        }

        /// <summary>
        /// Draws the header band, three 8 mm rows and the labels, cuts at y + 46 and returns y +
        /// 52; from y 10 the cut lies at 56.
        /// </summary>
        private double Recibo(ITela tela, DadosBoleto b, double y)
        {
            Cabecalho(tela, b, Esquerda, y, Largura, 9.5, b.LinhaDigitavel);
            y += 10;
            Campo(tela, 10, y, 100, 8, "Beneficiário", b.Cedente.Nome);
            Campo(tela, 110, y, 45, 8, "Agência/Código do Beneficiário", b.AgenciaCodigoCedente, true);
            Campo(tela, 155, y, 45, 8, "Vencimento", b.Vencimento, true);
            Campo(tela, 10, y + 8, 100, 8, "Pagador", b.Titulo.Sacado.NomeSacado);
            Campo(tela, 110, y + 8, 45, 8, "Nosso Número", b.NossoNumero, true);
            Campo(tela, 155, y + 8, 45, 8, "(=) Valor do Documento", b.Valor, true);
            Campo(tela, 10, y + 16, 35, 8, "Data do Documento", DadosBoleto.Data(b.Titulo.DataDocumento));
            Campo(tela, 45, y + 16, 35, 8, "Nº do Documento", b.Titulo.NumeroDocumento);
            Campo(tela, 80, y + 16, 30, 8, "Parcela", b.Parcela);
            Campo(tela, 110, y + 16, 45, 8, "(-) Desconto / Abatimento", "");
            Campo(tela, 155, y + 16, 45, 8, "(=) Valor Cobrado", "");
            tela.Texto("Recibo do Pagador", 10, y + 25, 7, true);
            tela.Texto("Autenticação Mecânica", 200, y + 25, 6, false, true);
            return Corte(tela, y + 36);
        }

        /// <summary>
        /// Built like Recibo with a 12 mm signature row, cutting at y + 48 and returning y + 54.
        /// </summary>
        private double ComprovanteEntrega(ITela tela, DadosBoleto b, double y)
        {
            Cabecalho(tela, b, Esquerda, y, Largura, 10, "Comprovante de Entrega");
            y += 10;
            Campo(tela, 10, y, 140, 8, "Beneficiário", b.Cedente.Nome);
            Campo(tela, 150, y, 50, 8, "Nosso Número", b.NossoNumero, true);
            Campo(tela, 10, y + 8, 100, 8, "Pagador", b.Titulo.Sacado.NomeSacado);
            Campo(tela, 110, y + 8, 40, 8, "Vencimento", b.Vencimento);
            Campo(tela, 150, y + 8, 50, 8, "(=) Valor do Documento", b.Valor, true);
            Campo(tela, 10, y + 16, 50, 12, "Nº do Documento", b.Titulo.NumeroDocumento);
            Campo(tela, 60, y + 16, 50, 12, "Data de Recebimento", "____/____/________");
            Campo(tela, 110, y + 16, 90, 12, "Assinatura do Recebedor", "");
            tela.Texto("Recebi(emos) o boleto de cobrança com as características acima.", 10, y + 29, 7);
            return Corte(tela, y + 38);
        }

        private double Fatura(ITela tela, DadosBoleto b, double y)
        {
            var t = b.Titulo;
            tela.Texto("FATURA", 10, y, 14, true);
            tela.Texto("Nº " + t.NumeroDocumento + "   Parcela " + b.Parcela, 200, y + 1, 10, true, true);
            y += 9;
            tela.Texto(b.Cedente.Nome + "   CNPJ/CPF: " + b.Cedente.CNPJCPF, 10, y, 9, true);
            tela.Texto(b.EnderecoCedente, 10, y + 4.5, 8);
            tela.Linha(10, y + 9, 200, y + 9);
            tela.Texto("Cliente: " + t.Sacado.NomeSacado + "   CNPJ/CPF: " + t.Sacado.CNPJCPF, 10, y + 11, 9);
            tela.Texto(b.EnderecoSacado, 10, y + 15.5, 8);
            Campo(tela, 10, y + 21, 50, 8, "Data do Documento", DadosBoleto.Data(t.DataDocumento));
            Campo(tela, 60, y + 21, 50, 8, "Vencimento", b.Vencimento);
            Campo(tela, 110, y + 21, 90, 8, "Valor", "R$ " + b.Valor, true);
            y += 33;
            // Lines start 42 mm below the entry y, so from 10 even 18 lines end at 127.6.
            foreach (var linha in Linhas(t.TextoLivre, t.Mensagem, 18))
            {
                tela.Texto(linha, 12, y, 8);
                y += 4.2;
            }
            // From a start of 10 the text reaches only 131.6, so the cut lands at 160 and the
            // Ficha starts at 166, ending near 275 mm.
            return Corte(tela, Math.Max(y + 4, 160));
        }

        /// <summary>
        /// One carnê slip: an eight-field stub column at x 5, a dashed fold at x 56, the compact
        /// Ficha from x 59 to 205, and a cut 93.5 mm down.
        /// </summary>
        private void Carne(ITela tela, DadosBoleto b, double y)
        {
            var t = b.Titulo;
            Campo(tela, 5, y, 48, 8, "Vencimento", b.Vencimento, true);
            Campo(tela, 5, y + 8, 48, 8, "Agência/Código do Beneficiário", b.AgenciaCodigoCedente, true);
            Campo(tela, 5, y + 16, 48, 8, "Nosso Número", b.NossoNumero, true);
            Campo(tela, 5, y + 24, 48, 8, "Nº do Documento", t.NumeroDocumento, true);
            Campo(tela, 5, y + 32, 48, 8, "(=) Valor do Documento", b.Valor, true);
            Campo(tela, 5, y + 40, 48, 8, "(=) Valor Cobrado", "", true);
            Campo(tela, 5, y + 48, 48, 8, "Parcela", b.Parcela, true);
            Campo(tela, 5, y + 56, 48, 12, "Pagador", t.Sacado.NomeSacado);
            tela.Texto(b.CodigoBanco + "  Recibo do Pagador", 5, y + 70, 7, true);
            tela.Linha(56, y, 56, y + 92, 0.15, true);
            Ficha(tela, b, 59, y, 146, true);
            // With the 95 mm pitch the third slip's cut lies at 287.5, above the footer at 290.5.
            tela.Linha(0, y + 93.5, 210, y + 93.5, 0.15, true);
        }

        /// <summary>The Ficha de Compensação with the barcode; compacta for the Carne.</summary>
        private void Ficha(ITela tela, DadosBoleto b, double x, double y, double largura, bool compacta)
        {
            var t = b.Titulo;
            // The right column is 50 mm, or 38 compact; l and xd come to 140 and 150 for the full
            // Ficha at x 10, 108 and 167 for the carnê.
            var direita = compacta ? 38 : 50;
            var l = largura - direita;
            var xd = x + l;
            var fonte = compacta ? 7 : 9.5;
            Cabecalho(tela, b, x, y, largura, fonte, b.LinhaDigitavel);
            y += 10;
            Campo(tela, x, y, l, 8, "Local de Pagamento", t.LocalPagamento, false, compacta ? 6.5 : 8);
            Campo(tela, xd, y, direita, 8, "Vencimento", b.Vencimento, true);
            y += 8;
            // The full Ficha makes this row 11 mm so the beneficiary address fits under the name.
            Campo(tela, x, y, l, compacta ? 8 : 11, "Beneficiário", b.Cedente.Nome + "   CNPJ/CPF: " + b.Cedente.CNPJCPF);
            if (!compacta)
                tela.Texto(b.EnderecoCedente, x + 1, y + 7, 6.5);
            Campo(tela, xd, y, direita, compacta ? 8 : 11, "Agência/Código do Beneficiário", b.AgenciaCodigoCedente, true);
            y += compacta ? 8 : 11;
            // Column edges as fractions of l; with l = 140 the columns begin at 0, 28, 63, 79.8
            // and 92.4 mm from x.
            double[] c = { 0, 0.2, 0.45, 0.57, 0.66, 1 };
            Campo(tela, x + l * c[0], y, l * (c[1] - c[0]), 8, "Data do Documento", DadosBoleto.Data(t.DataDocumento));
            Campo(tela, x + l * c[1], y, l * (c[2] - c[1]), 8, "Nº do Documento", t.NumeroDocumento);
            Campo(tela, x + l * c[2], y, l * (c[3] - c[2]), 8, "Espécie Doc.", t.EspecieDoc);
            Campo(tela, x + l * c[3], y, l * (c[4] - c[3]), 8, "Aceite", t.Aceite == AceiteTitulo.Sim ? "S" : "N");
            Campo(tela, x + l * c[4], y, l * (c[5] - c[4]), 8, "Data Processamento", DadosBoleto.Data(t.DataProcessamento));
            Campo(tela, xd, y, direita, 8, "Nosso Número", b.NossoNumero, true);
            y += 8;
            Campo(tela, x + l * c[0], y, l * (c[1] - c[0]), 8, "Uso do Banco", "");
            Campo(tela, x + l * c[1], y, l * (c[2] - c[1]), 8, "Carteira", t.Carteira);
            Campo(tela, x + l * c[2], y, l * (c[3] - c[2]), 8, "Espécie", t.EspecieMod);
            Campo(tela, x + l * c[3], y, l * (c[4] - c[3]), 8, "Quantidade", "");
            Campo(tela, x + l * c[4], y, l * (c[5] - c[4]), 8, "Parcela", b.Parcela);
            Campo(tela, xd, y, direita, 8, "(=) Valor do Documento", b.Valor, true);
            y += 8;
            string[] direitos = { "(-) Desconto / Abatimento", "(-) Outras Deduções", "(+) Mora / Multa", "(+) Outros Acréscimos", "(=) Valor Cobrado" };
            // The instructions box matches the five right-hand fields beside it: 35 mm full, 28
            // compact.
            var alturaDireita = compacta ? 5.6 : 7;
            // At 4.3 mm a line, 7 lines end 29.3 mm into the 35 mm box and 5 end 20.7 into 28;
            // further instructions are dropped.
            var linhas = compacta ? 5 : 7;
            Campo(tela, x, y, l, alturaDireita * 5, "Instruções (texto de responsabilidade do beneficiário)", "");
            var instrucoes = b.Instrucoes;
            for (int i = 0; i < instrucoes.Count && i < linhas; i++)
                tela.Texto(instrucoes[i], x + 1, y + 3.5 + i * 4.3, compacta ? 6.5 : 7.5);
            for (int i = 0; i < direitos.Length; i++)
                Campo(tela, xd, y + i * alturaDireita, direita, alturaDireita, direitos[i], "", true);
            y += alturaDireita * 5;
            var s = t.Sacado;
            Campo(tela, x, y, largura, compacta ? 12 : 14, "Pagador", s.NomeSacado + "   CNPJ/CPF: " + s.CNPJCPF);
            tela.Texto(b.EnderecoSacado, x + 1, y + (compacta ? 6 : 6.5), compacta ? 6 : 7.5);
            tela.Texto("Sacador/Avalista: " + b.Avalista, x + 1, y + (compacta ? 8.8 : 10), compacta ? 6 : 7);
            y += compacta ? 12 : 14;
            CodigoBarras(tela, b.CodigoBarras, x, y + 2, compacta ? 9 : 13);
            tela.Texto("Autenticação Mecânica - Ficha de Compensação", x + largura, y + 1, compacta ? 4.5 : 6, false, true);
        }

        /// <summary>
        /// A 10 mm band: logo in the first 36 mm, bank code between rules at x + 38 and x + 58,
        /// text right-aligned to the band's end; callers advance y by 10.
        /// </summary>
        private void Cabecalho(ITela tela, DadosBoleto b, double x, double y, double largura, double fonte, string texto)
        {
            if (logo != null)
                tela.Imagem(logo, x, y + 1, 36, 8);
            tela.Linha(x + 38, y + 2, x + 38, y + 10, 0.4);
            tela.Texto(b.CodigoBanco, x + 39.5, y + 3, 13, true);
            tela.Linha(x + 58, y + 2, x + 58, y + 10, 0.4);
            tela.Texto(texto, x + largura, y + 4, fonte, true, true);
            tela.Linha(x, y + 10, x + largura, y + 10, 0.4);
        }

        /// <summary>
        /// Four edges a box, so neighbours share borders; the value sits 3.2 mm down, right-aligned
        /// 0.8 mm inside the edge with direita.
        /// </summary>
        private static void Campo(ITela tela, double x, double y, double largura, double altura, string rotulo, string valor, bool direita = false, double tamanho = 8)
        {
            tela.Linha(x, y, x + largura, y);
            tela.Linha(x, y + altura, x + largura, y + altura);
            tela.Linha(x, y, x, y + altura);
            tela.Linha(x + largura, y, x + largura, y + altura);
            tela.Texto(rotulo, x + 0.8, y + 0.5, 5.5);
            tela.Texto(valor, direita ? x + largura - 0.8 : x + 0.8, y + 3.2, tamanho, false, direita);
        }

        private static double Corte(ITela tela, double y)
        {
            tela.Linha(0, y, 210, y, 0.15, true);
            return y + 6;
        }

        private static void CodigoBarras(ITela tela, string codigo, double x, double y, double altura)
        {
            // Even positions are bars, odd ones spaces that only move x on: "nwn" draws narrow
            // bars 1.016 mm apart and ends 1.27 mm along.
            var padrao = DadosBoleto.Intercalado25(codigo);
            for (int i = 0; i < padrao.Length; i++)
            {
                var largura = padrao[i] == 'w' ? Larga : Estreita;
                if (i % 2 == 0)
                    tela.Barra(x, y, largura, altura);
                x += largura;
            }
        }

        /// <summary>
        /// Carriage returns are dropped before splitting on '\n' and '|', so "a|b\r\nc" gives a, b,
        /// c; empty or null text still yields one empty line that takes a row.
        /// </summary>
        private static IEnumerable<string> Linhas(string textoLivre, List<string> mensagem, int maximo)
        {
            var linhas = new List<string>((textoLivre ?? "").Replace("\r", "").Split('\n', '|'));
            linhas.AddRange(mensagem);
            return linhas.GetRange(0, Math.Min(maximo, linhas.Count));
        }
    }
}
