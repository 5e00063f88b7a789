using System;
using System.Collections.Generic;
using System.IO;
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

        public void EnviarEmail(string smtpHost, int smtpPort, string smtpUser, string smtpPasswd, string de, string para,
            string assunto, string[] mensagem, bool ssl, bool enviarBoletos, string[] cc, string[] anexos,
            bool pedeConfirmacao, bool aguardarEnvio, string nomeRemetente, bool tls)
        {
            throw new NotImplementedException();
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
