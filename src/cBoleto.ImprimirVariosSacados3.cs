/*
 * Builds a batch of bank payment slips (boletos) for one issuer (cedente) and many payers
 * (sacados), then prints them through a BoletoComponent that uses a BoletoFastReport printer. The
 * license is checked first, then the layout, bank and issuer data are set once on the component.
 * Parallel payer arrays are then read index by index, and each index becomes one title. After the
 * loop, the printer options are set and every title is printed in a single call. The local string
 * fase tracks the current step so a caught error can name where it happened; the method returns
 * true after printing and false on a license failure or a caught exception.
 */
using System;
using System.Web.UI;
using System.Windows.Forms;

//Boleto.net
using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Printer;
using BoletoDLL.Boleto.Fastreport;

using BoletoDLL.Core.Extensions;

namespace BoletoDLL
{
    /// <summary>
    /// ProgID: BoletoDLL.cBoleto - Não esquecer
    /// </summary>
    public partial class cBoleto
    {
        #region BoletoImprimirSacados3

        /// <summary>
        /// Cedente:
        /// CedenteBanco ? int              // adicinar relatórios = 104, 237, 341, 399
        /// CedenteAgencia ? string
        /// CedenteAgDV ? string
        /// CedenteConta ? string
        /// CedenteContaDV ? string
        /// CedenteCarteira ? string
        /// CedenteConvenio ? string
        /// CedenteCNPJ ? string
        /// CedenteNome ? string
        /// CedenteLogradouro ? string
        /// CedenteNumeroRes ? string
        /// CedenteComplemento ? string
        /// CedenteBairro ? string
        /// CedenteCEP ? string
        /// CedenteCidade ? string
        /// CedenteUF ? string
        /// CedenteAceite: (S) SIM / (N) NÃO (default “N”)
        /// 
        /// Sacado(a), ou seja o Cliente:
        /// BoletoNossoNumero ? string()  // OBRIGATÓRIO PARA 104 - 3=[CAIXA ECONOMICA], 237 - 7=[BRADESCO], 341 - 4=[ITAU]
        /// BoletoNumDocumento ? string() // número do documento
        /// BoletoDataDocumento ? string()
        /// BoletoVencimento ? string()
        /// BoletoValor ? string()
        /// SacadoCNPJCPF ? string()      // CPF ou CNPJ, somente numeros
        /// SacadoNome ? string()         // nome do cliente
        /// SacadoEndereco ? string()
        /// SacadoEnderecoNumero ? string()
        /// SacadoComplemento ? string()
        /// SacadoBairro ? string()
        /// SacadoCidade ? string()
        /// SacadoCEP ? string()
        /// SacadoUF ? string(); 
        /// SacadoEmail ? string()
        /// SacadoAvalista ? string()     // Nome|CPF/CNPJ
        /// BoletoMensagem ? string()
        /// BoletoInstrucao1 ? string()
        /// BoletoInstrucao2 ? string()
        /// BoletoParcelaNumero ? string()
        /// BoletoParcelaTotal ? string()
        /// BoletoDataMoraJuros ? string()  // se igual ao vencimento, usa o dia seguinte
        /// 
        /// Cálculo:
        /// BoletoTipoMulta ? string()      // Valor = 1, Percentual = 2
        /// BoletoMulta ? string()          // Valor ou percentual da multa (Ex. 3 para 3%)
        /// BoletoJurosDia ? string()       // Taxa Juros
        /// BoletoDesconto ? string()       // Descondo atribuido ao Boleto
        /// BoletoAcrescimo ? string()      // Acréscimo
        /// 
        /// nomeImpressora ? string  
        /// tipoImpressao ? cBoleto.eTipoImpressao
        /// ImpressaoDireta ? boolean       // Somente envia para a impressora, sem visualização
        /// diasProtesto ? int              // Informe o número de dias de protesto.
        /// diasNaoReceber ? int            // Informe o número de dias para o título protestar o Boleto quando não forem recebidos o pagamento dentro do vencimento.
        /// mensagemPadrao ? boolean        // (default true) Imprime mensagem padrao
        /// </summary>
        /// <param name="CedenteBanco"></param>              <param name="CedenteAgencia"></param>
        /// <param name="CedenteAgDV"></param>               <param name="CedenteConta"></param>
        /// <param name="CedenteContaDV"></param>            <param name="CedenteCarteira"></param>
        /// <param name="CedenteConvenio"></param>           <param name="CedenteCNPJ"></param>
        /// <param name="CedenteNome"></param>               <param name="CedenteLogradouro"></param>
        /// <param name="CedenteNumeroRes"></param>          <param name="CedenteComplemento"></param>
        /// <param name="CedenteBairro"></param>             <param name="CedenteCEP"></param>
        /// <param name="CedenteCidade"></param>             <param name="CedenteUF"></param> 
        /// <param name="BoletoNossoNumero"></param>         <param name="BoletoNumDocumento"></param>
        /// <param name="BoletoDataDocumento"></param>       <param name="BoletoVencimento"></param>
        /// <param name="BoletoValor"></param>               <param name="SacadoCNPJCPF"></param>   
        /// <param name="SacadoNome"></param>                <param name="SacadoEndereco"></param>
        /// <param name="SacadoEnderecoNumero"></param>      <param name="SacadoComplemento"></param>
        /// <param name="SacadoBairro"></param>              <param name="SacadoCidade"></param> 
        /// <param name="SacadoCEP"></param>                 <param name="SacadoUF"></param>
        /// <param name="SacadoEmail"></param>               <param name="SacadoAvalista"></param>
        /// <param name="BoletoMensagem"></param>            <param name="BoletoInstrucao1"></param>
        /// <param name="BoletoInstrucao2"></param>          <param name="BoletoAcrescimo"></param>
        /// <param name="CedenteEspecie"></param>            <param name="ImpressaoDireta"></param>
        /// <param name="nomeImpressora"></param>            <param name="tipoImpressao"></param>
        /// <param name="BoletoParcelaNumero"></param>       <param name="BoletoParcelaTotal"></param>
        /// <param name="BoletoDataMoraJuros"></param>
        /// <param name="CedenteAceite"></param>             <param name="diasProtesto"></param>
        /// <param name="BoletoTipoMulta"></param>           <param name="BoletoMulta"></param>
        /// <param name="diasNaoReceber"></param>            <param name="BoletoJurosDia"></param>
        /// <param name="BoletoDesconto"></param>            <param name="BoletoTipoDiasProtesto"></param>
        /// <param name="LicencaDLL"></param>                <param name="mensagemPadrao"></param>
        /// <param name="SoftHouseCNPJ"></param>
        /// <returns>return ? boolean</returns> 
        public bool ImprimirVariosSacados3(int CedenteBanco, string CedenteAgencia, string CedenteAgDV, string CedenteConta, string CedenteContaDV,
            string CedenteCarteira, string CedenteConvenio, string CedenteCNPJ, string CedenteNome, string CedenteLogradouro, string CedenteNumeroRes,
            string CedenteComplemento, string CedenteBairro, string CedenteCEP, string CedenteCidade, string CedenteUF,
            ref string[] BoletoNossoNumero, ref string[] BoletoNumDocumento, ref string[] BoletoDataDocumento, ref string[] BoletoVencimento,
            ref string[] BoletoValor, cBoleto.eTipoImpressao tipoImpressao, int diasProtesto, ref string[] BoletoTipoMulta, ref string[] BoletoMulta,
            int diasNaoReceber, ref string[] BoletoJurosDia, ref string[] BoletoDesconto,
            ref string[] SacadoCNPJCPF, ref string[] SacadoNome, ref string[] SacadoEndereco, ref string[] SacadoEnderecoNumero,
             ref string[] SacadoComplemento, ref string[] SacadoBairro, ref string[] SacadoCidade, ref string[] SacadoCEP, ref string[] SacadoUF,
             ref string[] SacadoEmail, ref string[] SacadoAvalista, ref string[] BoletoMensagem, ref string[] BoletoInstrucao1, ref string[] BoletoInstrucao2, 
             ref string[] BoletoAcrescimo, string CedenteEspecie, bool ImpressaoDireta, string nomeImpressora,
             ref string[] BoletoParcelaNumero, ref string[] BoletoParcelaTotal, ref string[] BoletoDataMoraJuros, string CedenteAceite = "N", int BoletoTipoDiasProtesto = 2,
             string LicencaDLL = "", string SoftHouseCNPJ = "", bool mensagemPadrao = true)
        {
            // Holds a description of the step now running; only the catch block reads it, to add
            // it to the error message.
            string fase = string.Empty;

            var permitirOK = false;
            // The license is checked before anything is built; on failure the method returns false
            // at once, with no message shown and no slips created.
            permitirOK = this.validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);
            if (!permitirOK)
            {
                return false;
            }

