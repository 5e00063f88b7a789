/*
 * Builds a bank collection remittance file from one cedente and a batch of titles whose per-title
 * values arrive as semicolon-separated lists. RemessaGerar first checks the licence, then splits
 * each list parameter on ';'. It configures a BoletoComponent with a FastReport printer, the bank
 * type and the cedente data. It then creates one Titulo per entry of BoletoNumDocumento, calls
 * GerarRemessa and returns the file name through the out parameter. Per-title lists are read by
 * the same position, so every list must have at least as many entries as the document-number list.
 */
using System;
using System.IO;
using System.Windows.Forms;

using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Interfaces;
using BoletoDLL.Boleto.Fastreport;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL
{
    public partial class cBoleto
    {
        #region Boleto - Metodos - Geração

        /// <summary>
        /// Returns true only after GerarRemessa completes. It returns false, with NomeArquivo
        /// empty, when the licence check fails or any step inside the try block throws. Scalar
        /// arguments such as percMulta, diasProtesto, CedenteEspecie, the message and both
        /// instructions apply to every title in the batch.
        /// </summary>
        public Boolean RemessaGerar(int CedenteBanco, String CedenteAgencia, String CedenteAgDV,
                                       String CedenteConta, String CedenteContaDV, String CedenteCarteira,
                                       String CedenteConvenio, String CedenteCNPJ, String CedenteNome,
                                       String CedenteLogradouro, String CedenteNumeroRes, String CedenteComplemento,
                                       String CedenteBairro, String CedenteCEP, String CedenteCidade,
                                       String CedenteUF,
                                       String BoletoNossoNumero, String BoletoNumDocumento,
                                       String BoletoDataDocumento, String BoletoVencimento,
                                       String BoletoValor, eTipoImpressao tipoImpressao, int diasProtesto,
                                       double percMulta, int diasNaoReceber, String valorJurosDia,
                                       String valorDesconto, String SacadoCNPJCPF, String SacadoNome,
                                       String SacadoEndereco, String SacadoBairro, String SacadoCidade,
                                       String SacadoCEP, String SacadoUF, String SacadoEmail, String SacadoAvalista, 
                                       String BoletoMensagem, String BoletoInstrucao1, String BoletoInstrucao2, 
                                       String valorAcrescimo, String CedenteEspecie, eLayoutRemessa cnab, int RemessaNumero,
                                       String DiretorioArquivo, out String NomeArquivo, String BoletoParcelaNumero,
                                       String BoletoDataMoraJuros, String CedenteAceite = "N",
                                       int BoletoTipoDiasProtesto = 2, String CedenteBancoEmiteBoleto = "N",
                                       String CedenteLeaiuteArquivo = "081", String CedenteLeiauteLote = "040", String LicencaDLL = "",
                                       String SoftHouseCNPJ = "", Boolean semMSG = false)
        {
            string DirDestino = string.Empty;
            string nomeArquivo = string.Empty;
            Boolean HabilitarBoleto = false;

            // The licence is checked before any parsing or folder handling, so a refused licence
            // produces no file at all.
            HabilitarBoleto = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);
            if (!HabilitarBoleto)
            {
                NomeArquivo = "";
                return false;
            }
            
            #region Sub Variaveis

            // Each list yields one entry per title, indexed by the loop counter. If, for example,
            // the document list is "A;B" and the nosso numero list is "1", the second pass throws
            // IndexOutOfRangeException, which the catch block below turns into false.
            string[] ArrDoc = BoletoNumDocumento.Split(';');
            string[] ArrNN = BoletoNossoNumero.Split(';');
            string[] ArrParcela = BoletoParcelaNumero.Split(';');
            string[] ArrDtDoc = BoletoDataDocumento.Split(';');
            string[] ArrDtVenc = BoletoVencimento.Split(';');
            string[] ArrVlBoleto = BoletoValor.Split(';');
            string[] ArrValorJurosDia = valorJurosDia.Split(';');
            string[] ArrValorDesconto = valorDesconto.Split(';');
            string[] ArrValorAcrescimo = valorAcrescimo.Split(';');
            string[] ArrDtJurosMora = BoletoDataMoraJuros.Split(';');

            string[] ArrCNPJCPF = SacadoCNPJCPF.Split(';');
            string[] ArrSacado = SacadoNome.Split(';');
            string[] ArrEnder = SacadoEndereco.Split(';');
            string[] ArrBairro = SacadoBairro.Split(';');
            string[] ArrCidade = SacadoCidade.Split(';');
            string[] ArrUF = SacadoUF.Split(';');
            string[] ArrCEP = SacadoCEP.Split(';');
            string[] ArrEmail = SacadoEmail.Split(';');
            string[] ArrAvalista = SacadoAvalista.Split(';');

            #endregion

            #region BoletoDLL.Boleto.BoletoComponent

            BoletoDLL.Boleto.Fastreport.BoletoFastReport boletoFastReport = new BoletoFastReport();
            BoletoDLL.Boleto.BoletoComponent boletoGeraDoc = new BoletoDLL.Boleto.BoletoComponent();

            // ParcelaTot is the number of entries in the document list, and every title gets it as
            // TotalParcelas.
            int Parcela = 0;
            int ParcelaTot = ArrDoc.Length;
            string boletoNumDocumento = string.Empty;
            string boletoNossoNum = string.Empty;
            int boletoParcela = 0;
            // These starting values are placeholders; every pass of the loop overwrites them
            // before use.
            DateTime boletoDtDoc = DateTime.Now;
            DateTime boletoDtVenc = DateTime.Now;
            DateTime boletoJurosMora = DateTime.Now;
            decimal boletoValor = 0.00M;
            double boletoJurosDia = 0.00;
            double boletoDesconto = 0.00;
            double boletoAcrescimo = 0.00;

            string SacadoCpfCnpj = string.Empty;
            string SacadoNomeBol = string.Empty;
            string SacadoEnderecoBol = string.Empty;
            string SacadoBairroBol = string.Empty;
            string SacadoCidadeBol = string.Empty;
            string SacadoUFBol = string.Empty;
            string SacadoCEPBol = string.Empty;
            string SacadoEmailBol = string.Empty;
            string SacadoAvaBol = string.Empty;

            // Example: "C:\Dados\arq.rem" gives the folder "C:\Dados" and the name "arq.rem".
            // "C:\Dados\" gives "C:\Dados" and an empty name, so the Remessa subfolder rule below
            // applies; so does an existing "C:\Dados", which gets the separator first. A bare
            // "arq.rem" is written in the current folder.
            if (Directory.Exists(DiretorioArquivo))
                DiretorioArquivo += Path.DirectorySeparatorChar;
            DirDestino = Path.GetDirectoryName(DiretorioArquivo);
            if (DirDestino == string.Empty)
                DirDestino = ".";
            nomeArquivo = Path.GetFileName(DiretorioArquivo);

            // When the path names a file, its folder is used as is. Otherwise a Remessa subfolder
            // is added, unless "Remessa" already occurs at a position above zero. IndexOf here is
            // case-sensitive, so "C:\Dados\Remessa" is kept while "C:\Dados\remessa" becomes
            // "C:\Dados\remessa\Remessa\". A folder whose path starts with "Remessa" also gets the
            // subfolder.
            if (nomeArquivo != string.Empty)
            {
                // The trailing backslash is literal, not Path.DirectorySeparatorChar, and
                // DirArqRemessa is later joined directly with the file name in the success
                // message.
                boletoGeraDoc.DirArqRemessa = string.Format("{0}\\", DirDestino);
            }
            else
            {
                if(DirDestino.IndexOf("Remessa") > 0)
                    boletoGeraDoc.DirArqRemessa = string.Format("{0}\\", DirDestino);
                else
                    boletoGeraDoc.DirArqRemessa = string.Format("{0}\\Remessa\\", DirDestino);
            }
            // The component prints through this FastReport instance, so the logo and template
            // folders set below on boletoFastReport are the ones it uses.
            boletoGeraDoc.BoletoPrinter = boletoFastReport;
            boletoGeraDoc.ImprimirMensagemPadrao = true;

            // Logos and report templates are looked up under apppath, not under the remittance
            // folder.
            boletoFastReport.DirLogo = string.Format("{0}\\Logos\\Colorido\\", apppath);
            boletoFastReport.FastFileFolder = string.Format("{0}\\Reports\\", apppath);

            // A tipoImpressao that matches none of these four values leaves Layout at the
            // BoletoFastReport default.
            if (tipoImpressao == eTipoImpressao.bolCarne)
            {
                boletoFastReport.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Carne;
            }
            if (tipoImpressao == eTipoImpressao.bolCompEntrega)
            {
                boletoFastReport.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.CompEntrega;
            }
            if (tipoImpressao == eTipoImpressao.bolFatura)
            {
                boletoFastReport.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Fatura;
            }
            if (tipoImpressao == eTipoImpressao.bolPadrao)
            {
                boletoFastReport.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Normal;
            }

            // An unlisted bank code falls back to the same collection type as code 1. The later
            // checks still compare the raw CedenteBanco number, though, so such a code skips the
            // code-1 carteira and nosso numero rules.
            switch (CedenteBanco)
            {
                case 1:
                    //1 - Banco do Brasil
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BancoDoBrasil;
                    break;
                case 4:
                    //4 - Banco do Norte
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BancoDoNordeste;
                    break;
                case 21:
                    //21 - Banestes
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Banestes;
                    break;
                case 33:
                    //33 - Banco do Santander
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Santander;
                    break;
                case 41:
                    //41 - Banco do RS
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Banrisul;
                    break;
                case 70:
                    //70 - Banco do Brasília
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BRB;
                    break;
                case 85:
                    //85 - Viacredi
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Ailos;
                    break;
                case 104:
                    //104 - Caixa Econômica
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.CaixaEconomica;
                    break;
                case 237:
                    //237 - Bradesco
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Bradesco;
                    break;
                case 341:
                    //341 - Itaú
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Itau;
                    break;
                case 389:
                    //389 - Mercantil do Brasil
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Mercantil;
                    break;
                case 399:
                    //399 - HSBC
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.HSBC;
                    break;
                case 422:
                    //422 - Banco Safra
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Safra;
                    break;
                case 748:
                    //748 - Sicredi
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Sicredi;
                    break;
                case 756:
                    //756-Sicoob
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.Sicoob;
                    break;
                default:
                    //Codigo 1- Banco do Brasil
                    boletoGeraDoc.Banco.TipoCobranca = BoletoDLL.Boleto.Enums.TipoCobranca.BancoDoBrasil;
                    break;
            }

            // The convenio is written both as Convenio and as CodigoCedente, for every bank.
            boletoGeraDoc.Cedente.Agencia = CedenteAgencia;
            boletoGeraDoc.Cedente.AgenciaDigito = CedenteAgDV;
            boletoGeraDoc.Cedente.Conta = CedenteConta;
            boletoGeraDoc.Cedente.ContaDigito = CedenteContaDV;
            boletoGeraDoc.Cedente.Convenio = CedenteConvenio;
            boletoGeraDoc.Cedente.CodigoCedente = CedenteConvenio;
            boletoGeraDoc.Cedente.CNPJCPF = CedenteCNPJ;
            // Text fields that appear on the document are trimmed and passed through RemoveCe;
            // number, CEP and UF are only trimmed.
            boletoGeraDoc.Cedente.Nome = CedenteNome.Trim().RemoveCe();
            boletoGeraDoc.Cedente.Logradouro = CedenteLogradouro.Trim().RemoveCe();
            boletoGeraDoc.Cedente.NumeroRes = CedenteNumeroRes.Trim();
            boletoGeraDoc.Cedente.Complemento = CedenteComplemento.Trim().RemoveCe();
            boletoGeraDoc.Cedente.Bairro = CedenteBairro.Trim().RemoveCe();
            boletoGeraDoc.Cedente.CEP = CedenteCEP.Trim();
            boletoGeraDoc.Cedente.Cidade = CedenteCidade.Trim().RemoveCe();
            boletoGeraDoc.Cedente.UF = CedenteUF.Trim();
            boletoGeraDoc.Cedente.CaracTitulo = CaracTitulo.Simples;
            
            // Only the exact string "N" makes the cedente responsible for issuing; any other
            // value, including "n" or an empty string, selects the bank.
            if (CedenteBancoEmiteBoleto == "N")
            {
                boletoGeraDoc.Cedente.ResponEmissao = ResponEmissao.Cedente;
            }
            else
            {
                boletoGeraDoc.Cedente.ResponEmissao = ResponEmissao.Banco;
            }
            
            boletoGeraDoc.Cedente.TipoDocumento = TipoDocumento.Escritural;
            
            // A document with 11 digits after OnlyNumbers is treated as an individual; any other
            // length, such as 14 or 0, is treated as a company.
            if (CedenteCNPJ.OnlyNumbers().Length == 11)
            {
                boletoGeraDoc.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
            }
            else
            {
                boletoGeraDoc.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;
            }
            
            // For bank 1 the carteira string carries two values. Right(3) becomes the cedente
            // Modalidade, and Left(2) replaces CedenteCarteira for every title and for the
            // carteira "11" check below.
            if (CedenteBanco == 1)
            {
                boletoGeraDoc.Cedente.Modalidade = CedenteCarteira.Right(3);
                CedenteCarteira = CedenteCarteira.Left(2);
            }
            if (CedenteBanco == 399)
            {
                boletoGeraDoc.Cedente.CodigoCedente = CedenteConvenio;
            }
            if (CedenteBanco == 748)
            {
                boletoGeraDoc.Cedente.Modalidade = CedenteCarteira;
            }
            // For bank 756, a carteira longer than two characters is split. Right(2) becomes the
            // Modalidade, and Left(2) goes through Convert.ToInt16, so a leading zero is lost:
            // "01" becomes "1". Non-digit characters throw FormatException. A carteira of two
            // characters or fewer is kept as is and gets Modalidade "01".
            if (CedenteBanco == 756)
            {
                if (CedenteCarteira.Length > 2)
                {
                    boletoGeraDoc.Cedente.Modalidade = CedenteCarteira.Right(2);
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                {
                    boletoGeraDoc.Cedente.Modalidade = "01";
                }
            }
            // The default layout codes "081" and "040" apply unless the caller passes others.
            boletoGeraDoc.Cedente.LayoutArquivo = CedenteLeaiuteArquivo;
            boletoGeraDoc.Cedente.LayoutLote = CedenteLeiauteLote;

            #endregion
            #region Cria Titulo do Boleto
            // Any exception while building titles or writing the file is always shown in a message
            // box, even when semMSG is true, and the method then returns false.
            try
            {
                for (int i = 0; i <= ArrDoc.Length - 1; i++)
                {
                    boletoNumDocumento = ArrDoc[i];
                    boletoNossoNum = ArrNN[i];
                    // Dates and amounts are parsed with the current culture, so whether "1,50" or
                    // "1.50" is accepted depends on the machine's regional settings.
                    boletoDtDoc = Convert.ToDateTime(ArrDtDoc[i]);
                    boletoDtVenc = Convert.ToDateTime(ArrDtVenc[i]);
                    boletoValor = Convert.ToDecimal(ArrVlBoleto[i]);
                    // The parcela number is parsed as Int16, so it must be an integer within the
                    // short range.
                    boletoParcela = Convert.ToInt16(ArrParcela[i]);

                    #region Teste Calculo
                    // When the licence string equals "teste", ignoring case, every title's value
                    // is forced to 1.00 regardless of the list.
                    if (LicencaDLL.ToUpper() == "teste".ToUpper())
                    {
                        boletoValor = 1.00M;
                    }
                    #endregion

                    boletoJurosDia = Convert.ToDouble(ArrValorJurosDia[i]);
                    boletoDesconto = Convert.ToDouble(ArrValorDesconto[i]);
                    boletoAcrescimo = Convert.ToDouble(ArrValorAcrescimo[i]);
                    boletoJurosMora = Convert.ToDateTime(ArrDtJurosMora[i]);
                    SacadoCpfCnpj = ArrCNPJCPF[i];
                    SacadoNomeBol = ArrSacado[i].RemoveCe();
                    SacadoEnderecoBol = ArrEnder[i].RemoveCe();
                    SacadoBairroBol = ArrBairro[i].RemoveCe();
                    SacadoCidadeBol = ArrCidade[i].RemoveCe();
                    SacadoUFBol = ArrUF[i];
                    SacadoCEPBol = ArrCEP[i];
                    SacadoEmailBol = ArrEmail[i];
                    SacadoAvaBol = ArrAvalista[i].RemoveCe();

                    // CriarTituloNaLista adds the new title to the component's list, and
                    // boletoNovo.Parent later reaches back to that component's bank settings.
                    BoletoDLL.Boleto.Titulo boletoNovo = boletoGeraDoc.CriarTituloNaLista();

                    if (SacadoCpfCnpj.OnlyNumbers().Length == 11)
                    {
                        boletoNovo.Sacado.Pessoa = Pessoa.Fisica;
                    }
                    else
                    {
                        boletoNovo.Sacado.Pessoa = Pessoa.Juridica;
                    }
                    boletoNovo.Sacado.NomeSacado = SacadoNomeBol.Trim().RemoveCe();
                    boletoNovo.Sacado.CNPJCPF = SacadoCpfCnpj.Trim();
                    boletoNovo.Sacado.Email = SacadoEmailBol.Trim();
                    boletoNovo.Sacado.Logradouro = SacadoEnderecoBol.Trim().RemoveCe();
                    // Number and complement are left blank, so the sacado's address must hold
                    // everything in the logradouro field.
                    boletoNovo.Sacado.Numero = "";
                    boletoNovo.Sacado.Complemento = "";
                    boletoNovo.Sacado.Bairro = SacadoBairroBol.Trim().RemoveCe();
                    boletoNovo.Sacado.Cidade = SacadoCidadeBol.Trim().RemoveCe();
                    boletoNovo.Sacado.UF = SacadoUFBol.Trim();
                    boletoNovo.Sacado.CEP = SacadoCEPBol.Trim();
                    boletoNovo.Sacado.AvalistaCNPJCPF = "";
                    boletoNovo.Sacado.Avalista = SacadoAvaBol.Trim().RemoveCe();

                    // The default payment text uses Banco.Nome, which depends on the TipoCobranca
                    // chosen above; the four bank codes below replace it with fixed texts.
                    boletoNovo.LocalPagamento = "Pagar preferencialmente nas agencias do" + " " + boletoGeraDoc.Banco.Nome;

                    if (CedenteBanco == 104)
                    {
                        boletoNovo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATE O VALOR LIMITE";
                    }
                    else if (CedenteBanco == 341)
                    {
                        boletoNovo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                    }
                    else if (CedenteBanco == 399)
                    {
                        boletoNovo.LocalPagamento = "PAGAR EM QUALQUER AGENCIA BANCARIA ATE O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                    }
                    else if (CedenteBanco == 748)
                    {
                        boletoNovo.LocalPagamento = "PAGAVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CREDITO DO SICREDI";
                    }
                    
                    boletoNovo.EspecieDoc = CedenteEspecie;
                    boletoNovo.EspecieMod = "R$";

                    // The title's own Parcela comes from the caller's parcela list. TotalParcelas
                    // is the count of entries, so the two need not agree.
                    Parcela++;
                    boletoNovo.Parcela = boletoParcela;
                    boletoNovo.TotalParcelas = ParcelaTot;

                    // As with the cedente flag, only an exact "N" gives AceiteTitulo.Nao; anything
                    // else gives Sim.
                    if (CedenteAceite == "N")
                    {
                        boletoNovo.Aceite = BoletoDLL.Boleto.Enums.AceiteTitulo.Nao;
                    }
                    else
                    {
                        boletoNovo.Aceite = BoletoDLL.Boleto.Enums.AceiteTitulo.Sim;
                    }

                    boletoNovo.Carteira = CedenteCarteira;

                    // When the bank reports a positive maximum length, the trimmed nosso numero is
                    // passed through ZeroFill with that length; otherwise it is kept as given.
                    if (boletoNovo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                    {
                        boletoNovo.NossoNumero = boletoNossoNum.Trim().ZeroFill(boletoNovo.Parent.Banco.TamanhoMaximoNossoNum);
                    }
                    else
                    {
                        boletoNovo.NossoNumero = boletoNossoNum.Trim();
                    }

                    // This override uses the carteira already cut to two characters for bank 1. It
                    // tests the untrimmed length, so " 123" counts as four characters and is
                    // filled to 5.
                    if (CedenteBanco == 1 &&
                        CedenteCarteira == "11" &&
                        boletoNossoNum.Length < 5)
                    {
                        boletoNovo.NossoNumero = boletoNossoNum.Trim().ZeroFill(5);
                    }

                    // Setting Modalidade "21" changes the shared cedente, not the title. Once one
                    // bank-1 nosso numero of 17 characters is seen, the value stays for every
                    // later title and for the whole file.
                    if (CedenteBanco == 1 &&
                        boletoNossoNum.Length == 17)
                    {
                        boletoGeraDoc.Cedente.Modalidade = "21";
                    }

                    boletoNovo.NumeroDocumento = boletoNumDocumento.Trim();
                    boletoNovo.SeuNumero = boletoNumDocumento.Trim();
                    boletoNovo.ValorDocumento = boletoValor;
                    // Extra charges, daily interest and discount arrive as doubles and are
                    // converted to decimal here. The abatimento is always zero.
                    boletoNovo.ValorDespesaCobranca = Convert.ToDecimal(boletoAcrescimo);
                    boletoNovo.ValorMoraJuros = Convert.ToDecimal(boletoJurosDia);
                    boletoNovo.ValorDesconto = Convert.ToDecimal(boletoDesconto);
                    boletoNovo.ValorAbatimento = 0;
                    boletoNovo.PercentualMulta = Convert.ToDecimal(percMulta);
                    boletoNovo.DataDocumento = boletoDtDoc;
                    boletoNovo.DataProcessamento = DateTime.Now;
                    boletoNovo.Vencimento = boletoDtVenc;
                    // Every title gets mora code '2'; only the amount and start date vary per
                    // title.
                    boletoNovo.CodigoMora = '2';

                    // Interest never starts before the day after the due date. With a due date on
                    // day 10, a mora date on day 10 gives day 11, a mora date on day 8 gives day
                    // 11, and a mora date on day 15 stays day 15.
                    if (boletoDtVenc == boletoJurosMora)
                    {
                        boletoNovo.DataMoraJuros = boletoJurosMora.AddDays(1);
                    }
                    else if (boletoJurosMora < boletoDtVenc)
                    {
                        boletoNovo.DataMoraJuros = boletoDtVenc.AddDays(1);
                    }
                    else
                    {
                        boletoNovo.DataMoraJuros = boletoJurosMora;
                    }
                    
                    // The discount and abatimento dates both equal the due date.
                    boletoNovo.DataDesconto = boletoDtVenc;
                    boletoNovo.DataAbatimento = boletoDtVenc;

                    boletoNovo.DiasNaoReceber = diasNaoReceber;
                    // A protest date is set only when diasProtesto is positive and the type is
                    // below 3. With diasProtesto 5 the date is five days after the due date. Type
                    // 1 means calendar days, and any other value below 3, including 0 or
                    // negatives, means business days. Type 3 or more leaves the protest fields
                    // unset.
                    if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                    {
                        boletoNovo.DataProtesto = boletoDtVenc.AddDays(diasProtesto);
                        if (BoletoTipoDiasProtesto == 1)
                        {
                            boletoNovo.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                        }
                        else
                        {
                            boletoNovo.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
                        }
                    }

                    // All titles share the same message and instructions; only the message passes
                    // through RemoveCe.
                    boletoNovo.TextoLivre = BoletoMensagem.RemoveCe();
                    boletoNovo.Instrucao1 = BoletoInstrucao1;
                    boletoNovo.Instrucao2 = BoletoInstrucao2;
                }
                // The file date is stamped once, after all titles exist.
                boletoGeraDoc.DataArquivo = DateTime.Now;

                // A cnab value other than these three leaves LayoutRemessa at the component
                // default.
                if (cnab == eLayoutRemessa.CNAB240)
                {
                    boletoGeraDoc.LayoutRemessa = BoletoDLL.Boleto.Enums.LayoutRemessa.CNAB240;
                }
                if (cnab == eLayoutRemessa.CNAB400)
                {
                    boletoGeraDoc.LayoutRemessa = BoletoDLL.Boleto.Enums.LayoutRemessa.CNAB400;
                }
                if (cnab == eLayoutRemessa.DBT627)
                {
                    boletoGeraDoc.LayoutRemessa = BoletoDLL.Boleto.Enums.LayoutRemessa.DBT627;
                }

                // NumeroArquivo is reset to zero, while RemessaNumero is passed separately to
                // GerarRemessa.
                boletoGeraDoc.NumeroArquivo = 0;
                
                // The name is read again from the adjusted path. When it is empty, NomeArqRemessa
                // keeps whatever the component supplies, and the value read back after
                // GerarRemessa is what the caller receives.
                nomeArquivo = Path.GetFileName(DiretorioArquivo);

                if (nomeArquivo != string.Empty)
                {
                    boletoGeraDoc.NomeArqRemessa = nomeArquivo;
                }

                boletoGeraDoc.GerarRemessa(RemessaNumero);

                NomeArquivo = boletoGeraDoc.NomeArqRemessa;

                string messag;

                // The success message joins folder and name and appears only when semMSG is false.
                messag = string.Format("Remessa gerada com sucesso em: {0}{1}", boletoGeraDoc.DirArqRemessa, boletoGeraDoc.NomeArqRemessa);
                if (!semMSG)
                    MessageBox.Show(messag, "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro - Boleto RemessaGerar.\r\n" + ex.Message + "\r\n", "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                NomeArquivo = "";
                return false;
            }
            #endregion
            return true;
        #endregion
        }
    }
}
