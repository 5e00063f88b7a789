/*
 * Builds and prints, to a PDF file, one or more bank payment slips (boletos) for a single cedente
 * and sacado from one long list of flat parameters. Per-slip values arrive as semicolon-separated
 * strings and are split into parallel arrays. The method checks the licence first, then configures
 * a shared BoletoComponent (bank, cedente, layout) and its BoletoFastReport printer. It then adds
 * one title per document number and calls GerarPDF once at the end. The local logPasso tracks the
 * current step, so an error raised inside the loop or during PDF generation is reported with the
 * field and index that failed.
 */
using System;
using System.Windows.Forms;
using System.Web;


using BoletoDLL.Boleto.Fastreport;
using BoletoDLL.Boleto.Interfaces;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto;
using BoletoDLL.Core.Extensions;
using BoletoDLL.Core.Exceptions;



namespace BoletoDLL
{
    public partial class cBoleto
    {

        /// <summary>
        /// Returns true after GerarPDF completes and false when the licence check fails or the try
        /// block catches an exception. Per-slip arguments (document number, nosso número, parcel,
        /// dates, value, interest, discount, surcharge, mora date) are ';' lists read by the same
        /// index; the rest apply to every slip.
        /// </summary>
        public bool PDFGerar(int CedenteBanco, string CedenteAgencia, string CedenteAgDV, string CedenteConta, string CedenteContaDV, string CedenteCarteira, string CedenteConvenio, string CedenteCNPJ, string CedenteNome,
             string CedenteLogradouro, string CedenteNumeroRes, string CedenteComplemento, string CedenteBairro, string CedenteCEP, string CedenteCidade, string CedenteUF, string BoletoNossoNumero,
             string BoletoNumDocumento, string BoletoDataDocumento, string BoletoVencimento, string BoletoValor, cBoleto.eTipoImpressao tipoImpressao,
             int diasProtesto, double percMulta, int diasNaoReceber, string valorJurosDia, string valorDesconto, string SacadoCNPJCPF, string SacadoNome, string SacadoEndereco, string SacadoBairro, string SacadoCidade, string SacadoCEP,
             string SacadoUF, string SacadoEmail, string SacadoAvalista, string BoletoMensagem, string BoletoInstrucao1, string BoletoInstrucao2, string valorAcrescimo, string CedenteEspecie, string NomeArquivo,
             string BoletoParcelaNumero, string BoletoDataMoraJuros, string CedenteAceite = "N", int BoletoTipoDiasProtesto = 2, string LicencaDLL = "", string SoftHouseCNPJ = "", bool mensagemPadrao = true, bool web = false)
        {
            // Overwritten before each step and read only in the catch message, so it always names
            // the last step started, e.g. "Valor Documento, Index: 2".
            string logPasso = string.Empty;
            // Base folder for the Logos and Reports subfolders set further down; in web mode it is
            // replaced by the application's physical root.
            string strPath = this.apppath;
            bool result;

            // Se web, precisamos mapear o http://<path> par alocation no servidor!
            if (web)
            {
                // MapPath("~") resolves the site root to a disk path; it needs a current ASP.NET
                // request, because HttpContext.Current is only available inside one.
                strPath = HttpContext.Current.Server.MapPath(@"~");
            }

            result = false;

            // Sempre começar com a verificação da licença, para não processar caso ela seja inválida!

            result = this.validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);                
            // A failed licence check returns before any input is split or parsed, so nothing is
            // printed.
            if (!result) 
            { 
                logPasso = ""; 
                return false; 
            }

            logPasso = "Montando array Número Documento";
            // Each list is split independently; the document-number count drives the loop below,
            // so every other list needs at least as many entries. For example, "10;11;12" gives
            // three slips.
            string[] BoletoNumDocumentoArray = BoletoNumDocumento.Split(';');

            logPasso = "Montando array Nosso Número";
            string[] BoletoNossoNumeroArray = BoletoNossoNumero.Split(';');

            logPasso = "Montando array Número Parcela";
            string[] BoletoParcelaNumeroArray = BoletoParcelaNumero.Split(';');

