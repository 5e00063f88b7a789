/*
 * Generates the HTML for one or more bank slips for a single issuer after a license check passes.
 * Per-slip values arrive as parallel ';'-separated strings, and entry i of each list describes
 * slip i. Issuer data, bank type, layout and wallet settings are set once on a shared component.
 * The loop then adds one title per entry, and a single HTML render runs over all of them at the
 * end. Failures inside the loop or the render show a warning dialog and return false; exceptions
 * raised earlier in setup reach the caller instead.
 */
using System;

using BoletoDLL.Boleto;

using System.Windows.Forms;

using BoletoDLL.Boleto.Fastreport;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Interfaces;

using BoletoDLL.Core.Extensions;

namespace BoletoDLL
{
    public partial class cBoleto
    {
        /// <summary>
        /// Gera o código HTML do Boleto.
        /// </summary>
        /// <returns>bool: True se gerado com sucesso.</returns>       
        public bool HTMLGerar(int CedenteBanco, string CedenteAgencia, string CedenteAgDV, string CedenteConta, string CedenteContaDV, string CedenteCarteira,
                              string CedenteConvenio, string CedenteCNPJ, string CedenteNome, string CedenteLogradouro, string CedenteNumeroRes,
                              string CedenteComplemento, string CedenteBairro, string CedenteCEP, string CedenteCidade, string CedenteUF,
                              string BoletoNossoNumero, string BoletoNumDocumento, string BoletoDataDocumento, string BoletoVencimento, string BoletoValor, 
                              eTipoImpressao tipoImpressao, int diasProtesto, double percMulta, int diasNaoReceber, string valorJurosDia, string valorDesconto,
                              string SacadoCNPJCPF, string SacadoNome, string SacadoEndereco, string SacadoBairro, string SacadoCidade,
                              string SacadoCEP, string SacadoUF, string SacadoEmail, string SacadoAvalista, string BoletoMensagem,
                              string BoletoInstrucao1, string BoletoInstrucao2, string valorAcrescimo, string CedenteEspecie, string NomeArquivo,
                              string BoletoParcelaNumero, string BoletoDataMoraJuros, string CedenteAceite = "N", int BoletoTipoDiasProtesto = 2, 
                              string LicencaDLL = "", string SoftHouseCNPJ = "", bool mensagemPadrao = true)
        {
            // The license check runs before any work, so an invalid license returns false without
            // building a report or a title.
            bool bLicenca = false;
            bool bRetorno = false;
            bLicenca = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);

