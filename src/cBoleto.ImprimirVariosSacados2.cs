/*
 * Prints one batch of bank slips, one per payer, from a single cedente (issuer) and many parallel
 * arrays of per-slip data. ImprimirVariosSacados2 first checks the licence and builds a
 * BoletoFastReport printer and a BoletoComponent. It then sets the bank and the cedente's data
 * once, creates one title per index of the arrays, and hands the whole list to the printer in a
 * single Imprimir call. Every slip in the batch shares the same component and cedente, so settings
 * made on the cedente apply to all titles.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using BoletoDLL.Core;
using BoletoDLL.Core.Extensions;
using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Fastreport;


namespace BoletoDLL
{
    public partial class cBoleto
    {
        #region BoletoImprimirSacados2

        /// <summary>
        /// Index j of every per-slip array describes the same slip, and the slip count is taken
        /// from BoletoNossoNumero, so each other per-slip array must be at least that long; only
        /// SacadoAvalista may be empty. The arrays are passed by ref but are only read here.
        /// Returns false when the licence check fails or when any step inside the try block throws,
        /// and true only after Imprimir completes.
        /// </summary>
        public bool ImprimirVariosSacados2(int CedenteBanco, 
                                            String CedenteAgencia, 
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
                                          ref string[] BoletoNossoNumero,
                                          ref string[] BoletoNumDocumento,
                                          ref string[] BoletoDataDocumento,
                                          ref string[] BoletoVencimento,
                                          ref string[] BoletoValor,
                                          eTipoImpressao tipoImpressao,
                                          int diasProtesto,
                                          double percMulta,
                                          int diasNaoReceber,
                                          ref string[] BoletoJurosDia,
                                          ref string[] BoletoDesconto,
                                          ref string[] SacadoCNPJCPF,
                                          ref string[] SacadoNome,
                                          ref string[] SacadoEndereco,
                                          ref string[] SacadoEnderecoNumero,
                                          ref string[] SacadoComplemento,
                                          ref string[] SacadoBairro,
                                          ref string[] SacadoCidade,
                                          ref string[] SacadoCEP,
                                          ref string[] SacadoUF,
                                          ref string[] SacadoEmail,
                                          ref string[] SacadoAvalista,
                                          ref string[] BoletoMensagem,
                                          ref string[] BoletoInstrucao1,
                                          ref string[] BoletoInstrucao2,                                          
                                          ref string[] BoletoAcrescimo,
                                          string CedenteEspecie,
                                          bool ImpressaoDireta,
                                          string nomeImpressora,
                                          ref string[] BoletoParcelaNumero,
                                          ref string[] BoletoParcelaTotal,
                                          ref string[] BoletoDataMoraJuros,
                                          string CedenteAceite = "N",
                                          int BoletoTipoDiasProtesto = 2,
                                          string LicencaDLL = "",
                                          string SoftHouseCNPJ = "",
                                          bool mensagemPadrao = true)
        {
            bool retorno = false;

            // Nothing is built or printed unless validaLicenca accepts the cedente CNPJ, licence
            // and software-house CNPJ together.
            retorno = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);
            if (!retorno)
                return false;

            BoletoFastReport bfr = new BoletoFastReport();
            BoletoComponent boletocomponent = new BoletoComponent();

            // The component prints through this FastReport instance, so settings made on bfr later
            // in the method take effect at Imprimir.
            boletocomponent.BoletoPrinter = bfr;
            boletocomponent.ImprimirMensagemPadrao = mensagemPadrao;

            // Logos and report templates are looked up in fixed subfolders under apppath.
            bfr.DirLogo = String.Format(@"{0}\Logos\Colorido\", apppath);                
            bfr.FastFileFolder = String.Format(@"{0}\Reports\", apppath);

            // Only these four print types change the layout; any other value leaves bfr.Layout as
            // BoletoFastReport set it.
            if (tipoImpressao == eTipoImpressao.bolCarne)
                bfr.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Carne;

            if (tipoImpressao == eTipoImpressao.bolCompEntrega)
                bfr.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.CompEntrega;

            if (tipoImpressao == eTipoImpressao.bolFatura)
                bfr.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Fatura;

            if (tipoImpressao == eTipoImpressao.bolPadrao)
                bfr.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Normal;
            
            
            // Maps the numeric bank code to the component's collection type. An unrecognised code
            // does not fail; it falls back to BancoDoBrasil, like code 1.
            switch (CedenteBanco)
            {
                case 1:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
                case 4:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.BancoDoNordeste;
                    break;
                case 21:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Banestes;
                    break;
                case 33:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Santander;
                    break;
                case 41:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Banrisul;
                    break;
                case 70:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.BRB;
                    break;
                case 85:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Ailos;
                    break;
                case 104:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.CaixaEconomica;
                    break;
                case 237:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Bradesco;
                    break;
                case 341:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Itau;
                    break;
                case 389:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Mercantil;
                    break;
                case 399:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.HSBC;
                    break;
                case 422:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Safra;
                    break;
                case 748:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Sicredi;
                    break;
                case 756:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.Sicoob;
                    break;
                default:
                    boletocomponent.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
            }

            
            // This setup runs outside the try block, so a null string passed to Trim here, or a
            // bad number in the Sicoob carteira conversion, throws to the caller instead of
            // showing the message box.
            boletocomponent.Cedente.Agencia = CedenteAgencia; 
            boletocomponent.Cedente.AgenciaDigito = CedenteAgDV;
            boletocomponent.Cedente.Conta = CedenteConta; 
            boletocomponent.Cedente.ContaDigito = CedenteContaDV;
            boletocomponent.Cedente.Convenio = CedenteConvenio; 
            // The convênio doubles as the cedente code for every bank.
            boletocomponent.Cedente.CodigoCedente = CedenteConvenio;
            boletocomponent.Cedente.CNPJCPF = CedenteCNPJ; 
            boletocomponent.Cedente.Nome = CedenteNome.Trim(); 
            boletocomponent.Cedente.Logradouro = CedenteLogradouro.Trim(); 
            boletocomponent.Cedente.NumeroRes = CedenteNumeroRes.Trim(); 
            boletocomponent.Cedente.Complemento = CedenteComplemento.Trim(); 
            boletocomponent.Cedente.Bairro = CedenteBairro.Trim(); 
            boletocomponent.Cedente.CEP = CedenteCEP; 
            boletocomponent.Cedente.Cidade = CedenteCidade.Trim(); 
            boletocomponent.Cedente.UF = CedenteUF.Trim();

            boletocomponent.Cedente.CaracTitulo = CaracTitulo.Simples;
            boletocomponent.Cedente.ResponEmissao = ResponEmissao.Cedente;
            boletocomponent.Cedente.TipoDocumento = TipoDocumento.Escritural;
            // When OnlyNumbers yields 11 characters, the cedente is a natural person
            // (PessoaFisica); any other length, a 14-digit CNPJ for example, gives PessoaJuridica.
            if (CedenteCNPJ.OnlyNumbers().Length == 11)
                boletocomponent.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
            else
                boletocomponent.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;

            if (CedenteBanco == 1)
            {
                // For Banco do Brasil the carteira parameter carries two values. Its right part
                // (Right(3)) becomes the Modalidade, and the local variable is cut to its left
                // part (Left(2)), which every title later gets as Carteira.
                boletocomponent.Cedente.Modalidade = CedenteCarteira.Right(3);
                CedenteCarteira = CedenteCarteira.Left(2); 
            }

            if (CedenteBanco == 399)
                boletocomponent.Cedente.CodigoCedente = CedenteConvenio;

            // Sicredi uses the whole carteira string as the Modalidade and keeps it unchanged as
            // the carteira.
            if (CedenteBanco == 748)
                boletocomponent.Cedente.Modalidade = CedenteCarteira;

            if (CedenteBanco == 756)
            {
                // For Sicoob, a carteira longer than two characters is split. The right part
                // (Right(2)) becomes the Modalidade. The left part (Left(2)) goes through Int16,
                // which drops a leading zero: "01" becomes "1". A carteira of two characters or
                // fewer keeps its value and gets Modalidade "01".
                if (CedenteCarteira.Length > 2)
                {
                    boletocomponent.Cedente.Modalidade = CedenteCarteira.Right(2);
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                {
                    boletocomponent.Cedente.Modalidade = "01";
                }
            } 



            // From here on, any exception, such as a short array, a null string or a value that
            // will not convert, is shown in a message box and makes the method return false.
            // Because Imprimir is only called after the loop, nothing from the batch is printed in
            // that case.
            try
            {
                for (int j = 0; j < BoletoNossoNumero.GetLength(0); j++)
                {
                    // The title is created through the component, so titulo.Parent reaches the
                    // same Banco that the nosso número padding reads below.
                    BoletoDLL.Boleto.Titulo titulo = boletocomponent.CriarTituloNaLista();
                    // Same rule as for the cedente: a payer document of 11 characters after
                    // OnlyNumbers is Fisica, any other is Juridica.
                    if (SacadoCNPJCPF[j].OnlyNumbers().Length == 11)
                        titulo.Sacado.Pessoa = BoletoDLL.Boleto.Enums.Pessoa.Fisica;
                    else
                        titulo.Sacado.Pessoa = BoletoDLL.Boleto.Enums.Pessoa.Juridica;
                    
                    titulo.Sacado.NomeSacado = SacadoNome[j].Trim(); 
                    titulo.Sacado.CNPJCPF = SacadoCNPJCPF[j].Trim(); 
                    titulo.Sacado.Email = SacadoEmail[j].Trim(); 
                    titulo.Sacado.Logradouro = SacadoEndereco[j].Trim(); 
                    titulo.Sacado.Numero = SacadoEnderecoNumero[j].Trim(); 
                    titulo.Sacado.Complemento = SacadoComplemento[j].Trim(); 
                    titulo.Sacado.Bairro = SacadoBairro[j].Trim();
                    titulo.Sacado.Cidade = SacadoCidade[j].Trim(); 
                    titulo.Sacado.UF = SacadoUF[j].Trim(); 
                    titulo.Sacado.CEP = SacadoCEP[j].Trim();

                    // An empty avalista array skips this block for every slip, while a non-empty
                    // one must have an entry at each index. An entry is split on '|': the first
                    // part is the guarantor name, cut and padded to 40 characters, and the
                    // optional second part is the guarantor's CNPJ/CPF.
                    if (SacadoAvalista.Length != 0 && SacadoAvalista[j] != string.Empty)
                    {
                        string[] avalista = SacadoAvalista[j].Split('|');
                        if (avalista[0] != null)
                            titulo.Sacado.Avalista = avalista[0].Trim().RemoveCe().Left(40).FillLeft(40, ' ');
                        if (avalista.Length > 1 && avalista[1] != null)
                            titulo.Sacado.AvalistaCNPJCPF = avalista[1].Trim();
                        
                    }

                    // The default payment-place text reads Banco.Nome after TipoCobranca has been
                    // set above. The chain below replaces it for codes 104, 341, 399, 748 and 756.
                    titulo.LocalPagamento = String.Format("{0} {1}", "Pagar preferêncialmente nas agências do", boletocomponent.Banco.Nome.Trim());

                    if (CedenteBanco == 104)
                        titulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ O VALOR LIMITE";
                    else if (CedenteBanco == 341)
                        titulo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                    else if (CedenteBanco == 399)
                        titulo.LocalPagamento = "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                    else if (CedenteBanco == 748)
                        titulo.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                    else if (CedenteBanco == 756)
                        titulo.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";

                    titulo.EspecieDoc = CedenteEspecie;
                    titulo.EspecieMod = "R$";

                    // Parcel number and total go through Int16, so they must be numeric strings
                    // within Int16 range.
                    titulo.Parcela = Convert.ToInt16(BoletoParcelaNumero[j]);
                    titulo.TotalParcelas = Convert.ToInt16(BoletoParcelaTotal[j]);

                    // Only an exact uppercase "N" gives Nao; any other value, including "n" or an
                    // empty string, marks the title as accepted.
                    if (CedenteAceite == "N")
                    {
                        titulo.Aceite = BoletoDLL.Boleto.Enums.AceiteTitulo.Nao;
                    }
                    else
                    {
                        titulo.Aceite = BoletoDLL.Boleto.Enums.AceiteTitulo.Sim;
                    }

                    titulo.Carteira = CedenteCarteira;
                    // When the bank reports a positive maximum length, the nosso número is
                    // zero-filled to that length; otherwise the trimmed value is used as given.
                    if (titulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                    {
                        titulo.NossoNumero = BoletoNossoNumero[j].Trim().ZeroFill(titulo.Parent.Banco.TamanhoMaximoNossoNum);
                    }
                    else
                    {
                        titulo.NossoNumero = BoletoNossoNumero[j].Trim();
                    }

                    // This overrides the padding above for Banco do Brasil carteira "11", using
                    // the already-cut carteira, when the untrimmed nosso número is shorter than 5
                    // characters: it is zero-filled to 5 instead.
                    if (CedenteBanco == 1 && CedenteCarteira == "11" && BoletoNossoNumero[j].Length <5)
                        titulo.NossoNumero = BoletoNossoNumero[j].Trim().ZeroFill(5);

                    // This is set on the shared cedente, not on the title. A single 17-character
                    // Banco do Brasil nosso número therefore sets Modalidade "21" for every slip
                    // in the batch, including those already created.
                    if (CedenteBanco == 1 && BoletoNossoNumero[j].Length == 17)
                        boletocomponent.Cedente.Modalidade = "21";

                    titulo.NumeroDocumento = BoletoNumDocumento[j].Trim(); 
                    titulo.SeuNumero = BoletoNumDocumento[j].Trim(); 
                    // Convert.ToDecimal parses with the current culture, so the decimal separator
                    // in BoletoValor and the other money arrays must match it.
                    titulo.ValorDocumento = Convert.ToDecimal(BoletoValor[j]);
                    // A licence equal to "teste", in any letter case, replaces every slip's value
                    // with 1.00.
                    if (LicencaDLL.ToUpper() == "teste".ToUpper())
                        titulo.ValorDocumento = 1.00M;

                    titulo.ValorDespesaCobranca = Convert.ToDecimal(BoletoAcrescimo[j]); 
                    titulo.ValorMoraJuros = Convert.ToDecimal(BoletoJurosDia[j]); 
                    titulo.ValorDesconto = Convert.ToDecimal(BoletoDesconto[j]); 
                    titulo.ValorAbatimento = 0;
                    // Fine percentage, days not to receive and protest settings are batch-wide
                    // parameters, copied to every title.
                    titulo.PercentualMulta = Convert.ToDecimal(percMulta);                        

                    titulo.DataDocumento = Convert.ToDateTime(BoletoDataDocumento[j]); 
                    titulo.DataProcessamento = DateTime.Now; 
                    titulo.Vencimento = Convert.ToDateTime(BoletoVencimento[j]);
                    titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[j]);
                    // Discount and rebate dates are both set to the due date; the rebate value
                    // itself is always zero.
                    titulo.DataDesconto = Convert.ToDateTime(BoletoVencimento[j]);
                    titulo.DataAbatimento = Convert.ToDateTime(BoletoVencimento[j]);                        
                    titulo.DiasNaoReceber = diasNaoReceber;                        
                    // Protest data is only set when diasProtesto is positive and
                    // BoletoTipoDiasProtesto is below 3. For example, 5 days gives the due date
                    // plus 5. Type 1 counts calendar days (Corridos); any other value below 3,
                    // including the default 2, counts business days (Uteis).
                    if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                    {
                        titulo.DataProtesto = Convert.ToDateTime(Convert.ToDateTime(BoletoVencimento[j])).AddDays(diasProtesto);
                        if (BoletoTipoDiasProtesto == 1)
                            titulo.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                        else
                            titulo.TipoDiasProtesto = TipoDiasIntrucao.Uteis; 
                    }
                    
                    
                    // Each non-empty instruction is added as a message line, and both are also
                    // kept in Instrucao1 and Instrucao2. A null instruction throws at Length and
                    // ends the batch through the catch block.
                    titulo.TextoLivre = BoletoMensagem[j];
                    if (BoletoInstrucao1[j].Length>0)
                        titulo.Mensagem.Add(BoletoInstrucao1[j]);
                    if (BoletoInstrucao2[j].Length > 0)
                        titulo.Mensagem.Add(BoletoInstrucao2[j]);

                    titulo.Instrucao1 = BoletoInstrucao1[j];
                    titulo.Instrucao2 = BoletoInstrucao2[j];
                                                                    
                }

                
                bfr.SoftwareHouse = "CaldeNix - Componente de Emissão de Boleto Bancário";
                // Preview is the default. Direct printing turns off both preview and the
                // printer-setup dialog and sends the batch to the named printer.
                bfr.MostrarPreview = true;
                if (ImpressaoDireta)
                {
                    bfr.MostrarPreview = false;
                    bfr.MostrarSetup = false;
                    bfr.NomeImpressora = nomeImpressora;
                }
                bfr.NumCopias = 1;
                // A single Imprimir call renders every title created in the loop as one print job
                // of one copy.
                boletocomponent.Imprimir();                    
            }
            catch (Exception Ex)
            {
                // The error is reported to the user in a dialog rather than rethrown, so callers
                // only see the false return value.
                MessageBox.Show("Erro - BoletoImprimirSacados2.\r\n" + Ex.Message + "\r\n", "CaldeNix - BoletoDLL",
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }       
        #endregion BoletoImprimirSacados2
    }
}
