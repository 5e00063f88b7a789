using System.IO;

namespace BoletoDLL.Boleto.Interfaces
{
    /// <summary>
    /// What a component asks of its printer: the slips of all its titles on paper or as a PDF.
    /// </summary>
    public interface IBoletoPrinter
    {
        /// <summary>The component whose titles are printed; set when the printer is assigned.</summary>
        BoletoComponent Parent { get; set; }

        /// <summary>Prints the slips, in a preview window or straight to the printer.</summary>
        void Imprimir();

        /// <summary>Writes the slips as a PDF document into the stream.</summary>
        void GerarPDF(Stream destino);
    }
}
