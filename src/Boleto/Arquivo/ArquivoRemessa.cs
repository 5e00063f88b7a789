namespace BoletoDLL.Boleto.Arquivo
{
    /// <summary>
    /// Writes the remittance file of a component's titles.
    /// </summary>
    public abstract class ArquivoRemessa
    {
    }
}
