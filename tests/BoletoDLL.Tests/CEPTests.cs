/*
 * Runs postal-code lookups through the process-wide .NET web proxy aimed at a local Python server
 * script: one code must be found with its street, district, city and state, another refused with a
 * message and a blank street.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BoletoDLL;
using Xunit;

namespace BoletoDLL.Tests
{
    public class CEPTests
    {
        [Fact]
        public void BuscaCEP_pelo_servico_substituto_acha_um_CEP_e_recusa_outro()
        {
            // Port 0 lets the system choose a free port, released again so the script can bind it.
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            var porta = ((IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            var raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            var servidor = Process.Start(new ProcessStartInfo("python3", Path.Combine(raiz, "stubs/cep/servidor_cep.py") + " " + porta) { UseShellExecute = false });
            var proxyAnterior = WebRequest.DefaultWebProxy;
            try
            {
                // Waits up to 50 × 200 ms for the server to accept; if it never does, the loop
                // ends quietly and the lookups fail.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", porta).Close(); break; }
                    catch (SocketException) { Thread.Sleep(200); }
                }
                // the .NET proxy setting, as system.net/defaultProxy in a calling program's .config gives it
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + porta);

                var cep = new CEP();
                Assert.True(cep.BuscaCEP("01001-000"));
                Assert.Equal("Praça da Sé", cep.retCEP.Logradouro);
                Assert.Equal("Sé", cep.retCEP.Bairro);
                Assert.Equal("São Paulo", cep.retCEP.Cidade);
                Assert.Equal("SP", cep.retCEP.UF);

                Assert.False(cep.BuscaCEP("99999-999"));
                Assert.Equal("CEP não encontrado", cep.retCEP.Retorno);
                Assert.Equal("", cep.retCEP.Logradouro.Trim());
            }
            finally
            {
                // Restores the shared proxy and stops the server even when an assertion fails.
                WebRequest.DefaultWebProxy = proxyAnterior;
                servidor.Kill();
            }
        }
    }
}