            if (bLicenca == false)
            {
                bRetorno = false;
                return bRetorno;
            }
            else
            {
                // Each list is split on ';'. The loop counts only the document numbers, so every
                // other list needs at least as many entries, or the index throws. An empty entry,
                // such as one left by a trailing ';', also fails to convert. These errors are
                // caught by the catch below. A null list throws here, outside the try, and reaches
                // the caller.
                string[] arrBoletoNumDocumento = BoletoNumDocumento.Split(';');
                string[] arrBoletoNossoNumero = BoletoNossoNumero.Split(';');
                string[] arrBoletoParcelaNumero = BoletoParcelaNumero.Split(';');
                string[] arrBoletoDataDocumento = BoletoDataDocumento.Split(';');
                string[] arrBoletoVencimento = BoletoVencimento.Split(';');
                string[] arrBoletoValor = BoletoValor.Split(';');
                string[] arrValorJurosDia = valorJurosDia.Split(';');
                string[] arrValorDesconto = valorDesconto.Split(';');
                string[] arrValorAcrescimo = valorAcrescimo.Split(';');
                string[] arrBoletoDataMoraJuros = BoletoDataMoraJuros.Split(';');

                BoletoFastReport fatura = new BoletoFastReport();
                BoletoComponent objBoleto = new BoletoComponent();

                // intTotalParcelas starts at 0 and is only ever added to itself, so it stays 0.
                int intTotalParcelas = 0;
                // The number of document entries becomes TotalParcelas on every title.
                int intQuantReports = arrBoletoNumDocumento.Length;
                String strBoletoNumDocumento = String.Empty;
                String strBoletoNossoNumero = String.Empty;
                int intBoletoParcelaNumero = 0;
                // These start values are placeholders that each loop pass overwrites before use.
                DateTime dteBoletoDataDocumento = DateTime.Now;
                DateTime dteBoletoVencimento = DateTime.Now;
                DateTime dteBoletoDataMoraJuros = DateTime.Now;

                decimal vlrBoletoValor = 0;
                double vlrValorJurosDia = 0;
                double vlrValorDesconto = 0;
                double vlrValorAcrescimo = 0;

                // fatura is registered as the component's printer. The titles added to objBoleto
                // are rendered only when fatura.GerarHTML runs after the loop.
                objBoleto.BoletoPrinter = (IBoletoPrinter)fatura;
                objBoleto.ImprimirMensagemPadrao = mensagemPadrao;
                // Logo and report folders are built from apppath with backslash separators, so
                // both folders must exist under it.
                fatura.DirLogo = string.Format("{0}\\Logos\\Colorido\\", apppath);
                fatura.FastFileFolder = String.Format("{0}\\Reports\\", apppath);

                // The four checks are independent. Any other eTipoImpressao value leaves Layout at
                // whatever BoletoFastReport sets by default.
                if (tipoImpressao == eTipoImpressao.bolCarne)
                {
                    fatura.Layout = LayoutBoleto.Carne;
                }

                if (tipoImpressao == eTipoImpressao.bolCompEntrega)
                {
                    fatura.Layout = LayoutBoleto.CompEntrega;
                }

                if (tipoImpressao == eTipoImpressao.bolFatura)
                {
                    fatura.Layout = LayoutBoleto.Fatura;
                }

                if (tipoImpressao == eTipoImpressao.bolPadrao)
                {
                    fatura.Layout = LayoutBoleto.Normal;
                }

                // Unlisted bank codes fall back to BancoDoBrasil. The later CedenteBanco checks
                // still compare the raw code, so those fallbacks get none of the bank-specific
                // handling.
                switch (CedenteBanco)
                {
                    case 1:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                        break;
                    case 4:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.BancoDoNordeste;
                        break;
                    case 21:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Banestes;
                        break;
                    case 33:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Santander;
                        break;
                    case 41:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Banrisul;
                        break;
                    case 70:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.BRB;
                        break;
                    case 85:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Ailos;
                        break;
                    case 104:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.CaixaEconomica;
                        break;
                    case 237:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Bradesco;
                        break;
                    case 341:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Itau;
                        break;
                    case 389:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Mercantil;
                        break;
                    case 399:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.HSBC;
                        break;
                    case 422:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Safra;
                        break;
                    case 748:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Sicredi;
                        break;
                    case 756:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.Sicoob;
                        break;
                    default:
                        objBoleto.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                        break;
                }

                // CodigoCedente gets the same convenio value as Convenio.
                objBoleto.Cedente.Agencia = CedenteAgencia;
                objBoleto.Cedente.AgenciaDigito = CedenteAgDV;
                objBoleto.Cedente.Conta = CedenteConta;
                objBoleto.Cedente.ContaDigito = CedenteContaDV;
                objBoleto.Cedente.Convenio = CedenteConvenio;
                objBoleto.Cedente.CodigoCedente = CedenteConvenio;
                objBoleto.Cedente.CNPJCPF = CedenteCNPJ;
                // Text fields are trimmed and so must not be null. This code sits outside the try,
                // so a null throws to the caller instead of returning false.
                objBoleto.Cedente.Nome = CedenteNome.Trim();
                objBoleto.Cedente.Logradouro = CedenteLogradouro.Trim();
                objBoleto.Cedente.NumeroRes = CedenteNumeroRes.Trim();
                objBoleto.Cedente.Complemento = CedenteComplemento.Trim();
                objBoleto.Cedente.Bairro = CedenteBairro.Trim();
                objBoleto.Cedente.CEP = CedenteCEP.Trim();
                objBoleto.Cedente.Cidade = CedenteCidade.Trim();
                objBoleto.Cedente.UF = CedenteUF.Trim();
                objBoleto.Cedente.CaracTitulo = CaracTitulo.Simples;
                objBoleto.Cedente.ResponEmissao = ResponEmissao.Cedente;
                objBoleto.Cedente.TipoDocumento = TipoDocumento.Tradicional;

                // Only a digit count of exactly 11 is treated as an individual. A 14-digit number,
                // an empty value or any other length counts as a company.
                if (CedenteCNPJ.OnlyNumbers().Length == 11)
                {
                    objBoleto.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
                }
                else
                {
                    objBoleto.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;
                }

                // For code 1, Modalidade takes Right(3) of the wallet string, and the wallet
                // itself is cut to Left(2) before being stored on each title.
                if (CedenteBanco == 1)
                {
                    objBoleto.Cedente.Modalidade = CedenteCarteira.Right(3);
                    CedenteCarteira = CedenteCarteira.Left(2);
                }
                if (CedenteBanco == 399)
                {
                    objBoleto.Cedente.CodigoCedente = CedenteConvenio;
                }
                if (CedenteBanco == 748)
                {
                    objBoleto.Cedente.Modalidade = CedenteCarteira;
                }
                // For code 756 with a wallet longer than 2 characters, the wallet is reduced to
                // Left(2) parsed as a number. The leading zero is dropped, so "01" becomes "1".
                // The conversion is outside the try, so a non-numeric prefix throws to the caller.
                // Shorter wallets stay unchanged and get Modalidade "01".
                if (CedenteBanco == 756)
                {
                    if (CedenteCarteira.Length > 2)
                    {
                        objBoleto.Cedente.Modalidade = CedenteCarteira.Right(2);
                        CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                    }
                    else
                    {
                        objBoleto.Cedente.Modalidade = "01";
                    }
                }

                try
                {

                    for (int intCont = 0; intCont < arrBoletoNumDocumento.Length; intCont++)
                    {
                        strBoletoNumDocumento = arrBoletoNumDocumento[intCont];
                        strBoletoNossoNumero = arrBoletoNossoNumero[intCont];
                        // Convert.ToInt16 rejects values outside -32768..32767, and
                        // Convert.ToDateTime and the decimal and double conversions parse with the
                        // current culture. Any failure goes to the catch.
                        intBoletoParcelaNumero = Convert.ToInt16(arrBoletoParcelaNumero[intCont]);
                        dteBoletoDataDocumento = Convert.ToDateTime(arrBoletoDataDocumento[intCont]);
                        dteBoletoVencimento = Convert.ToDateTime(arrBoletoVencimento[intCont]);
                        vlrBoletoValor = Convert.ToDecimal(arrBoletoValor[intCont]);
                        // The comparison is case-insensitive, so with LicencaDLL "teste" or
                        // "TESTE" every slip's value is forced to 1.00 after parsing.
                        if (LicencaDLL.ToUpper() == "teste".ToUpper())
                        {
                            vlrBoletoValor = 1.00M;
                        }
                        vlrValorJurosDia = Convert.ToDouble(arrValorJurosDia[intCont]);
                        vlrValorDesconto = Convert.ToDouble(arrValorDesconto[intCont]);
                        vlrValorAcrescimo = Convert.ToDouble(arrValorAcrescimo[intCont]);
                        dteBoletoDataMoraJuros = Convert.ToDateTime(arrBoletoDataMoraJuros[intCont]);

                        // Each pass adds a new title to the component's list. Titles from earlier
                        // passes stay in it even if a later pass throws.
                        Titulo objBoletoTitulo = objBoleto.CriarTituloNaLista();

                        // The payer uses the same 11-digit rule as the issuer. Street number and
                        // complement are always blank because only the full address string is
                        // passed in.
                        if (SacadoCNPJCPF.OnlyNumbers().Length == 11)
                        {
                            objBoletoTitulo.Sacado.Pessoa = Pessoa.Fisica;
                        }
                        else
                        {
                            objBoletoTitulo.Sacado.Pessoa = Pessoa.Juridica;
                        }

                        objBoletoTitulo.Sacado.NomeSacado = SacadoNome.Trim();
                        objBoletoTitulo.Sacado.CNPJCPF = SacadoCNPJCPF.Trim();
                        objBoletoTitulo.Sacado.Email = SacadoEmail.Trim();
                        objBoletoTitulo.Sacado.Logradouro = SacadoEndereco.Trim();
                        objBoletoTitulo.Sacado.Numero = "";
                        objBoletoTitulo.Sacado.Complemento = "";
                        objBoletoTitulo.Sacado.Bairro = SacadoBairro.Trim();
                        objBoletoTitulo.Sacado.Cidade = SacadoCidade.Trim();
                        objBoletoTitulo.Sacado.UF = SacadoUF.Trim();
                        objBoletoTitulo.Sacado.CEP = SacadoCEP.Trim();
                        objBoletoTitulo.Sacado.Avalista = SacadoAvalista.Trim();

                        // The default payment-place text uses the bank name chosen by the switch.
                        // Codes 104, 341, 399, 748 and 756 replace it with fixed text.
                        objBoletoTitulo.LocalPagamento = string.Format("{0} {1}", "Pagar preferêncialmente nas agências do", objBoleto.Banco.Nome);

                        if (CedenteBanco == 104)
                        {
                            objBoletoTitulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ  VALOR LIMITE";
                        }
                        else if (CedenteBanco == 341)
                        {
                            objBoletoTitulo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                        }
                        else if (CedenteBanco == 399)
                        {
                            objBoletoTitulo.LocalPagamento = "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                        }
                        else if (CedenteBanco == 748)
                        {
                            objBoletoTitulo.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                        }
                        else if (CedenteBanco == 756)
                        {
                            objBoletoTitulo.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";
                        }

                        objBoletoTitulo.EspecieDoc = CedenteEspecie;
                        objBoletoTitulo.EspecieMod = "R$";

                        // Only an exact uppercase "N" means not accepted. "n", an empty string or
                        // anything else sets acceptance to yes.
                        if (CedenteAceite == "N")
                        {
                            objBoletoTitulo.Aceite = AceiteTitulo.Nao;
                        }
                        else
                        {
                            objBoletoTitulo.Aceite = AceiteTitulo.Sim;
                        }

                        // This is the wallet value after any adjustment above, so code 1 stores
                        // the two-character Left(2) result.
                        objBoletoTitulo.Carteira = CedenteCarteira;

                        intTotalParcelas += intTotalParcelas;

                        objBoletoTitulo.Parcela = intBoletoParcelaNumero;
                        // Parcela comes from the caller's list, while TotalParcelas is the entry
                        // count. Three entries numbered 4;5;6 therefore print as parcels 4, 5 and
                        // 6 of 3.
                        objBoletoTitulo.TotalParcelas = intQuantReports;

                        // When the bank declares a maximum length, the trimmed number is
                        // zero-filled to it. A non-positive maximum keeps the trimmed text as it
                        // is.
                        if (objBoletoTitulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                        {
                            objBoletoTitulo.NossoNumero = strBoletoNossoNumero.Trim().ZeroFill(objBoletoTitulo.Parent.Banco.TamanhoMaximoNossoNum);
                        }
                        else
                        {
                            objBoletoTitulo.NossoNumero = strBoletoNossoNumero.Trim();
                        }

                        // For code 1 with wallet "11", a short number is zero-filled to 5 instead,
                        // replacing the result above. The length check uses the untrimmed text, so
                        // surrounding spaces count toward the 5.
                        if (CedenteBanco == 1 && (CedenteCarteira == "11" && strBoletoNossoNumero.Length < 5))
                        {
                            objBoletoTitulo.NossoNumero = strBoletoNossoNumero.Trim().ZeroFill(5);
                        }

                        // Cedente is shared by all titles, so once a 17-character number sets
                        // Modalidade "21", the value also applies to every later title.
                        if (CedenteBanco == 1 && strBoletoNossoNumero.Length == 17)
                        {
                            objBoleto.Cedente.Modalidade = "21";
                        }

                        objBoletoTitulo.NumeroDocumento = strBoletoNumDocumento.Trim();
                        objBoletoTitulo.SeuNumero = strBoletoNumDocumento.Trim();
                        objBoletoTitulo.ValorDocumento = vlrBoletoValor;
                        // Fee, interest and discount amounts are parsed as double and then
                        // converted to decimal for the title.
                        objBoletoTitulo.ValorDespesaCobranca = Convert.ToDecimal(vlrValorAcrescimo);
                        objBoletoTitulo.ValorMoraJuros = Convert.ToDecimal(vlrValorJurosDia);
                        objBoletoTitulo.ValorDesconto = Convert.ToDecimal(vlrValorDesconto);
                        objBoletoTitulo.ValorAbatimento = 0;
                        objBoletoTitulo.PercentualMulta = Convert.ToDecimal(percMulta);
                        objBoletoTitulo.DataDocumento = dteBoletoDataDocumento;
                        objBoletoTitulo.DataProcessamento = DateTime.Now;
                        objBoletoTitulo.Vencimento = dteBoletoVencimento;
                        objBoletoTitulo.DataMoraJuros = dteBoletoDataMoraJuros;
                        // Discount and abatement dates both equal the due date, and the abatement
                        // amount is always zero.
                        objBoletoTitulo.DataDesconto = dteBoletoVencimento;
                        objBoletoTitulo.DataAbatimento = dteBoletoVencimento;
                        objBoletoTitulo.DiasNaoReceber = diasNaoReceber;

                        // Protest is set only when days are positive and the day type is below 3.
                        // The date is always calendar days after the due date: due on the 10th
                        // with diasProtesto 5 gives the 15th. Type 1 marks calendar days, and
                        // every other accepted type, including the default 2, 0 or a negative,
                        // marks business days.
                        if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                        {
                            objBoletoTitulo.DataProtesto = dteBoletoVencimento.AddDays(diasProtesto);
                            if (BoletoTipoDiasProtesto == 1)
                            {
                                objBoletoTitulo.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                            }
                            else
                            {
                                objBoletoTitulo.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
                            }
                        }

                        objBoletoTitulo.TextoLivre = BoletoMensagem;
                        objBoletoTitulo.Instrucao1 = BoletoInstrucao1; //Texto Instruções de cobrança
                        objBoletoTitulo.Instrucao2 = BoletoInstrucao2; //Texto Instruções de cobrança

                        // Instructions are added to the message list only when non-empty, so blank
                        // inputs print no empty lines.
                        if (BoletoInstrucao1.Length > 0)
                        {
                            objBoletoTitulo.Mensagem.Add(BoletoInstrucao1);
                        }

                        if (BoletoInstrucao2.Length > 0)
                        {
                            objBoletoTitulo.Mensagem.Add(BoletoInstrucao2);
                        }
                    }

                    // Settings are applied once after all titles exist: no preview, one copy, and
                    // output named by NomeArquivo.
                    fatura.SoftwareHouse = "CaldeNix - Componente de Emissão de Boleto Bancário";
                    fatura.MostrarPreview = false;
                    fatura.NumCopias = 1;
                    fatura.NomeArquivo = NomeArquivo;

                    // The HTML for every title added in the loop is generated in this single call.
                    fatura.GerarHTML();

                }
                catch (Exception ex)
                {
                    // Any exception from the loop or the render shows a modal warning with its
                    // message and returns false, so a Windows Forms context is needed to dismiss
                    // it.
                    MessageBox.Show("Erro - BoletoHTMLGerar.\r\n" + ex.Message + "\r\n", "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bRetorno = false;
                    return bRetorno;
                }

                // True is reached only after the license passes and GerarHTML returns without
                // throwing.
                bRetorno = true;
            }

            return bRetorno;
        }
    }
}
