/*
 * Tests cBoleto.EnviaEmail end to end against a real SMTP server started as a python3 process. The
 * server's Mailbox handler stores each received message as a file in a maildir folder. The success
 * test reads that stored raw message back and uses Corpo to pull out its MIME parts, checking the
 * subject, the Cc header, the body text, the PDF part and the attached file. The failure test
 * points the same call at a port where nothing listens and expects an ACBrException that names the
 * step being run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BoletoDLL;
using BoletoDLL.Core.Exceptions;
using Xunit;

namespace BoletoDLL.Tests
{
    public class EmailTests
    {
        private static bool EnviaEmail(int porta, string cc, string anexos)
        {
            return new cBoleto().EnviaEmail(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa de Teste", "Rua A", "1", "",
                "Centro", "01001-000", "Sao Paulo", "SP", "123;124", "NF-1;NF-2", "01/12/2026;01/12/2026", "10/01/2027;10/02/2027", "150,00;150,00",
                cBoleto.eTipoImpressao.bolPadrao, 0, 0, 0, "0;0", "0;0", "12345678909", "Jose da Silva", "Rua B, 2", "Jardim", "Campinas",
                "13000-000", "SP", "jose@cliente.example", "", "", "", "", "0;0", "DM", "127.0.0.1", porta, "", "", "cobranca@empresa.example",
                "Seus boletos", "Prezado cliente,|Seguem os boletos de dezembro.", false, cc, anexos, BoletoParcelaNumero: "1;2", LicencaDLL: "teste");
        }

        private static int PortaLivre()
        {
            // Binding to port 0 lets the operating system pick an unused port; the listener is
            // stopped again so that the port is free for the caller.
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            var porta = ((IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            return porta;
        }

        [Fact]
        public void EnviaEmail_entrega_a_mensagem_com_os_boletos_em_PDF_a_copia_e_o_anexo()
        {
            // A fresh folder per run ensures the Single() call below sees only this run's message.
            var caixa = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The file name must stay "pedido.txt", because Corpo locates the attachment part by
            // that name.
            var anexo = Path.Combine(Path.GetTempPath(), "pedido.txt");
            File.WriteAllText(anexo, "pedido 42");
            var porta = PortaLivre();
            using (var servidor = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m aiosmtpd -n -l 127.0.0.1:" + porta + " -c aiosmtpd.handlers.Mailbox " + caixa) { UseShellExecute = false }))
            {
                try
                {
                    // Waits up to 50 × 200 ms = 10 s for the maildir "new" folder as a sign that
                    // the server has started, then 500 ms more so it is listening.
                    for (int i = 0; i < 50 && !Directory.Exists(Path.Combine(caixa, "new")); i++)
                        Thread.Sleep(200);
                    Thread.Sleep(500);

                    // The attachment list ends with ';', the same separator used for the other
                    // list arguments.
                    Assert.True(EnviaEmail(porta, "gerente@empresa.example", anexo + ";"));
                }
                finally
                {
                    // Killing the server in finally keeps it from outliving a failed send; the
                    // message is already on disk by then.
                    servidor.Kill();
                }
            }

            var mensagem = File.ReadAllText(Directory.GetFiles(Path.Combine(caixa, "new")).Single());
            Assert.Contains("Subject: Seus boletos", mensagem);
            // Only the Cc header line is searched, matched case-insensitively, so the address must
            // appear there and not merely in the body.
            Assert.Contains("gerente@empresa.example", mensagem.Split('\n').Single(l => l.StartsWith("Cc:", StringComparison.OrdinalIgnoreCase)));
            Assert.Contains("Prezado cliente,\r\nSeguem os boletos de dezembro.", Corpo(mensagem, "text/plain"));
            Assert.StartsWith("%PDF", Corpo(mensagem, "application/pdf"));
            Assert.Equal("pedido 42", Corpo(mensagem, "pedido.txt"));
        }

        /// <summary>The decoded content of the first MIME part whose headers mention the marker.</summary>
        private static string Corpo(string mensagem, string marcador)
        {
            // If the marker is absent, inicio is -1 and the next IndexOf throws
            // ArgumentOutOfRangeException.
            var inicio = mensagem.IndexOf(marcador, StringComparison.Ordinal);
            // The stored file uses LF line endings, so a part's headers end at the first blank
            // line "\n\n" after the marker; the body starts just past it.
            var corpo = mensagem.IndexOf("\n\n", inicio, StringComparison.Ordinal) + 2;
            var cabecalho = mensagem.Substring(inicio, corpo - inicio);
            // The part ends at the next line starting with "--", the MIME boundary.
            var fim = mensagem.IndexOf("\n--", corpo, StringComparison.Ordinal);
            // LF is turned back into CRLF so that quoted-printable soft breaks match and text
            // compares with CRLF.
            var texto = mensagem.Substring(corpo, fim - corpo).Replace("\n", "\r\n");
            if (cabecalho.Contains("base64"))
                return Encoding.UTF8.GetString(Convert.FromBase64String(texto));
            if (cabecalho.Contains("quoted-printable"))
                return texto.Replace("=\r\n", "").Replace("=0D=0A", "\r\n").Replace("=2C", ",");
            return texto;
        }

        [Fact]
        public void EnviaEmail_a_servidor_inalcancavel_relata_o_passo()
        {
            // PortaLivre returns a port that was just released, so the connection is refused; null
            // is passed for both the Cc and the attachments.
            var ex = Assert.Throws<ACBrException>(() => EnviaEmail(PortaLivre(), null, null));
            Assert.Contains("Processando: Enviando o Email", ex.Message);
        }
    }
}