            logPasso = "Montando array Data Documento";
            string[] BoletoDataDocumentoArray = BoletoDataDocumento.Split(';');

            logPasso = "Montando array Vencimento Documento";
            string[] BoletoVencimentoArray = BoletoVencimento.Split(';');

            logPasso = "Montando array Valor Documento";
            string[] BoletoValorArray = BoletoValor.Split(';');

            logPasso = "Montando array Juros Diário";
            string[] valorJurosDiaArray = valorJurosDia.Split(';');

            logPasso = "Montando array Valor Desconto";
            string[] valorDescontoArray = valorDesconto.Split(';');

            logPasso = "Montando array Valor Acréscimo";
            string[] valorAcrescimoArray = valorAcrescimo.Split(';');

            logPasso = "Montando array Data Mora/Juros";
            string[] BoletoDataMoraJurosArray = BoletoDataMoraJuros.Split(';');



            // The report printer and the component are created fresh on every call, so titles from
            // an earlier call never carry over.
            BoletoFastReport bfast = new BoletoFastReport();
            BoletoDLL.Boleto.BoletoComponent bcomp = new BoletoDLL.Boleto.BoletoComponent();


            logPasso = "Configurações Básicas da DLL!";

            
            int intQTD = 0;
            // Every slip gets the same total, e.g. three document numbers give TotalParcelas = 3
            // on each title.
            int bolTotalParcelas = BoletoNumDocumentoArray.Length;

            string strBoletoNumDocumento = string.Empty;
            string strBoletoNossoNumero = string.Empty;
            int intBoletoParcelaNumero = 0;
            // These defaults are overwritten on every loop pass before use; they only hold the
            // last parsed values.
            DateTime dateBoletoDataDocumento = DateTime.Now;
            DateTime dateBoletoVencimento = DateTime.Now;
            DateTime dateBoletoDataMoraJuros = DateTime.Now;
            decimal decBoletoValor = 0;
            double dblBoletoJurosDia = 0;
            double dblValorDesconto = 0;
            double dblValorAcrescimo = 0;

