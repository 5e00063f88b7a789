using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using BoletoDLL.Boleto.Arquivo;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Interfaces;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// Holds one beneficiary, its bank and a list of titles, and hands them to the printer, the
    /// mail and the remittance writers.
    /// </summary>
    public class BoletoComponent
    {
        private IBoletoPrinter boletoPrinter;

        public BoletoComponent()
        {
            Banco = new Banco(this);
        }

        public Banco Banco { get; }
        public Cedente Cedente { get; } = new Cedente();
        public List<Titulo> Titulos { get; } = new List<Titulo>();
        public bool ImprimirMensagemPadrao { get; set; } = true;

        public string DirArqRemessa { get; set; } = "";
        public string NomeArqRemessa { get; set; } = "";
        public DateTime DataArquivo { get; set; } = DateTime.Now;
        public LayoutRemessa LayoutRemessa { get; set; } = LayoutRemessa.CNAB240;
        public int NumeroArquivo { get; set; }

        /// <summary>The printer of this component's titles; assigning it joins the two.</summary>
        public IBoletoPrinter BoletoPrinter
        {
            get { return boletoPrinter; }
            set
            {
                boletoPrinter = value;
                if (value != null)
                    value.Parent = this;
            }
        }

        /// <summary>Adds a new title to the list and returns it.</summary>
        public Titulo CriarTituloNaLista()
        {
            var titulo = new Titulo(this);
            Titulos.Add(titulo);
            return titulo;
        }

        /// <summary>Prints every title through the printer.</summary>
        public void Imprimir()
        {
            BoletoPrinter.Imprimir();
        }

        /// <summary>
        /// Sends one e-mail from "de" (shown with nomeRemetente) to the payer's address "para",
        /// with copies to cc, the subject, the body made of the message lines, the slips of all
        /// titles as a PDF made by the printer when enviarBoletos is true, and the files named in
        /// anexos (empty names skipped). Sending completes before this returns (the callers pass
        /// aguardarEnvio true), so a failure reaches the caller.
        /// </summary>
        public void EnviarEmail(string smtpHost, int smtpPort, string smtpUser, string smtpPasswd, string de, string para,
            string assunto, string[] mensagem, bool ssl, bool enviarBoletos, string[] cc, string[] anexos,
            bool pedeConfirmacao, bool aguardarEnvio, string nomeRemetente, bool tls)
        {
            using (var email = new MailMessage())
            using (var cliente = new SmtpClient(smtpHost, smtpPort))
            {
                email.From = new MailAddress(de, nomeRemetente);
                email.To.Add(para);
                foreach (var copia in cc ?? new string[0])
                    if (copia.Trim().Length > 0)
                        email.CC.Add(copia.Trim());
                email.Subject = assunto;
                email.Body = string.Join("\r\n", mensagem ?? new string[0]);
                if (pedeConfirmacao)
                    email.Headers.Add("Disposition-Notification-To", de);

                if (enviarBoletos)
                {
                    var pdf = new MemoryStream();
                    BoletoPrinter.GerarPDF(pdf);
                    pdf.Position = 0;
                    email.Attachments.Add(new Attachment(pdf, "boletos.pdf", "application/pdf"));
                }
                foreach (var anexo in anexos ?? new string[0])
                    if (anexo.Trim().Length > 0)
                        email.Attachments.Add(new Attachment(anexo.Trim()));

                cliente.EnableSsl = ssl || tls;
                if (!string.IsNullOrEmpty(smtpUser))
                    cliente.Credentials = new NetworkCredential(smtpUser, smtpPasswd);
                cliente.Send(email);
            }
        }

        /// <summary>
        /// Writes the remittance file of every title to DirArqRemessa + NomeArqRemessa, making
        /// the folder when it is missing; with no name given, picks one (CBddMMnn.REM) and leaves
        /// it in NomeArqRemessa.
        /// </summary>
        public void GerarRemessa(int numeroRemessa)
        {
            var arquivo = ArquivoRemessa.Criar(this);
            if (string.IsNullOrEmpty(NomeArqRemessa))
                NomeArqRemessa = "CB" + DataArquivo.ToString("ddMM") + (numeroRemessa % 100).ToString("00") + ".REM";
            Directory.CreateDirectory(DirArqRemessa);
            var linhas = arquivo.Linhas(numeroRemessa);
            File.WriteAllText(DirArqRemessa + NomeArqRemessa, string.Join("\r\n", linhas) + "\r\n", Encoding.ASCII);
        }
    }
}
