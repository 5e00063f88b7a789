namespace BoletoDLL.Boleto.Printer
{
    /// <summary>
    /// Draws the slips of a component's titles.
    /// </summary>
    public class DesenhoBoleto
    {
    }
}
