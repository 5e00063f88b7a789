using System;
using System.IO;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Interfaces;

namespace BoletoDLL.Boleto.Fastreport
{
    /// <summary>
    /// The printer of a component's slips: preview or printer, PDF file and HTML file.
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

        public void Imprimir()
        {
            throw new NotImplementedException();
        }

        public void GerarPDF(Stream destino)
        {
            throw new NotImplementedException();
        }

        public void GerarPDF()
        {
            throw new NotImplementedException();
        }

        public void GerarHTML()
        {
            throw new NotImplementedException();
        }
    }
}