            // The component holds the bank, the issuer and the list of titles; the FastReport
            // object is attached as its printer and does the rendering.
            var printBoleto = new BoletoFastReport();
            var imprimirBoleto = new BoletoComponent();
            fase = "Configurações Básicas da DLL!";
            imprimirBoleto.BoletoPrinter = printBoleto;
            imprimirBoleto.ImprimirMensagemPadrao = mensagemPadrao;
            // Logos are read from Logos\Colorido and report templates from Reports, both under
            // this.apppath; the paths are joined with backslashes.
            printBoleto.DirLogo = string.Format(@"{0}\Logos\Colorido\", this.apppath);
            printBoleto.FastFileFolder = string.Format(@"{0}\Reports\", this.apppath);

            fase = "Configuração Tipo de Impressão";

            // These are independent ifs, not an else chain; a tipoImpressao matching none of the
            // four values leaves Layout at the printer's own default.
            if (tipoImpressao == cBoleto.eTipoImpressao.bolCarne)
            {
                printBoleto.Layout = LayoutBoleto.Carne;
            }

            if (tipoImpressao == cBoleto.eTipoImpressao.bolCompEntrega)
            {
                printBoleto.Layout = LayoutBoleto.CompEntrega;
            }

            if (tipoImpressao == cBoleto.eTipoImpressao.bolFatura)
            {
                printBoleto.Layout = LayoutBoleto.Fatura;
            }

            if (tipoImpressao == cBoleto.eTipoImpressao.bolPadrao)
            {
                printBoleto.Layout = LayoutBoleto.Normal;
            }

            fase = "Selecionando o Banco/Cedente";
            // Selects the bank's collection type from its numeric bank code, for example 237 gives
            // Bradesco and 756 gives Sicoob.
            switch (CedenteBanco)
            {
                case 1:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
                case 4:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.BancoDoNordeste;
                    break;
                case 21:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Banestes;
                    break;
                case 33:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Santander;
                    break;
                case 41:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Banrisul;
                    break;
                case 70:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.BRB;
                    break;
                case 85:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Ailos;
                    break;
                case 104:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.CaixaEconomica;
                    break;
                case 237:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Bradesco;
                    break;
                case 341:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Itau;
                    break;
                case 389:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Mercantil;
                    break;
                case 399:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.HSBC;
                    break;
                case 422:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Safra;
                    break;
                case 748:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Sicredi;
                    break;
                case 756:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.Sicoob;
                    break;
                // An unknown bank code falls back to Banco do Brasil here. The later bank-specific
                // branches still test the raw CedenteBanco number, so none of their tweaks apply
                // to such a code.
                default:
                    imprimirBoleto.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
            }

            fase = "Agência do Cedente";
            imprimirBoleto.Cedente.Agencia = CedenteAgencia;
            fase = "AgênciaDV do Cedente";
            imprimirBoleto.Cedente.AgenciaDigito = CedenteAgDV;
            fase = "Conta do Cedente";
            imprimirBoleto.Cedente.Conta = CedenteConta;
            fase = "ContaDV do Cedente";
            imprimirBoleto.Cedente.ContaDigito = CedenteContaDV;
            fase = "Convênio do Cedente";
            imprimirBoleto.Cedente.Convenio = CedenteConvenio;
            fase = "CódigoCedente do Cedente";
            // The convênio value is also stored as the issuer code, so both fields always carry
            // the same string.
            imprimirBoleto.Cedente.CodigoCedente = CedenteConvenio;
            fase = "CNPJ/CPF do Cedente";
            imprimirBoleto.Cedente.CNPJCPF = CedenteCNPJ;
            fase = "Nome do Cedente";
            // Name and address text fields are trimmed and passed through RemoveCe. The number,
            // CEP and UF fields are only trimmed. A null issuer string throws here, outside the
            // try block, so the exception reaches the caller instead of the message box.
            imprimirBoleto.Cedente.Nome = CedenteNome.Trim().RemoveCe();
            fase = "Endereço do Cedente";
            imprimirBoleto.Cedente.Logradouro = CedenteLogradouro.Trim().RemoveCe();
            fase = "EndereçoNúmero do Cedente";
            imprimirBoleto.Cedente.NumeroRes = CedenteNumeroRes.Trim();
            fase = "Complemento do Cedente";
            imprimirBoleto.Cedente.Complemento = CedenteComplemento.Trim().RemoveCe();
            fase = "Bairro do Cedente";
            imprimirBoleto.Cedente.Bairro = CedenteBairro.Trim().RemoveCe();
            fase = "CEP do Cedente";
            imprimirBoleto.Cedente.CEP = CedenteCEP.Trim();
            fase = "Cidade do Cedente";
            imprimirBoleto.Cedente.Cidade = CedenteCidade.Trim().RemoveCe();
            fase = "UF do Cedente";
            imprimirBoleto.Cedente.UF = CedenteUF.Trim();
            // Every slip in the batch is marked as a simple title, issued by the issuer, as a
            // book-entry document.
            imprimirBoleto.Cedente.CaracTitulo = CaracTitulo.Simples;
            imprimirBoleto.Cedente.ResponEmissao = ResponEmissao.Cedente;
            imprimirBoleto.Cedente.TipoDocumento = TipoDocumento.Escritural;

            fase = "Tipo Inscrição do Cedente";
            // A Brazilian CPF has 11 digits and a CNPJ has 14. So an issuer document of 11 digits
            // means an individual, and any other length, including empty, is treated as a company.
            if (CedenteCNPJ.OnlyNumbers().Length == 11)
            {
                imprimirBoleto.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
            }
            else
            {
                imprimirBoleto.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;
            }

            fase = "Modalidade do Boleto";
            // For Banco do Brasil the carteira string carries the modality as well. Right(3) goes
            // to Modalidade and the local CedenteCarteira is cut to its Left(2) part, which is the
            // value later stored on every title.
            if (CedenteBanco == 1)
            {
                imprimirBoleto.Cedente.Modalidade = CedenteCarteira.Right(3);
                CedenteCarteira = CedenteCarteira.Left(2);
            }

            if (CedenteBanco == 399)
            {
                imprimirBoleto.Cedente.CodigoCedente = CedenteConvenio;
            }

            // For Sicredi the whole carteira string is used as the modality, and the carteira
            // itself is left unchanged.
            if (CedenteBanco == 748)
            {
                imprimirBoleto.Cedente.Modalidade = CedenteCarteira;
            }

            // For Sicoob, a carteira longer than two characters is split into a modality and a
            // carteira. A carteira of two characters or less gets the fixed modality "01".
            if (CedenteBanco == 756)
            {
                if (CedenteCarteira.Length > 2)
                {
                    imprimirBoleto.Cedente.Modalidade = CedenteCarteira.Right(2);
                    // Converting through Int16 drops leading zeros: a Left(2) of "01" becomes "1".
                    // A non-numeric prefix throws FormatException here, before the try, so it
                    // reaches the caller.
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                {
                    imprimirBoleto.Cedente.Modalidade = "01";
                }
            }

            // Only errors from this point on are caught and reported with fase.
            try
            {
                int i = 0;
                // The number of slips equals the length of BoletoNossoNumero. Every other payer
                // array is read with the same index, so each must have at least that many
                // elements. A shorter one throws IndexOutOfRangeException, which is caught below,
                // and then nothing is printed.
                while (i < BoletoNossoNumero.GetLength(0))
                {
                    fase = "Incluindo Boletos";
                    var titulo = imprimirBoleto.CriarTituloNaLista();

                    // Payer type uses the same 11-digit rule as the issuer: 11 digits means an
                    // individual, and anything else means a company.
                    fase = "Verificando se é CPF ou CNPJ. " + i.ToString() + "\n\rValor: " + SacadoCNPJCPF[i];
                    if (SacadoCNPJCPF[i].OnlyNumbers().Length == 11)
                    {
                        titulo.Sacado.Pessoa = Boleto.Enums.Pessoa.Fisica;
                    }
                    else
                    {
                        titulo.Sacado.Pessoa = Boleto.Enums.Pessoa.Juridica;
                    }

                    fase = "Nome do Sacado, Index: " + i.ToString() + "\n\rValor: " + SacadoNome[i].Trim();
                    titulo.Sacado.NomeSacado = SacadoNome[i].Trim();
                    fase = "CNPJ/CPF do Sacado, Index: " + i.ToString();
                    titulo.Sacado.CNPJCPF = SacadoCNPJCPF[i].Trim();
                    fase = "Email do Sacado, Index: " + i.ToString();
                    titulo.Sacado.Email = SacadoEmail[i].Trim();
                    fase = "Endereço do Sacado, Index: " + i.ToString();
                    titulo.Sacado.Logradouro = SacadoEndereco[i].Trim();
                    fase = "EndereçoNúmero do Sacado, Index: " + i.ToString();
                    titulo.Sacado.Numero = SacadoEnderecoNumero[i].Trim();
                    fase = "EndereçoComplemento do Sacado, Index: " + i.ToString();
                    titulo.Sacado.Complemento = SacadoComplemento[i].Trim();
                    fase = "Bairro do Sacado, Index: " + i.ToString();
                    titulo.Sacado.Bairro = SacadoBairro[i].Trim();
                    fase = "Cidade do Sacado, Index: " + i.ToString();
                    titulo.Sacado.Cidade = SacadoCidade[i].Trim();
                    fase = "UF do Sacado, Index: " + i.ToString();
                    titulo.Sacado.UF = SacadoUF[i].Trim();
                    fase = "CEP do Sacado, Index: " + i.ToString();
                    titulo.Sacado.CEP = SacadoCEP[i].Trim();

                    // An empty SacadoAvalista array skips the guarantor for every title. An empty
                    // entry skips it for that title only.
                    if ((SacadoAvalista.Length != 0) && (SacadoAvalista[i] != string.Empty))
                    {
                        fase = "Avalista do Sacado, Index: " + i.ToString();
                        string[] avalista = SacadoAvalista[i].Split('|');
                        if (avalista[0] != null)
                        {
                            fase = "Avalista do Sacado, Index: " + i.ToString();
                            // The text before the '|' becomes the guarantor name: trimmed, cleaned
                            // by RemoveCe, cut by Left(40) and padded by FillLeft to 40 characters
                            // with spaces. Text after the '|', if present, becomes the guarantor's
                            // CPF/CNPJ.
                            titulo.Sacado.Avalista =
                                avalista[0].Trim().RemoveCe().Left(40).FillLeft(40, ' ');
                        }
                        if (avalista.Length > 1 && avalista[1] != null)
                        {
                            fase = "Avalista do Sacado CPF/CNPJ, Index: " + i.ToString();
                            titulo.Sacado.AvalistaCNPJCPF = avalista[1].Trim();
                        }
                    }

                    // The default payment-place text ends with the bank name, which depends on the
                    // TipoCobranca chosen above. Five bank codes then replace it with their own
                    // fixed wording.
                    titulo.LocalPagamento = string.Format("{0} {1}", "Pagar preferêncialmente nas agências do", imprimirBoleto.Banco.Nome.Trim());

                    if (CedenteBanco == 104)
                        titulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ O VALOR LIMITE";
                    else if (CedenteBanco == 341)
                        titulo.LocalPagamento =
                            "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                    else if (CedenteBanco == 399)
                        titulo.LocalPagamento =
                            "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                    else if (CedenteBanco == 748)
                        titulo.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                    else if (CedenteBanco == 756)
                        titulo.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";                  

                    fase = "Espécie do Documento, Index: " + i.ToString();
                    titulo.EspecieDoc = CedenteEspecie;
                    titulo.EspecieMod = "R$";
                    fase = "Número da Parcela, Index: " + i.ToString();
                    // An empty parcel number or total defaults to 1, because Convert.ToInt16 would
                    // throw on an empty string. Any other non-numeric text still throws and is
                    // caught below.
                    if (BoletoParcelaNumero[i] == string.Empty)
                    {
                        titulo.Parcela = 1;
                    }
                    else
                    {
                        titulo.Parcela = Convert.ToInt16(BoletoParcelaNumero[i]);
                    }

                    fase = "Total de Parcelas, Index: " + i.ToString();
                    if (BoletoParcelaTotal[i] == string.Empty)
                    {
                        titulo.TotalParcelas = 1;
                    }
                    else
                    {
                        titulo.TotalParcelas = Convert.ToInt16(BoletoParcelaTotal[i]);
                    }

                    fase = "Aceite, Index: " + i.ToString();
                    // Only the exact string "N" means no acceptance; "n", "" or any other value is
                    // treated as accepted.
                    if (CedenteAceite == "N")
                    {
                        titulo.Aceite = AceiteTitulo.Nao;
                    }
                    else
                    {
                        titulo.Aceite = AceiteTitulo.Sim;
                    }

                    fase = "Carteira, Index: " + i.ToString();
                    titulo.Carteira = CedenteCarteira;

                    fase = "Nosso Número, Index: " + i.ToString();
                    // When the bank reports a maximum "nosso número" length, the trimmed value is
                    // zero-filled to that width; otherwise it is used as given.
                    if (titulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                    {
                        titulo.NossoNumero = BoletoNossoNumero[i].Trim().ZeroFill(titulo.Parent.Banco.TamanhoMaximoNossoNum);
                    }
                    else
                    {
                        titulo.NossoNumero = BoletoNossoNumero[i].Trim();
                    }
                    // For Banco do Brasil carteira "11", a raw value shorter than 5 characters
                    // replaces the padding above with a 5-wide zero fill, so "123" becomes
                    // "00123". The check uses the already shortened carteira from the bank 1 split
                    // above.
                    if (CedenteBanco == 1 && CedenteCarteira == "11" && BoletoNossoNumero[i].Length < 5)
                        titulo.NossoNumero = BoletoNossoNumero[i].Trim().ZeroFill(5);

                    // A 17-character nosso número sets modality "21" on the shared issuer object,
                    // not on the title. That value then stays in place for every title that
                    // follows in the batch.
                    if (CedenteBanco == 1 && BoletoNossoNumero[i].Length == 17)
                        imprimirBoleto.Cedente.Modalidade = "21";

                    fase = "Número Documento, Index: " + i.ToString();
                    titulo.NumeroDocumento = BoletoNumDocumento[i].Trim();
                    // The same document number fills both the document number and the issuer's own
                    // reference (SeuNumero).
                    titulo.SeuNumero = BoletoNumDocumento[i].Trim();

                    fase = "Valor Documento, Index: " + i.ToString();
                    // Convert.ToDecimal parses with the current culture, so under a pt-BR culture
                    // "150,75" reads as 150.75. An empty string throws FormatException and a null
                    // string gives 0. The same applies to the surcharge, interest, discount and
                    // fine values below.
                    titulo.ValorDocumento = Convert.ToDecimal(BoletoValor[i]);

                    // When LicencaDLL equals "teste", ignoring case, each title's amount is forced
                    // to 1.00. BoletoValor is still parsed first, so an invalid value still fails.
                    if (LicencaDLL.ToUpper() == "teste".ToUpper())
                    {
                        titulo.ValorDocumento = 1.00M;
                    }

                    fase = "Valor Acréscimo, Index: " + i.ToString();
                    // The surcharge goes into the collection-expense field, and the rebate
                    // (abatimento) is always zero.
                    titulo.ValorDespesaCobranca = Convert.ToDecimal(BoletoAcrescimo[i]);
                    fase = "Valor Juros, Index: " + i.ToString();
                    titulo.ValorMoraJuros = Convert.ToDecimal(BoletoJurosDia[i]);
                    fase = "Valor Desconto, Index: " + i.ToString();
                    titulo.ValorDesconto = Convert.ToDecimal(BoletoDesconto[i]);
                    titulo.ValorAbatimento = 0;

                    fase = "Tipo Multa, Index: " + i.ToString();
                    // Only "1" means a fixed fine, with mora code '1' and the value in ValorMulta.
                    // Any other text, including empty, means a percentage, with code '2'. For
                    // example, type "2" with BoletoMulta "3" gives a 3% fine.
                    if (BoletoTipoMulta[i] == "1")
                    {
                        fase = "Valor da Multa, Index: " + i.ToString();
                        titulo.CodigoMora = '1';
                        titulo.ValorMulta = Convert.ToDecimal(BoletoMulta[i]);
                    }
                    else
                    {
                        fase = "Valor Percentual Multa, Index: " + i.ToString();
                        titulo.CodigoMora = '2';
                        titulo.PercentualMulta = Convert.ToDecimal(BoletoMulta[i]);
                    }

                    fase = "Data Documento, Index: " + i.ToString();
                    // Dates are parsed with Convert.ToDateTime under the current culture. The
                    // processing date is the moment the loop reaches this title.
                    titulo.DataDocumento = Convert.ToDateTime(BoletoDataDocumento[i]);
                    titulo.DataProcessamento = DateTime.Now;
                    fase = "Data Vencimento, Index: " + i.ToString();
                    titulo.Vencimento = Convert.ToDateTime(BoletoVencimento[i]);
                    fase = "Data Mora/Juros, Index: " + i.ToString();
                    // When the interest date equals the due date, interest starts the next day.
                    // For example, due 10/05 and mora 10/05 give a DataMoraJuros of 11/05. Any
                    // other date is used as given.
                    if (Convert.ToDateTime(BoletoVencimento[i]) == Convert.ToDateTime(BoletoDataMoraJuros[i]))
                    {
                        titulo.DataMoraJuros =
                            Convert.ToDateTime(BoletoDataMoraJuros[i]).AddDays(1);
                    }
                    else
                    {
                        titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[i]);
                    }
                    // The discount and rebate dates are both set to the due date.
                    titulo.DataDesconto = Convert.ToDateTime(BoletoVencimento[i]);
                    titulo.DataAbatimento = Convert.ToDateTime(BoletoVencimento[i]);
                    fase = "Dias não Receber, Index: " + i.ToString();
                    titulo.DiasNaoReceber = diasNaoReceber;

                    fase = "Informação Protesto, Index: " + i.ToString();
                    // A protest is set only when diasProtesto is positive and
                    // BoletoTipoDiasProtesto is below 3. Type 1 means business days, and any other
                    // value below 3 (default 2) means calendar days.
                    if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                    {
                        // The protest date always adds calendar days to the due date, whatever the
                        // day type. For example, due 10/05 with 5 days gives 15/05.
                        titulo.DataProtesto = Convert.ToDateTime(Convert.ToDateTime(BoletoVencimento[i]).AddDays(diasProtesto));
                        if (BoletoTipoDiasProtesto == 1)
                        {
                            titulo.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
                        }
                        else
                        {
                            titulo.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                        }
                    }

                    fase = "Boleto Mensagem, Index: " + i.ToString();
                    titulo.TextoLivre = BoletoMensagem[i];

                    fase = "Boleto Instrução 1, Index: " + i.ToString();
                    titulo.Instrucao1 = BoletoInstrucao1[i];
                    // A non-empty instruction is stored in its own field and also appended to the
                    // title's message list, with Instrucao1 before Instrucao2.
                    if (BoletoInstrucao1[i].Length > 0)
                    {
                        titulo.Mensagem.Add(BoletoInstrucao1[i]);
                    }

                    fase = "Boleto Instrução 2, Index: " + i.ToString();
                    titulo.Instrucao2 = BoletoInstrucao2[i];
                    if (BoletoInstrucao2[i].Length > 0)
                    {
                        titulo.Mensagem.Add(BoletoInstrucao2[i]);
                    }

                    ++i;
                }

                // Print settings apply to the whole batch: a preview by default and one copy.
                printBoleto.SoftwareHouse = "CaldeNix - Componente de Emissão de Boleto Bancário";
                printBoleto.MostrarPreview = true;
                // Direct printing turns off the preview and the printer setup dialog and sends
                // output to the named printer.
                if (ImpressaoDireta)
                {
                    fase = "Informado Impressão Direta";
                    printBoleto.MostrarPreview = false;
                    printBoleto.MostrarSetup = false;
                    printBoleto.NomeImpressora = nomeImpressora;
                }
                printBoleto.NumCopias = 1;

                fase = "Montando a Impressão";
                // Prints every title added by CriarTituloNaLista in the loop in one run, using the
                // layout chosen at the start.
                imprimirBoleto.Imprimir();
            }
            catch (Exception ex)
            {
                // Shows the exception text and the last fase reached, for example "Valor
                // Documento, Index: 2", and returns false instead of rethrowing.
                MessageBox.Show("Erro - BoletoImprimirSacados3.\r\n" + ex.Message + "\r\n\r\n>> Erro ocorrido em: " + fase, "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }


            // Reached only after Imprimir returns without throwing.
            return true;
        }
        #endregion        
    }
}
