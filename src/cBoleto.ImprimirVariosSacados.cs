/*
 * Prints a batch of boletos that share one beneficiary (cedente) and one set of print settings.
 * Each argument that varies per boleto is a list split on ';', and all the lists are aligned by
 * position. After the license check, one BoletoComponent is set up with the bank type and cedente
 * data. The loop then adds one Titulo per entry of the document-number list, reading every other
 * list at the same index. BoletoFastReport, attached as the component's printer, renders the whole
 * batch in a single Imprimir call. Parsing or printing errors inside the try are shown in a
 * message box and give false.
 */
using System;
using System.Windows.Forms;
using BoletoDLL.Boleto;
using BoletoDLL.Core.Extensions;
using BoletoDLL.Boleto.Interfaces;
using BoletoDLL.Boleto.Fastreport;
using System.Web;

namespace BoletoDLL
{
    public partial class cBoleto
    {
    /// <summary>
    /// Returns true once the batch has been printed. Returns false when the license check fails or
    /// when an exception is caught around the loop and the print. Per-title arguments are
    /// ';'-separated lists whose entries line up by position. Cedente data, protest days, fine
    /// percent, instructions and the printer options apply to every title.
    /// </summary>
    public bool ImprimirVariosSacados(int CedenteBanco,
        string CedenteAgencia,
        string CedenteAgDV,
        string CedenteConta,
        string CedenteContaDV,
        string CedenteCarteira,
        string CedenteConvenio,
        string CedenteCNPJ, 
        string CedenteNome,
        string CedenteLogradouro,
        string CedenteNumeroRes,
        string CedenteComplemento,
        string CedenteBairro,
        string CedenteCEP,
        string CedenteCidade,
        string CedenteUF,
        string BoletoNossoNumero,
        string BoletoNumDocumento,
        string BoletoDataDocumento,
        string BoletoVencimento,
        string BoletoValor,
        eTipoImpressao tipoImpressao,
        int diasProtesto,
        double percMulta,
        int diasNaoReceber,
        string valorJurosDia,
        string valorDesconto,
        string SacadoCNPJCPF,
        string SacadoNome,
        string SacadoEndereco,
        string SacadoBairro,
        string SacadoCidade,
        string SacadoCEP,
        string SacadoUF,
        string SacadoEmail,
        string SacadoAvalista,
        string BoletoMensagem,
        string BoletoInstrucao1,
        string BoletoInstrucao2,
        string valorAcrescimo,
        string CedenteEspecie,
        bool ImpressaoDireta,
        string nomeImpressora,
        string BoletoParcelaNumero,
        string BoletoDataMoraJuros,
        string CedenteAceite = "N",
        int BoletoTipoDiasProtesto = 2,
        string LicencaDLL = "",
        string SoftHouseCNPJ = "",
        bool mensagemPadrao = true)
    {
        bool licenca = false;

        // When validaLicenca returns false, the method returns before any component is built, so
        // nothing is printed and no message is shown.
        licenca = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);
        if (licenca == false)
        {
            return false;
        }

        // The entry count of this list sets how many titles are made. Every other split list must
        // have at least as many entries, or indexing in the loop throws and ends in the catch. For
        // example, "10;11" with values "5,00;7,50" yields two titles.
        string[] boletoNumDocumento = BoletoNumDocumento.Split(';');
        string[] boletoNossoNumero = BoletoNossoNumero.Split(';');
        string[] boletoParcelaNumero = BoletoParcelaNumero.Split(';');
        string[] boletoDataDocumento = BoletoDataDocumento.Split(';');
        string[] boletoVencimento = BoletoVencimento.Split(';');
        string[] boletoValor = BoletoValor.Split(';');
        string[] valorJurosAoDia = valorJurosDia.Split(';');
        string[] valorDescontos = valorDesconto.Split(';');
        string[] valorAcrescimos = valorAcrescimo.Split(';');
        string[] dataMoraJuros = BoletoDataMoraJuros.Split(';');
        string[] sacadoCNPJCPF = SacadoCNPJCPF.Split(';');
        string[] sacadoNome = SacadoNome.Split(';');
        string[] sacadoEndereco = SacadoEndereco.Split(';');
        string[] sacadoBairro = SacadoBairro.Split(';');
        string[] sacadoCidade = SacadoCidade.Split(';');
        string[] sacadoCEP= SacadoCEP.Split(';');
        string[] sacadoUF = SacadoUF.Split(';');
        string[] sacadoEmail = SacadoEmail.Split(';');
        string[] sacadoAvalista = SacadoAvalista.Split(';');

