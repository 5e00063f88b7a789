using System;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace BoletoDLL.Boleto.Printer
{
    /// <summary>
    /// Where a slip is drawn, in millimetres from the top left of the page: a printer page
    /// (System.Drawing) or a PDF page (PDFsharp). The drawing itself is in DesenhoBoleto.
    /// </summary>
    public interface ITela
    {
        /// <summary>Text whose top is at y; with direita, x is its right edge.</summary>
        void Texto(string texto, double x, double y, double tamanho, bool negrito = false, bool direita = false);
        void Linha(double x1, double y1, double x2, double y2, double espessura = 0.15, bool tracejada = false);
        /// <summary>A filled black rectangle, for the barcode's bars.</summary>
        void Barra(double x, double y, double largura, double altura);
        void Imagem(byte[] imagem, double x, double y, double largura, double altura);
    }

    /// <summary>A printer page, or any System.Drawing surface.</summary>
    public class TelaGdi : ITela
    {
        private readonly Graphics g;

        private readonly float k;

        /// <summary>
        /// Millimetres are turned into points on a printer page, pixels elsewhere: libgdiplus
        /// places text and lines apart under the other units.
        /// </summary>
        public TelaGdi(Graphics g)
        {
            this.g = g;
            k = g.PageUnit == GraphicsUnit.Point ? 72 / 25.4f : g.DpiX / 25.4f;
        }

        public void Texto(string texto, double x, double y, double tamanho, bool negrito = false, bool direita = false)
        {
            using (var fonte = new Font("Arial", (float)tamanho, negrito ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point))
            using (var formato = new StringFormat { Alignment = direita ? StringAlignment.Far : StringAlignment.Near })
                g.DrawString(texto ?? "", fonte, Brushes.Black, (float)x * k, (float)y * k, formato);
        }

        public void Linha(double x1, double y1, double x2, double y2, double espessura = 0.15, bool tracejada = false)
        {
            using (var caneta = new Pen(Color.Black, (float)espessura * k))
            {
                if (tracejada)
                    caneta.DashPattern = new[] { 8f, 6f };
                g.DrawLine(caneta, (float)x1 * k, (float)y1 * k, (float)x2 * k, (float)y2 * k);
            }
        }

        public void Barra(double x, double y, double largura, double altura)
        {
            g.FillRectangle(Brushes.Black, (float)x * k, (float)y * k, (float)largura * k, (float)altura * k);
        }

        public void Imagem(byte[] imagem, double x, double y, double largura, double altura)
        {
            using (var ms = new MemoryStream(imagem))
            using (var img = Image.FromStream(ms))
                g.DrawImage(img, (float)x * k, (float)y * k, (float)largura * k, (float)altura * k);
        }
    }

    /// <summary>A PDF page drawn with PDFsharp.</summary>
    public class TelaPdf : ITela
    {
        private const double Mm = 72 / 25.4;
        private readonly XGraphics g;

        static TelaPdf()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new ResolvedorFontes();
        }

        public TelaPdf(XGraphics g)
        {
            this.g = g;
        }

        public void Texto(string texto, double x, double y, double tamanho, bool negrito = false, bool direita = false)
        {
            var fonte = new XFont("Arial", tamanho, negrito ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            g.DrawString(texto ?? "", fonte, XBrushes.Black, new XPoint(x * Mm, y * Mm), direita ? XStringFormats.TopRight : XStringFormats.TopLeft);
        }

        public void Linha(double x1, double y1, double x2, double y2, double espessura = 0.15, bool tracejada = false)
        {
            var caneta = new XPen(XColors.Black, espessura * Mm);
            if (tracejada)
                caneta.DashStyle = XDashStyle.Dash;
            g.DrawLine(caneta, x1 * Mm, y1 * Mm, x2 * Mm, y2 * Mm);
        }

        public void Barra(double x, double y, double largura, double altura)
        {
            g.DrawRectangle(XBrushes.Black, x * Mm, y * Mm, largura * Mm, altura * Mm);
        }

        public void Imagem(byte[] imagem, double x, double y, double largura, double altura)
        {
            g.DrawImage(XImage.FromStream(new MemoryStream(imagem)), x * Mm, y * Mm, largura * Mm, altura * Mm);
        }
    }

    /// <summary>
    /// Gives PDFsharp the TrueType files of a sans-serif font: Arial on Windows, DejaVu Sans
    /// elsewhere.
    /// </summary>
    public class ResolvedorFontes : IFontResolver
    {
        private static readonly string[] Normal =
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"),
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"
        };

        private static readonly string[] Negrito =
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf"),
            "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf"
        };

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(Array.Find(isBold ? Negrito : Normal, File.Exists));
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }
    }
}
