// STAND-IN: the client of the licence web service (controlelicenca). The service can't be reached
// from here, so this stand-in refuses every request; no licence is ever issued through it.
using System;

namespace BoletoDLL.WSElvodor
{
    /// <summary>Stand-in for the licence web service's client: refuses every request.</summary>
    public class controlelicenca
    {
        public string GerarLicenca(string cnpjSoftHouse, string produto, string cnpjcpf)
        {
            throw new InvalidOperationException("Serviço de licença indisponível (stand-in): pedido de licença recusado.");
        }
    }
}