            // BFR is attached to the component as its printer below. That is why its layout,
            // folders and print options set later in this method take effect when Imprimir runs.
            BoletoFastReport BFR = new BoletoFastReport();
                                                                                               
            BoletoComponent boleto = new BoletoComponent();

            // Parcelas
            int iParcela = 0;

            // Numero de parcelas
            int iTotal = boletoNumDocumento.Length;

            string sNumDocumento = string.Empty;
            string sNossoNumero = string.Empty;

            // These working variables are reassigned on every loop iteration before use, so the
            // initial values, including DateTime.Now, never reach a title.
            int iNumParcela = 0;

            DateTime datadocto = DateTime.Now;
            DateTime datavenc = DateTime.Now;
            DateTime datamorajuros = DateTime.Now;

            decimal valorBoleto = 0;
            double dbVlrJurosAoDia = 0.0;
            double dbVlrDescontos = 0.0;
            double dbVlrAcrescimos = 0.0;

            string sCnpjCpfSacado = string.Empty;
            string sNomeSacado = string.Empty;
            string sEndSacado = string.Empty;
            string sBairroSacado = string.Empty;
            string sCidadeSacado = string.Empty;
            string sCEPSacado = string.Empty;
            string sUFSacado = string.Empty;
            string sEmailSacado = string.Empty;
            string sAvalistaSacado = string.Empty;

            boleto.BoletoPrinter = BFR;
            boleto.ImprimirMensagemPadrao = mensagemPadrao;