            // The printer is attached before the layout is chosen and before titles are added;
            // GerarPDF below is called on this same printer object.
            bcomp.BoletoPrinter = bfast;
            bcomp.ImprimirMensagemPadrao = mensagemPadrao;
            // Both paths are built with backslashes and a trailing separator, relative to strPath.
            bfast.DirLogo = string.Format(@"{0}\Logos\Colorido\", strPath);
            bfast.FastFileFolder = string.Format(@"{0}\Reports\", strPath);

            logPasso = "Configuração Tipo de Impressão";
            // Any unrecognised print type falls back to the Normal layout, the same as bolPadrao.
            switch (tipoImpressao)
            {
                case eTipoImpressao.bolCarne:
                    bfast.Layout = LayoutBoleto.Carne;
                    break;
                case eTipoImpressao.bolCompEntrega:
                    bfast.Layout = LayoutBoleto.CompEntrega;
                    break;
                case eTipoImpressao.bolFatura:
                    bfast.Layout = LayoutBoleto.Fatura;
                    break;
                case eTipoImpressao.bolPadrao:
                    bfast.Layout = LayoutBoleto.Normal;
                    break;
                default:
                    bfast.Layout = LayoutBoleto.Normal;
                    break;
            }

            logPasso = "Selecionando o Banco/Cedente";
            // The leading zeros are plain decimal literals in C#, so 001 is 1 and 070 is 70. Any
            // bank code not listed gets the same TipoCobranca as code 1.
            switch (CedenteBanco)
            {
                case 001:
                    bcomp.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
                case 004:
                    bcomp.Banco.TipoCobranca = TipoCobranca.BancoDoNordeste;
                    break;
                case 021:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Banestes;
                    break;
                case 033:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Santander;
                    break;
                case 041:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Banrisul;
                    break;
                case 070:
                    bcomp.Banco.TipoCobranca = TipoCobranca.BRB;
                    break;
                case 085:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Ailos;
                    break;
                case 104:
                    bcomp.Banco.TipoCobranca = TipoCobranca.CaixaEconomica;
                    break;
                case 237:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Bradesco;
                    break;
                case 341:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Itau;
                    break;
                case 389:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Mercantil;
                    break;
                case 399:
                    bcomp.Banco.TipoCobranca = TipoCobranca.HSBC;
                    break;
                case 422:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Safra;
                    break;
                case 748:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Sicredi;
                    break;
                case 756:
                    bcomp.Banco.TipoCobranca = TipoCobranca.Sicoob;
                    break;
                default:
                    bcomp.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
            }


            logPasso = "Agência do Cedente";
            bcomp.Cedente.Agencia = CedenteAgencia;

            logPasso = "Agência DV do Cedente";
            bcomp.Cedente.AgenciaDigito = CedenteAgDV;

            logPasso = "Conta do Cedente";
            bcomp.Cedente.Conta = CedenteConta;

            logPasso = "Conta DV do Cedente";
            bcomp.Cedente.ContaDigito = CedenteContaDV;

            logPasso = "Convênio do Cedente";
            bcomp.Cedente.Convenio = CedenteConvenio;

            logPasso = "Código do Cedente";
            // CodigoCedente is taken from the convênio argument; there is no separate cedente-code
            // parameter.
            bcomp.Cedente.CodigoCedente = CedenteConvenio;

            logPasso = "CNPJ/CPF do Cedente";
            bcomp.Cedente.CNPJCPF = CedenteCNPJ;

            logPasso = "Nome do Cedente";
            // Name and address fields are trimmed; a null argument here throws before the try
            // block, so the error escapes this method without the logPasso message.
            bcomp.Cedente.Nome = CedenteNome.Trim();

            logPasso = "Logradouro do Cedente";
            bcomp.Cedente.Logradouro = CedenteLogradouro.Trim();

            logPasso = "Número res do Cedente";
            bcomp.Cedente.NumeroRes = CedenteNumeroRes.Trim();

            logPasso = "Complemento do Cedente";
            bcomp.Cedente.Complemento = CedenteComplemento.Trim();

            logPasso = "Bairro do Cedente";
            bcomp.Cedente.Bairro = CedenteBairro.Trim();

            logPasso = "CEP do Cedente";
            bcomp.Cedente.CEP = CedenteCEP.Trim();

            logPasso = "Cidade do Cedente";
            bcomp.Cedente.Cidade = CedenteCidade.Trim();

            logPasso = "UF do Cedente";
            bcomp.Cedente.UF = CedenteUF.Trim();


            // These three cedente characteristics are fixed for every call and cannot be chosen by
            // the caller.
            bcomp.Cedente.CaracTitulo = CaracTitulo.Simples;
            bcomp.Cedente.ResponEmissao = ResponEmissao.Cedente;
            bcomp.Cedente.TipoDocumento = TipoDocumento.Tradicional;

            logPasso = "Tipo de Inscrição do Cedente";
            // Only digits are counted, so "123.456.789-09" has 11 digits and is treated as a
            // natural person; any other length, including 14-digit CNPJs, becomes a legal entity.
            if (CedenteCNPJ.OnlyNumbers().Length == 11)
            {
                bcomp.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
            }
            else
            {
                bcomp.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;
            }
            

            


            /* Especificidades do Cedente de acordo com o banco */
            logPasso = "Modalidade do Cedente";

            //Banco do Brasil
            if (CedenteBanco == 1)
            {
                // For code 1 the carteira argument carries two values: Right(3) becomes the
                // cedente's modality and Left(2) replaces the carteira used for every title.
                bcomp.Cedente.Modalidade = CedenteCarteira.Right(3);
                CedenteCarteira = CedenteCarteira.Left(2);
            }

            //Hsbc
            if (CedenteBanco == 399)
            {
                bcomp.Cedente.CodigoCedente = CedenteConvenio;
            }
            //Sicredi
            if (CedenteBanco == 748)
            {
                bcomp.Cedente.Modalidade = CedenteCarteira;
            }
            //Sicoob
            if (CedenteBanco == 756)
            {
                // For code 756 a carteira longer than two characters is split: Right(2) is the
                // modality and Left(2) is the carteira. Converting through Int16 drops leading
                // zeros, so "01" becomes "1", and non-numeric text throws outside the try block.
                // Shorter values keep the carteira and use modality "01".
                if (CedenteCarteira.Length > 2)
                {
                    bcomp.Cedente.Modalidade = CedenteCarteira.Right(2);
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                {
                    bcomp.Cedente.Modalidade = "01";
                }
            }


            try
            {
                // One title is added per document number; any shorter parallel list makes the
                // indexed read fail, which lands in the catch with logPasso naming that field and
                // index.
                for (int i = 0; i < BoletoNumDocumentoArray.Length; i++)
                {
                    logPasso = "Número Documento, Index: " + i.ToString(); ;
                    strBoletoNumDocumento = BoletoNumDocumentoArray[i];

                    logPasso = "Nosso Número, Index: " + i.ToString(); ;
                    strBoletoNossoNumero = BoletoNossoNumeroArray[i];

                    logPasso = "Parcela Número, Index: " + i.ToString(); ;
                    // Convert.ToInt16 rejects values above 32767 or non-numeric text, and the
                    // result goes to the catch.
                    intBoletoParcelaNumero = Convert.ToInt16(BoletoParcelaNumeroArray[i]);

                    logPasso = "Data Documento, Index: " + i.ToString(); ;
                    // Dates and amounts are parsed with the current culture, so under a pt-BR
                    // culture "10,50" reads as 10.50 and "05/03/…" as day 5, month 3.
                    dateBoletoDataDocumento = Convert.ToDateTime(BoletoDataDocumentoArray[i]);

                    logPasso = "Vencimento Documento, Index: " + i.ToString(); ;
                    dateBoletoVencimento = Convert.ToDateTime(BoletoVencimentoArray[i]);

                    logPasso = "Valor Documento, Index: " + i.ToString(); ;
                    decBoletoValor = Convert.ToDecimal(BoletoValorArray[i]);

                    // When the licence string equals "teste" ignoring case, every slip's value is
                    // forced to 1.00 whatever was passed.
                    if (LicencaDLL.ToUpper() == "teste".ToUpper())
                    {
                        decBoletoValor = 1.00m;
                    }

                    logPasso = "Juros Diário Documento, Index: " + i.ToString(); ;
                    dblBoletoJurosDia = Convert.ToDouble(valorJurosDiaArray[i]);

                    logPasso = "Valor Desconto Documento, Index: " + i.ToString(); ;
                    dblValorDesconto = Convert.ToDouble(valorDescontoArray[i]);

                    logPasso = "Valor Acréscimo Documento, Index: " + i.ToString(); ;
                    dblValorAcrescimo = Convert.ToDouble(valorAcrescimoArray[i]);

                    logPasso = "Data Mora/Juros, Index: " + i.ToString(); ;
                    dateBoletoDataMoraJuros = Convert.ToDateTime(BoletoDataMoraJurosArray[i]);

                    logPasso = "Sacado Tipo Pessoa, Index: " + i.ToString(); 
                    // titulo1 comes from the component on each pass; every assignment until the
                    // end of the pass targets this object, and the sacado data is identical on all
                    // of them.
                    var titulo1 = bcomp.CriarTituloNaLista();
                    if (SacadoCNPJCPF.OnlyNumbers().Length == 11)
                    {
                        titulo1.Sacado.Pessoa = Pessoa.Fisica;
                    }
                    else
                    {
                        titulo1.Sacado.Pessoa = Pessoa.Juridica;
                    }

                    logPasso = "Sacado Nome, Index: " + i.ToString(); ;
                    titulo1.Sacado.NomeSacado = SacadoNome.Trim();

                    logPasso = "Sacado CNPJ/CPF, Index: " + i.ToString(); ;
                    titulo1.Sacado.CNPJCPF = SacadoCNPJCPF.Trim();

                    logPasso = "Sacado Email, Index: " + i.ToString(); ;
                    titulo1.Sacado.Email = SacadoEmail.Trim();

                    logPasso = "Sacado Logradouro, Index: " + i.ToString(); ;
                    titulo1.Sacado.Logradouro = SacadoEndereco.Trim();

                    logPasso = "Sacado Numero, Index: " + i.ToString(); ;
                    // Number and complement are always blank; the whole sacado address comes from
                    // SacadoEndereco.
                    titulo1.Sacado.Numero = "";

                    logPasso = "Sacado Complemento, Index: " + i.ToString(); ;
                    titulo1.Sacado.Complemento = "";

                    logPasso = "Sacado Bairro, Index: " + i.ToString(); ;
                    titulo1.Sacado.Bairro = SacadoBairro.Trim();

                    logPasso = "Sacado Cidade, Index: " + i.ToString(); ;
                    titulo1.Sacado.Cidade = SacadoCidade.Trim();

                    logPasso = "Sacado UF, Index: " + i.ToString(); ;
                    titulo1.Sacado.UF = SacadoUF.Trim();

                    logPasso = "Sacado CEP, Index: " + i.ToString(); ;
                    titulo1.Sacado.CEP = SacadoCEP.Trim();

                    logPasso = "Sacado Avalista, Index: " + i.ToString(); ;
                    titulo1.Sacado.Avalista = SacadoAvalista.Trim();

                    // The default text uses bcomp.Banco.Nome read after the bank selection above.
                    // Codes 104, 341, 399, 748 and 756 then replace it with fixed wording.
                    titulo1.LocalPagamento = string.Format("{0} {1}","Pagar preferêncialmente nas agências do", bcomp.Banco.Nome);

                    //Caixa
                    if (CedenteBanco == 104)
                    {
                        titulo1.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ O VALOR LIMITE";
                    }
                    else
                    {
                        //Itaú
                        if (CedenteBanco == 341)
                        {
                            titulo1.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                        }
                        else
                        {
                            //Hsbc
                            if(CedenteBanco == 399)
                            {
                                titulo1.LocalPagamento = "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                            }
                            else
                            {
                                //Sicredi
                                if (CedenteBanco == 748)
                                {
                                    titulo1.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                                }
                                else
                                {
                                    //Sicoob
                                    if (CedenteBanco == 756)
                                    {
                                        titulo1.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";
                                    }
                                }
                            }
                        }
                    }


                    titulo1.EspecieDoc = CedenteEspecie;
                    titulo1.EspecieMod = "R$";

                    // intQTD counts the titles created but is not read again in this method.
                    intQTD++;
                    titulo1.Parcela = intBoletoParcelaNumero;
                    titulo1.TotalParcelas = bolTotalParcelas;

                    // Only the exact string "N" means not accepted; "n", "" or anything else sets
                    // Aceite to Sim.
                    if (CedenteAceite == "N")
                    {
                        titulo1.Aceite = AceiteTitulo.Nao;
                    }
                    else
                    {
                        titulo1.Aceite = AceiteTitulo.Sim;
                    }


                    




                    // The carteira here is the value as possibly rewritten for codes 1 and 756
                    // above.
                    titulo1.Carteira = CedenteCarteira;

                    logPasso = "Nosso Número, Index: " + i.ToString(); ;
                    // Se o banco define um tamanho máximo para o nosso número...
                    if (titulo1.Parent.Banco.TamanhoMaximoNossoNum > 0 )
                    {
                        // em qualquer caso padronizar
                        titulo1.NossoNumero = strBoletoNossoNumero.Trim().ZeroFill(titulo1.Parent.Banco.TamanhoMaximoNossoNum);
                    }
                    else
                    {
                        titulo1.NossoNumero = strBoletoNossoNumero.Trim();
                    }
                    // Ajuste do nosso número curto do BB na carteira 11
                    if (CedenteBanco == 1 && CedenteCarteira == "11" && strBoletoNossoNumero.Length < 5)
                    {
                        titulo1.NossoNumero = strBoletoNossoNumero.Trim().ZeroFill(5);                    
                    }


                    // This changes the shared cedente, not the title, so a single 17-character
                    // nosso número on code 1 sets modality "21" for all slips, because printing
                    // happens after the loop.
                    if (CedenteBanco == 1 && strBoletoNossoNumero.Length == 17)
                    {
                        // Se o NOSSO NÚMERO, estiver com o tamanho 17, é pq o convênio é 06 dígitos!
                        bcomp.Cedente.Modalidade = "21";
                    }


                    // The document number also fills SeuNumero, so both always match.
                    titulo1.NumeroDocumento = strBoletoNumDocumento.Trim();
                    titulo1.SeuNumero = strBoletoNumDocumento.Trim();
                    titulo1.ValorDocumento = decBoletoValor;
                    // The surcharge list feeds the collection-expense field and the daily-interest
                    // list feeds ValorMoraJuros; these pass through double before decimal.
                    titulo1.ValorDespesaCobranca = Convert.ToDecimal(dblValorAcrescimo);
                    titulo1.ValorMoraJuros = Convert.ToDecimal(dblBoletoJurosDia);
                    titulo1.ValorDesconto = Convert.ToDecimal(dblValorDesconto);
                    titulo1.ValorAbatimento = Decimal.Zero;
                    // Multa percentage, abatement (always zero) and DiasNaoReceber are the same
                    // for every slip.
                    titulo1.PercentualMulta = Convert.ToDecimal(percMulta); 
                    titulo1.DataDocumento = dateBoletoDataDocumento;
                    titulo1.DataProcessamento = DateTime.Now;
                    titulo1.Vencimento = dateBoletoVencimento;
                    titulo1.DataMoraJuros = dateBoletoDataMoraJuros;
                    // Discount and abatement dates are both tied to the slip's due date.
                    titulo1.DataDesconto = dateBoletoVencimento;
                    titulo1.DataAbatimento = dateBoletoVencimento;
                    titulo1.DiasNaoReceber = diasNaoReceber;


                    // Protest is set only for positive days and a type below 3. The date is always
                    // due date plus calendar days, e.g. 5 days gives five calendar days later,
                    // even when the type is marked as business days. Type 1 means calendar days;
                    // 0, 2 or negatives mean business days.
                    if( diasProtesto > 0 && BoletoTipoDiasProtesto < 3 )
                    {
                        titulo1.DataProtesto = dateBoletoVencimento.AddDays(diasProtesto);
                        if (BoletoTipoDiasProtesto == 1)
                        {
                            titulo1.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                        }
                        else
                        {
                            titulo1.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
                        }

                    }

                    //O Código da Modalidade do Cedente no caso do banco do Brasil é utilizado
                    //Para determinar a posição do nosso número no código de barras
                    //Se a modalidade do titulo passar a ser diferente do cedente vai ocorrer um erro.
                    titulo1.TextoLivre = BoletoMensagem;
                    // Each non-empty instruction is stored in its own field and also appended to
                    // Mensagem; a null instruction makes Length throw into the catch.
                    titulo1.Instrucao1 = BoletoInstrucao1;
                    titulo1.Instrucao2 = BoletoInstrucao2;
                    if(BoletoInstrucao1.Length > 0)
                    {
                        titulo1.Mensagem.Add(BoletoInstrucao1);
                    }
                    if (BoletoInstrucao2.Length > 0)
                    {
                        titulo1.Mensagem.Add(BoletoInstrucao2);
                    }
                }


                // Printer options are set once, after all titles exist; preview is enabled and one
                // copy is produced.
                bfast.SoftwareHouse = "ElvodorSoft - Componente de Emissão de Boleto Bancário";
                bfast.MostrarPreview = true;
                bfast.NumCopias = 1;
                bfast.NomeArquivo = NomeArquivo;

                // A single GerarPDF call renders every title added in the loop into the file named
                // by NomeArquivo.
                bfast.GerarPDF();
            }
            catch (Exception e)
            {
                // Guard.Against is called with a condition of true and a message combining the
                // exception text and the last logPasso step; the method returns false only if that
                // call returns.
                Guard.Against<ACBrException>(true, "Erro - BoletoPDFGerar.\r\n" + e.Message + "\r\n\r\n>> Erro ocorrido em: "+logPasso);
                return false;
            }

            return true;
        }
    }
}