            // The logo folder and the report template folder are both built under apppath, as the
            // "Logos\Colorido\" and "Reports\" subfolders.
            BFR.DirLogo = string.Format(@"{0}\Logos\Colorido\", apppath);
            BFR.FastFileFolder = string.Format(@"{0}\Reports\", apppath);

            // Only the four listed print types set a layout. Any other eTipoImpressao value leaves
            // Layout as it was after BoletoFastReport was constructed.
            if (tipoImpressao == eTipoImpressao.bolCarne)
                BFR.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Carne;

            if (tipoImpressao == eTipoImpressao.bolCompEntrega)
                BFR.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.CompEntrega;

            if (tipoImpressao == eTipoImpressao.bolFatura)
                BFR.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Fatura;

            if (tipoImpressao == eTipoImpressao.bolPadrao)
                BFR.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Normal;

                // Bank codes with no case fall back to BancoDoBrasil, so an unknown code still prints with
                // that bank's rules rather than failing.
                switch (CedenteBanco)
                {
                    case 1:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BancoDoBrasil;
                        break;
                    case 4:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BancoDoNordeste;
                        break;
                    case 21:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Banestes;
                        break;
                    case 33:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Santander;
                        break;
                    case 41:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Banrisul;
                        break;
                    case 70:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BRB;
                        break;
                    case 85:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Ailos;
                        break;
                    case 104:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.CaixaEconomica;
                        break;
                    case 237:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Bradesco;
                        break;
                    case 341:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Itau;
                        break;
                    case 389:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Mercantil;
                        break;
                    case 399:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.HSBC;
                        break;
                    case 422:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Safra;
                        break;
                    case 748:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Sicredi;
                        break;
                    case 756:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Sicoob;
                        break;
                    default:
                        boleto.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BancoDoBrasil;
                        break;
                }

                // Cedente data is set once on the shared component and applies to every title in
                // the batch. Name and address parts are trimmed, while agency, account, CNPJ and
                // CEP are passed as given.
                boleto.Cedente.Agencia = CedenteAgencia;
                boleto.Cedente.AgenciaDigito = CedenteAgDV;
                boleto.Cedente.Conta = CedenteConta;
                boleto.Cedente.ContaDigito = CedenteContaDV;
                boleto.Cedente.Convenio = CedenteConvenio;
                boleto.Cedente.CodigoCedente = CedenteConvenio;
                boleto.Cedente.CNPJCPF = CedenteCNPJ;
                boleto.Cedente.Nome = CedenteNome.Trim();

                boleto.Cedente.Logradouro = CedenteLogradouro.Trim();
                boleto.Cedente.NumeroRes = CedenteNumeroRes.Trim();
                boleto.Cedente.Complemento = CedenteComplemento.Trim();
                boleto.Cedente.Bairro = CedenteBairro.Trim();
                boleto.Cedente.CEP = CedenteCEP;
                boleto.Cedente.Cidade = CedenteCidade.Trim();
                boleto.Cedente.UF = CedenteUF.Trim();
                boleto.Cedente.CaracTitulo = BoletoDLL.Boleto.Enums.CaracTitulo.Simples;
                boleto.Cedente.ResponEmissao = BoletoDLL.Boleto.Enums.ResponEmissao.Cedente;
                boleto.Cedente.TipoDocumento = BoletoDLL.Boleto.Enums.TipoDocumento.Escritural;

                // A value whose OnlyNumbers result has 11 characters is treated as an individual's
                // CPF. Any other length, including a 14-character CNPJ or malformed input, is
                // treated as a company.
                if (CedenteCNPJ.OnlyNumbers().Length == 11)
                    boleto.Cedente.TipoInscricao = BoletoDLL.Boleto.Enums.PessoaCedente.PessoaFisica;
                else
                    boleto.Cedente.TipoInscricao = BoletoDLL.Boleto.Enums.PessoaCedente.PessoaJuridica;

                // For bank 1 the carteira argument carries two values. Right(3) goes to
                // Modalidade, and Left(2) replaces CedenteCarteira, which every title then
                // receives as its Carteira.
                if (CedenteBanco == 1)
                {
                    boleto.Cedente.Modalidade = CedenteCarteira.Right(3);
                    CedenteCarteira = CedenteCarteira.Left(2);
                }
                if (CedenteBanco == 399)
                {
                    boleto.Cedente.CodigoCedente = CedenteConvenio;
                }
                if (CedenteBanco == 748)
                {
                    boleto.Cedente.Modalidade = CedenteCarteira;
                }
                if (CedenteBanco == 756)
                {
                    // For Sicoob, a carteira longer than two characters is split. Right(2) becomes
                    // Modalidade, and Left(2) goes through Int16 and back to text, so "01" becomes
                    // "1". A non-numeric prefix throws FormatException here, before the try, so
                    // the exception reaches the caller and no message box appears. A carteira of
                    // two characters or fewer keeps its value and gets Modalidade "01".
                    if (CedenteCarteira.Length > 2)
                    {
                        boleto.Cedente.Modalidade = CedenteCarteira.Right(2);
                        CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                    }
                    else
                    {
                        boleto.Cedente.Modalidade = "01";
                    }
                }
         
                try
                {
                    iTotal = boletoNumDocumento.Length;

                    for (int i = 0; i < boletoNumDocumento.Length; i++)
                    {
                        sNumDocumento = boletoNumDocumento[i];
                        sNossoNumero = boletoNossoNumero[i];
                        iNumParcela = Convert.ToInt16(boletoParcelaNumero[i]);
                        datadocto = Convert.ToDateTime(boletoDataDocumento[i]);
                        datavenc = Convert.ToDateTime(boletoVencimento[i]);
                        valorBoleto = Convert.ToDecimal(boletoValor[i]);
                        
                        // When the license string is "teste" in any letter case, every title's
                        // document value is forced to 1.00, whatever the value list holds.
                        if (LicencaDLL.ToUpper() == "teste".ToUpper())
                        {
                            valorBoleto = 1.00m;
                        }

                        dbVlrJurosAoDia = Convert.ToDouble(valorJurosAoDia[i]);
                        dbVlrDescontos = Convert.ToDouble(valorDescontos[i]);
                        dbVlrAcrescimos = Convert.ToDouble(valorAcrescimos[i]);
                        datamorajuros = Convert.ToDateTime(dataMoraJuros[i]);

                        sCnpjCpfSacado = sacadoCNPJCPF[i];
                        sNomeSacado = sacadoNome[i];
                        sEndSacado = sacadoEndereco[i];
                        sBairroSacado = sacadoBairro[i];
                        sCidadeSacado = sacadoCidade[i];
                        sCEPSacado = sacadoCEP[i];
                        sUFSacado = sacadoUF[i];
                        sEmailSacado = sacadoEmail[i];
                        sAvalistaSacado = sacadoAvalista[i];

                        // Each iteration fills a fresh Titulo returned by CriarTituloNaLista.
                        // Nothing is printed inside the loop; the single Imprimir call after it
                        // outputs all of them.
                        BoletoDLL.Boleto.Titulo titulo = boleto.CriarTituloNaLista();

                        // Dados do Sacado
                        if (sCnpjCpfSacado.OnlyNumbers().Length == 11)
                            titulo.Sacado.Pessoa = BoletoDLL.Boleto.Enums.Pessoa.Fisica;
                        else
                            titulo.Sacado.Pessoa = BoletoDLL.Boleto.Enums.Pessoa.Juridica;

                        titulo.Sacado.NomeSacado = sNomeSacado.Trim();
                        titulo.Sacado.CNPJCPF = sCnpjCpfSacado.Trim();
                        titulo.Sacado.Email = sEmailSacado.Trim();
                        titulo.Sacado.Logradouro = sEndSacado.Trim();
                        // The payer's address arrives as a single string in Logradouro, so number
                        // and complement are set to empty.
                        titulo.Sacado.Numero = "";
                        titulo.Sacado.Complemento = "";
                        titulo.Sacado.Bairro = sBairroSacado.Trim();
                        titulo.Sacado.Cidade = sCidadeSacado.Trim();
                        titulo.Sacado.UF = sUFSacado.Trim();
                        titulo.Sacado.CEP = sCEPSacado.Trim();
                        titulo.Sacado.Avalista = sAvalistaSacado.Trim();

                        // The default payment-place text uses boleto.Banco.Nome, which follows the
                        // TipoCobranca chosen in the switch. Banks 104, 341, 399, 748 and 756
                        // replace it with fixed text.
                        titulo.LocalPagamento = "Pagar preferêncialmente nas agências do" + " " + boleto.Banco.Nome.Trim();
                        if (CedenteBanco == 104)
                        {
                            titulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ O VALOR LIMITE";
                        }
                        else if (CedenteBanco == 341)
                        {
                            titulo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                        }
                        else if (CedenteBanco == 399)
                        {
                            titulo.LocalPagamento = "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                        }
                        else if (CedenteBanco == 748)
                        {
                            titulo.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                        }
                        else if (CedenteBanco == 756)
                        {
                            titulo.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";
                        }

                        titulo.EspecieDoc = CedenteEspecie;
                        titulo.EspecieMod = "R$";
                        iParcela = iParcela + 1;
                        // Parcela is the caller's number for this entry, and TotalParcelas is the
                        // entry count of the batch. For example, entries numbered 4;5;6 print as
                        // parcels 4, 5 and 6 of 3.
                        titulo.Parcela = iNumParcela;
                        titulo.TotalParcelas = iTotal;
                        // Only the exact string "N" gives Nao. "n", "" or any other value gives
                        // Sim.
                        if (CedenteAceite == "N")
                            titulo.Aceite = BoletoDLL.Boleto.Enums.AceiteTitulo.Nao;
                        else
                            titulo.Aceite = BoletoDLL.Boleto.Enums.AceiteTitulo.Sim;

                        titulo.Carteira = CedenteCarteira;

                        // When the bank reports a maximum nosso número length above zero, the
                        // trimmed value is passed through ZeroFill with that length. Otherwise it
                        // is used trimmed as is.
                        if (titulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                        {
                            titulo.NossoNumero = sNossoNumero.Trim().ZeroFill(titulo.Parent.Banco.TamanhoMaximoNossoNum);
                        }
                        else
                        {
                            titulo.NossoNumero = sNossoNumero.Trim();
                        }

                        // For bank 1 with carteira "11", this overrides the previous step with
                        // ZeroFill(5). The length test reads the untrimmed value.
                        if (CedenteBanco == 1 && CedenteCarteira == "11" && sNossoNumero.Length < 5)
                        {
                            titulo.NossoNumero = sNossoNumero.Trim().ZeroFill(5);
                        }

                        // Modalidade lives on the shared cedente, not the title. Once one
                        // 17-character nosso número sets it to "21", it stays "21" for the later
                        // titles and for the final print.
                        if (CedenteBanco == 1 && sNossoNumero.Length == 17)
                        {
                            boleto.Cedente.Modalidade = "21";
                        }

                        titulo.NumeroDocumento = sNumDocumento.Trim();
                        titulo.SeuNumero = sNumDocumento.Trim();
                        titulo.ValorDocumento = valorBoleto;
                        // Surcharge, daily interest and discount were parsed as double and are
                        // converted to decimal for the title. The abatement is fixed at zero.
                        titulo.ValorDespesaCobranca = Convert.ToDecimal(dbVlrAcrescimos);
                        titulo.ValorMoraJuros = Convert.ToDecimal(dbVlrJurosAoDia);
                        titulo.ValorDesconto = Convert.ToDecimal(dbVlrDescontos);
                        titulo.ValorAbatimento = 0;
                        titulo.PercentualMulta = Convert.ToDecimal(percMulta);
                        titulo.DataDocumento = datadocto;
                        titulo.DataProcessamento = DateTime.Now;
                        titulo.Vencimento = datavenc;
                        titulo.DataMoraJuros = datamorajuros;
                        // Discount and abatement dates are both tied to the due date. The interest
                        // date comes from its own list.
                        titulo.DataDesconto = datavenc;
                        titulo.DataAbatimento = datavenc;
                        titulo.DiasNaoReceber = diasNaoReceber;

                        // Protest is set only when diasProtesto is positive and the day type is
                        // below 3. The date is the due date plus diasProtesto, so due on the 10th
                        // with 5 days gives the 15th. Type 1 counts calendar days; 2, the default,
                        // and any value below 1 count business days. Type 3 or higher leaves
                        // protest fields untouched.
                        if ((diasProtesto > 0) & (BoletoTipoDiasProtesto < 3))
                        {
                            titulo.DataProtesto = datavenc.AddDays(diasProtesto);
                            if (BoletoTipoDiasProtesto == 1)
                            {
                                titulo.TipoDiasProtesto = BoletoDLL.Boleto.Enums.TipoDiasIntrucao.Corridos;
                            }
                            else
                            {
                                titulo.TipoDiasProtesto = BoletoDLL.Boleto.Enums.TipoDiasIntrucao.Uteis;
                            }
                        }

                        // ************ Corpo do Boleto ********************
                        titulo.TextoLivre = BoletoMensagem;
                        // Each instruction is added to Mensagem only when it is non-empty.
                        // Instrucao1 and Instrucao2 are still assigned below even when empty.
                        if (BoletoInstrucao1.Length > 0)
                        {
                            titulo.Mensagem.Add(BoletoInstrucao1);
                        }
                        if (BoletoInstrucao2.Length > 0)
                        {
                            titulo.Mensagem.Add(BoletoInstrucao2);
                        }
                        titulo.Instrucao1 = BoletoInstrucao1;
                        titulo.Instrucao2 = BoletoInstrucao2;
                    }


                    // These report settings are applied after all titles exist but before
                    // Imprimir, which is when BFR uses them.
                    BFR.SoftwareHouse = "CaldeNix - Componente de Emissão de Boleto Bancário";

                    BFR.MostrarPreview = true;
                    // Direct printing turns off both preview and printer setup and sends output to
                    // the named printer. Otherwise the preview stays on and the setup flag is not
                    // touched here.
                    if (ImpressaoDireta)
                    {
                        BFR.MostrarPreview = false;
                        BFR.MostrarSetup = false;
                        BFR.NomeImpressora = nomeImpressora;
                    }
                    BFR.NumCopias = 1;
                    // One call prints every title added in the loop, in the order they were
                    // created.
                    boleto.Imprimir();
                }
                catch (Exception ex)
                {
                    // Any exception from the loop or from printing is reported with its message in
                    // a warning box. The method then returns false, so a batch fails as a whole
                    // and nothing is printed.
                    MessageBox.Show(string.Format("Erro - BoletoImprimirSacados.\r\n{0}\r\n", ex.Message), "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
               

            // Reached only after Imprimir returns without an exception.
            return true;
    }
}
}
