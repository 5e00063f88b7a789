/*
 * Exposes a COM-visible boleto front end: it checks a licence, builds titles on a component from
 * the Boleto namespace, and either returns the computed slip fields or prints the slips.
 * GerarDadosBoleto and Imprimir both start with validaLicenca. They then map a numeric bank code
 * to a TipoCobranca, fill the cedente with per-bank changes to modality and carteira, and create
 * titles with CriarTituloNaLista. GerarDadosBoleto builds one title and returns the cedente field,
 * nosso número, barcode and typeable line. Imprimir reads semicolon-separated lists, builds one
 * title per entry and sends them all to the report printer in one run. Each call makes its own
 * component, so no title or cedente data carries over between calls.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BoletoDLL.Core.Exceptions;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("BoletoDLL.cBoleto")]
    [ComVisible(true)]
    public partial class cBoleto
    {
        #region Variables
        public string[] retornoSacadoNome;
        public string[] retornoNumeroDocumento;
        public string[] retornoNossoNumero;
        public string[] retornoDataVencimento;
        public string[] retornoDataBaixa;
        public string[] retornoDataOcorrencia;
        public string[] retornoValorTitulo;
        public string[] retornoValorRecebido;
        public string[] retornoValorJuros;
        public string[] retornoValorDesconto;
        public string[] retornoDataCredito;
        public string[] retornoMensagem;
        public string[] retornoOcorrencia;
        public string[] retornoMotivoRejeicaoComando;
        public string[] retornoValorTaxa;
        public string[] retornoValorMulta;
        public string[] retornoValorCredito;
        public string[] retornoAgencia;
        public string[] retornoCarteira;
        public string[] retornoCodigoCedente;
        public string[] retornoOcorrenciaDescricao;

        /// <summary>The print layout the caller picks.</summary>
        public enum eTipoImpressao { bolPadrao, bolCarne, bolFatura, bolCompEntrega }

        /// <summary>The remittance layout the caller picks.</summary>
        public enum eLayoutRemessa { CNAB240, CNAB400, DBT627 }

        // The folder that holds BoletoDLL.dll; Logos\Colorido\ and Reports\ are looked up under it.
        private readonly string apppath = Path.GetDirectoryName(typeof(cBoleto).Assembly.Location);
        #endregion

        #region Metodos
        /// <summary>
        /// The licence gate in front of every job: "teste" (any letter case) is the trial mode,
        /// whose slips are forced to 1.00 by each job; any other licence must equal the one the
        /// licence service issues for (cnpjSoftHouse, "Boleto", cnpjcpf).
        /// </summary>
        private bool validaLicenca(string cnpjcpf, string licenca, string cnpjSoftHouse)
        {
            // The comparison upper-cases both sides, so "Teste" or "TESTE" also count as trial. A
            // null licence is turned into an empty string first, so it falls through to the
            // service check instead of throwing.
            if ((licenca ?? "").ToUpper() == "teste".ToUpper())
                return true;
            try
            {
                var componente = new WSElvodor.controlelicenca();
                // Valid only when the caller's text equals, exactly and case-sensitively, the
                // licence the service computes from these three values.
                return licenca == componente.GerarLicenca(cnpjSoftHouse, "Boleto", cnpjcpf);
            }
            catch (Exception)
            {
                // Any failure here, such as the service being unreachable, counts as an invalid
                // licence, so without the service only the trial word passes.
                return false;
            }
        }

        /// <summary>
        /// Returns the licence the service issues for this soft-house and client document under the
        /// fixed product text "Boleto", which is the value validaLicenca later compares against. On
        /// failure the message and inner exception go to Guard.Against with a constant true
        /// condition, and then "ERRO" is returned.
        /// </summary>
        public string GerarLicenca(string cnpjSoftHouse, string cnpjcpf)
        {
            string ret = "";
            try
            {
                var componente = new WSElvodor.controlelicenca();
                ret = componente.GerarLicenca(cnpjSoftHouse, "Boleto", cnpjcpf);
                return ret;
            }
            catch (Exception ex)
            {
                Guard.Against<ACBrException>(true, "Erro - GerarLicenca.\r\n" + ex.Message + "\r\n" + ex.InnerException);
                return "ERRO";
            }
        }

        /// <summary>
        /// Builds one title on a fresh component and returns 1 with the four out strings filled, or
        /// 0 after reporting through Guard.Against. The out values are set to empty first, so any
        /// early return leaves them empty. The title gets no sacado, so only the bank-computed
        /// fields come back.
        /// </summary>
        public int GerarDadosBoleto(int CedenteBanco, string CedenteAgencia, string CedenteAgDV, string CedenteConta, string CedenteContaDV
            , string CedenteCarteira, string CedenteConvenio
            , string CedenteCNPJ, string CedenteNome, string BoletoNossoNumero, string BoletoNumDocumento, string BoletoVencimento, string BoletoValor
            , out string bolAgenciaCedente, out string bolNossoNumero, out string bolLinhaDigitavel, out string bolCodigoBarras
            , string BoletoParcelaNumero, string LicencaDLL = "", string SoftHouseCNPJ = "")
        {

            // passo names the step in progress; the catch appends it to the error text so a
            // failure says where it happened. Only steps inside the try are covered this way.
            var passo = string.Empty;
            bolAgenciaCedente = string.Empty;
            bolNossoNumero = string.Empty;
            bolLinhaDigitavel = string.Empty;
            bolCodigoBarras = string.Empty;

            var validLicenca = false;

            passo = "Validando licença";
            // Runs before the try, so a licence failure is reported as its own message and not as
            // a step error.
            validLicenca = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);

            if (!validLicenca)
            {
                Guard.Against<ACBrException>(true, "Licença Inválida!");
                return 0;
            }

            passo = "Pegando valores informados do Boleto";
            var BoletoTitNumDocumentos = BoletoNumDocumento;
            var BoletoTitNossoNumeroS = BoletoNossoNumero;
            // This conversion runs before the try. An empty or non-numeric parcel text therefore
            // throws straight to the caller, without the passo report below.
            var BoletoTitParcelaNumero = Convert.ToInt16(BoletoParcelaNumero);
            var BoletoTitVencimento = BoletoVencimento;
            var BoletoTitValor = BoletoValor;

            var BoletoTitNumDocumento = string.Empty;
            var BoletoTitNossoNumero = string.Empty;
            var DataDocumento = DateTime.Now;

            decimal BoletoTitValorTitulo;
            BoletoTitValorTitulo = 0;

            try
            {
                // A new component per call, so titles from earlier calls never affect this one's
                // result.
                var boleto = new Boleto.BoletoComponent();

                passo = "Selecionado o Banco";
                // Maps bank codes to collection types; any code not listed falls back to the same
                // type as code 1.
                switch (CedenteBanco)
                {
                    case 1:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoBrasil;
                        break;
                    case 4:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoNordeste;
                        break;
                    case 21:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Banestes;
                        break;
                    case 33:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Santander;
                        break;
                    case 41:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Banrisul;
                        break;
                    case 70:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BRB;
                        break;
                    case 85:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Ailos;
                        break;
                    case 104:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.CaixaEconomica;
                        break;
                    case 237:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Bradesco;
                        break;
                    case 341:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Itau;
                        break;
                    case 389:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Mercantil;
                        break;
                    case 399:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.HSBC;
                        break;
                    case 422:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Safra;
                        break;
                    case 748:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Sicredi;
                        break;
                    case 756:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Sicoob;
                        break;
                    default:
                        boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoBrasil;
                        break;
                }

                passo = "Pegando informações do Cedente";
                boleto.Cedente.Agencia = CedenteAgencia;
                boleto.Cedente.AgenciaDigito = CedenteAgDV;
                // Only the account number is trimmed and reduced to digits; agency and check
                // digits are passed as given.
                boleto.Cedente.Conta = CedenteConta.Trim().OnlyNumbers();
                boleto.Cedente.ContaDigito = CedenteContaDV;

                // For code 41 the convênio field is filled from the account, while CodigoCedente
                // below still takes CedenteConvenio.
                if (CedenteBanco == 41) //Banrisul 
                { boleto.Cedente.Convenio = CedenteConta; }
                else
                { boleto.Cedente.Convenio = CedenteConvenio; }

                boleto.Cedente.CodigoCedente = CedenteConvenio;
                boleto.Cedente.CNPJCPF = CedenteCNPJ;
                boleto.Cedente.Nome = CedenteNome;
                boleto.Cedente.CaracTitulo = Boleto.Enums.CaracTitulo.Simples;
                boleto.Cedente.ResponEmissao = Boleto.Enums.ResponEmissao.Cedente;
                boleto.Cedente.TipoDocumento = Boleto.Enums.TipoDocumento.Tradicional;

                // Exactly 11 digits means an individual. Any other count, including an empty
                // document, is treated as a legal entity.
                if (CedenteCNPJ.OnlyNumbers().Length == 11) // é cpf 
                {
                    boleto.Cedente.TipoInscricao = Boleto.Enums.PessoaCedente.PessoaFisica;
                }
                else // é cnpj
                {
                    boleto.Cedente.TipoInscricao = Boleto.Enums.PessoaCedente.PessoaJuridica;
                }

                // For code 1, Right(3) must read the full carteira text before CedenteCarteira is
                // cut to Left(2). The carteira also takes a 17-character nosso número into
                // account: in that case modality "21" overrides the value just set. The shortened
                // carteira is what the title and the check at the next carteira test see.
                if (CedenteBanco == 1) //Banco do Brasil
                {
                    boleto.Cedente.Modalidade = CedenteCarteira.Right(3);

                    if (BoletoNossoNumero.Length == 17)
                    {
                        boleto.Cedente.Modalidade = "21";
                    }
                    CedenteCarteira = CedenteCarteira.Left(2);
                }
                if (CedenteBanco == 399) //HSBC
                {
                    boleto.Cedente.CodigoCedente = CedenteConvenio;
                }
                if (CedenteBanco == 748) //Sicred
                {
                    boleto.Cedente.Modalidade = CedenteCarteira;
                }
                // For code 756, a carteira longer than 2 characters splits into a modality from
                // Right(2) and a carteira from Left(2). The carteira part passes through
                // Convert.ToInt16, which drops a leading zero ("01" becomes "1") and throws if
                // that part is not numeric. Shorter carteiras keep their text and get modality
                // "01".
                if (CedenteBanco == 756) //Bancoob
                {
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

                passo = "Boleto: Número Documento (Variáveis)";
                BoletoTitNumDocumento = BoletoTitNumDocumentos;

                passo = "Boleto: Nosso Número (Variáveis)";
                BoletoTitNossoNumero = BoletoTitNossoNumeroS;

                passo = "Boleto: Data Vencimento (Variáveis)";
                // Parsed with the current culture's date rules, so the caller's date text must
                // match the machine's format.
                DataDocumento = System.Convert.ToDateTime(BoletoTitVencimento);

                passo = "Boleto: Valor (Variáveis)";
                BoletoTitValorTitulo = System.Convert.ToDecimal(BoletoTitValor);

                // The trial override comes after parsing, so the value text must still be a valid
                // number. new decimal(100, 0, 0, false, 2) is 100 scaled by 10^2, which is 1.00.
                if (LicencaDLL.ToUpper() == ("teste".ToUpper())) //Se for para teste, não importa o valor
                {
                    BoletoTitValorTitulo = new decimal(100, 0, 0, false, 2);
                }

                // Adds the title to the component's list. The title's Parent is that component,
                // whose bank settings the nosso número step reads.
                var Boletotit = boleto.CriarTituloNaLista();
                passo = "Boleto: Espécie Documento";
                Boletotit.EspecieDoc = "DM";

                passo = "Boleto: Espécie Moeda";
                Boletotit.EspecieMod = "R$";

                Boletotit.Aceite = Boleto.Enums.AceiteTitulo.Nao;

                passo = "Boleto: Carteira";
                Boletotit.Carteira = CedenteCarteira;

                passo = "Boleto: Número Parcela";
                Boletotit.Parcela = BoletoTitParcelaNumero;

                passo = "Boleto: Total Parcelas";
                // Here the total is set to the parcel number itself. A call for parcel 3 therefore
                // shows 3 as the total.
                Boletotit.TotalParcelas = BoletoTitParcelaNumero;

                passo = "Boleto: Nosso Número";
                // When the bank reports a maximum length, the trimmed number is zero-filled to it;
                // when it reports none (0 or less), it is only trimmed.
                if(Boletotit.Parent.Banco.TamanhoMaximoNossoNum > 0 )
                    Boletotit.NossoNumero = BoletoTitNossoNumero.Trim().ZeroFill(Boletotit.Parent.Banco.TamanhoMaximoNossoNum);
                else
                    Boletotit.NossoNumero = BoletoTitNossoNumero.Trim();
                    
                // Compares against the already shortened carteira. The length test uses the
                // untrimmed text, and a match replaces the zero-fill from the step above with a
                // fill to 5.
                if (CedenteBanco == 1 && CedenteCarteira=="11" && BoletoTitNossoNumero.Length < 5)
                {
                    Boletotit.NossoNumero = BoletoTitNossoNumero.Trim().ZeroFill(5);
                }

                passo = "Boleto: Número Documento";
                Boletotit.NumeroDocumento = BoletoTitNumDocumento.Trim();

                passo = "Boleto: Seu Número";
                // Seu número and número documento carry the same trimmed text.
                Boletotit.SeuNumero = BoletoTitNumDocumento.Trim();                 //Isso aqui que é o número que irá aparecer para seu cliente

                passo = "Boleto: Valor Documento";
                Boletotit.ValorDocumento = BoletoTitValorTitulo;
                // The document date is the moment of the call, not a caller value. Mora, discount
                // and abatement dates all reuse the due date parsed above.
                Boletotit.DataDocumento = System.DateTime.Now;                      //Data do processamento do título

                passo = "Boleto: Data Vencimento";
                Boletotit.Vencimento = DataDocumento;

                passo = "Boleto: Data Mora/Juros";
                Boletotit.DataMoraJuros = DataDocumento;
                Boletotit.DataDesconto = DataDocumento;
                Boletotit.DataAbatimento = DataDocumento;

                passo = "Boleto: Retorna Agencia/Cedente";
                // The bank object computes all four results from the finished title, so every
                // title field must be set before this point.
                bolAgenciaCedente = boleto.Banco.MontarCampoCodigoCedente(Boletotit);

                passo = "Boleto: Retorna Nosso Número";
                bolNossoNumero = boleto.Banco.MontarCampoNossoNumero(Boletotit);

                passo = "Boleto: Retorna Código de Barras";
                bolCodigoBarras = boleto.Banco.MontarCodigoBarras(Boletotit);

                passo = "Boleto: Retorna Linha Digitável";
                // The typeable line is derived from the barcode string, so the barcode must be
                // built first.
                bolLinhaDigitavel = boleto.Banco.MontarLinhaDigitavel(bolCodigoBarras, Boletotit);

                return 1;
            }
            catch (Exception ex)
            {
                Guard.Against<ACBrException>(true, "Erro - GerarDadosBoleto.\r\n" + ex.Message + "\r\n>> Ocorrido em: " + passo + "\r\n" + ex.InnerException);
                return 0;
            }
        }

        /// <summary>
        /// Prints one slip per entry of the semicolon-separated lists and returns true once
        /// printing returns. It returns false on an invalid licence, without any message, or on any
        /// error in the loop or in printing, which is shown in a message box. The cedente, sacado,
        /// instruction and protest settings are shared by every title; the per-title fields come
        /// from the lists by position.
        /// </summary>
        public bool Imprimir(int CedenteBanco, string CedenteAgencia, string CedenteAgDV, string CedenteConta, string CedenteContaDV
                            , string CedenteCarteira, string CedenteConvenio
                            , string CedenteCNPJ, string CedenteNome, string CedenteLogradouro, string CedenteNumeroRes, string CedenteComplemento
                            , string CedenteBairro, string CedenteCEP, string CedenteCidade, string CedenteUF
                            , string BoletoNossoNumero, string BoletoNumDocumento, string BoletoDataDocumento, string BoletoVencimento, string BoletoValor
                            , eTipoImpressao tipoImpressao, int diasProtesto, double percMulta, int diasNaoReceber, string valorJurosDia
                            , string valorDesconto, string SacadoCNPJCPF, string SacadoNome
                            , string SacadoEndereco, string SacadoBairro, string SacadoCidade, string SacadoCEP, string SacadoUF
                            , string SacadoEmail, string SacadoAvalista, string BoletoMensagem, string BoletoInstrucao1
                            , string BoletoInstrucao2, string valorAcrescimo, string CedenteEspecie
                            , bool ImpressaoDireta, string nomeImpressora
                            , string BoletoParcelaNumero, string BoletoDataMoraJuros, string CedenteAceite = "N"
                            , int BoletoTipoDiasProtesto = 2, string LicencaDLL = "", string SoftHouseCNPJ = ""
                            , bool mensagemPadrao = true)
        {

            var valida = false;
            // The same licence gate as GerarDadosBoleto. Trial mode also forces every slip's value
            // to 1.00 in the loop below.
            valida = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);

            if (!valida)
            { return false; }

            // The lists are split before the try, so a null list string throws straight to the
            // caller. The count of document numbers drives the loop, and every other list needs at
            // least that many entries. A shorter list throws inside the loop and ends in the
            // message box.
            string[] BoletoTitNumDocumentos = BoletoNumDocumento.Split(';');
            string[] BoletoTitNossoNumeros = BoletoNossoNumero.Split(';');
            string[] BoletoTitParcelaNumeros = BoletoParcelaNumero.Split(';');
            string[] BoletoTitDataDocumentos = BoletoDataDocumento.Split(';');
            string[] BoletoTitVencimentos = BoletoVencimento.Split(';');
            string[] BoletoTitValors = BoletoValor.Split(';');
            string[] BoletoTitVlr_Juro_Dias = valorJurosDia.Split(';');
            string[] BoletoTitVlr_Desconto = valorDesconto.Split(';');
            string[] BoletoTitVlr_Acrescimo = valorAcrescimo.Split(';');
            string[] BoletoTitDataMoraJurosS = BoletoDataMoraJuros.Split(';');

            // The printer is attached to the component at the next assignment;
            // boletoComponent.Imprimir at the end relies on that assignment.
            var boletoFastReport = new Boleto.Fastreport.BoletoFastReport();
            var boletoComponent = new Boleto.BoletoComponent();
            var Z_LOTE_NUMERO = 0;
            var numparcelas = BoletoTitNumDocumentos.Length;

            var BoletoTitNumDocumento = string.Empty;
            var BoletoTitNossoNumero = string.Empty;
            var BoletoTitParcelaNumero = 0;

            var BoletoTitDataDocumento = System.DateTime.Now;
            var BoletoTitVencimento = System.DateTime.Now;
            var BoletoTitDataMoraJuros = System.DateTime.Now;
            decimal BoletoTitValorTitulo;
            BoletoTitValorTitulo = 0;

            double BoletoTitVlr_JuroDia = 0;
            double BoletoTitVlr_Desc = 0;
            double BoletoTitVlr_Acres = 0;

            boletoComponent.BoletoPrinter = boletoFastReport;            //REQUIRED: Assign an instance of a IBoletoPrinter.
            boletoComponent.ImprimirMensagemPadrao = mensagemPadrao;
            boletoFastReport.DirLogo = string.Format(@"{0}\Logos\Colorido\", apppath);
            boletoFastReport.FastFileFolder = string.Format(@"{0}\Reports\", apppath);

            // All four enum values are mapped. An integer outside the enum, which a COM caller can
            // pass, matches no case and leaves the printer's own default layout.
            switch (tipoImpressao)
            {
                case (eTipoImpressao.bolCarne):
                    boletoFastReport.Layout = Boleto.Enums.LayoutBoleto.Carne;
                    break;
                case (eTipoImpressao.bolCompEntrega):
                    boletoFastReport.Layout = Boleto.Enums.LayoutBoleto.CompEntrega;
                    break;
                case (eTipoImpressao.bolFatura):
                    boletoFastReport.Layout = Boleto.Enums.LayoutBoleto.Fatura;
                    break;
                case (eTipoImpressao.bolPadrao):
                    boletoFastReport.Layout = Boleto.Enums.LayoutBoleto.Normal;
                    break;

            }

            switch (CedenteBanco)
            {
                case 1:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoBrasil;
                    break;
                case 4:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoNordeste;
                    break;
                case 21:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Banestes;
                    break;
                case 33:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Santander;
                    break;
                case 41:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Banrisul;
                    break;
                case 70:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BRB;
                    break;
                case 85:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Ailos;
                    break;
                case 104:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.CaixaEconomica;
                    break;
                case 237:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Bradesco;
                    break;
                case 341:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Itau;
                    break;
                case 389:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Mercantil;
                    break;
                case 399:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.HSBC;
                    break;
                case 422:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Safra;
                    break;
                case 748:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Sicredi;
                    break;
                case 756:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Sicoob;
                    break;
                default:
                    boletoComponent.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoBrasil;
                    break;
            }
            
            // The cedente is set once and shared by every title the loop creates. Unlike
            // GerarDadosBoleto, the account is passed without reducing it to digits.
            boletoComponent.Cedente.Agencia = CedenteAgencia;
            boletoComponent.Cedente.AgenciaDigito = CedenteAgDV;
            boletoComponent.Cedente.Conta = CedenteConta;
            boletoComponent.Cedente.ContaDigito = CedenteContaDV;
            boletoComponent.Cedente.Convenio = CedenteConvenio;
            boletoComponent.Cedente.CodigoCedente = CedenteConvenio;
            boletoComponent.Cedente.CNPJCPF = CedenteCNPJ;
            boletoComponent.Cedente.Nome = CedenteNome.Trim();
            boletoComponent.Cedente.Logradouro = CedenteLogradouro.Trim();
            boletoComponent.Cedente.NumeroRes = CedenteNumeroRes.Trim();
            boletoComponent.Cedente.Complemento = CedenteComplemento.Trim();
            boletoComponent.Cedente.Bairro = CedenteBairro.Trim();
            boletoComponent.Cedente.CEP = CedenteCEP.Trim();
            boletoComponent.Cedente.Cidade = CedenteCidade.Trim();
            boletoComponent.Cedente.UF = CedenteUF.Trim();
            boletoComponent.Cedente.CaracTitulo = Boleto.Enums.CaracTitulo.Simples;
            boletoComponent.Cedente.ResponEmissao = Boleto.Enums.ResponEmissao.Cedente;
            boletoComponent.Cedente.TipoDocumento = Boleto.Enums.TipoDocumento.Tradicional;

            if (CedenteCNPJ.OnlyNumbers().Length == 11) // é cpf 
            {
                boletoComponent.Cedente.TipoInscricao = Boleto.Enums.PessoaCedente.PessoaFisica;
            }
            else // é cnpj
            {
                boletoComponent.Cedente.TipoInscricao = Boleto.Enums.PessoaCedente.PessoaJuridica;
            }

            // The carteira split for code 1 happens once, before the loop. The 17-character nosso
            // número check is done per title inside the loop.
            if (CedenteBanco == 1) //Banco do Brasil
            {
                boletoComponent.Cedente.Modalidade = CedenteCarteira.Right(3);
                CedenteCarteira = CedenteCarteira.Left(2);
            }
            if (CedenteBanco == 399) //HSBC
            {
                boletoComponent.Cedente.CodigoCedente = CedenteConvenio;
            }
            if (CedenteBanco == 748) //Sicred
            {
                boletoComponent.Cedente.Modalidade = CedenteCarteira;
            }
            if (CedenteBanco == 756) //Bancoob
            {
                // Carteiras longer than 2 characters split into Right(2) as modality and Left(2)
                // as a numeric carteira. Convert.ToInt16 drops a leading zero, so "01" becomes
                // "1"; this runs outside the try, so non-numeric text throws to the caller.
                if (CedenteCarteira.Length > 2)
                {
                    boletoComponent.Cedente.Modalidade = CedenteCarteira.Right(2);
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                    {boletoComponent.Cedente.Modalidade = "01"; }
            }

            try
            {
                numparcelas = BoletoTitNumDocumentos.Length;


                // Entry i of each list belongs to title i. Dates and numbers are parsed with the
                // current culture, so "10,50" and "10.50" read differently depending on the
                // machine.
                for (int Contador = 0; Contador < BoletoTitNumDocumentos.Length; Contador++)
                {
                    BoletoTitNumDocumento = BoletoTitNumDocumentos[Contador];
                    BoletoTitNossoNumero = BoletoTitNossoNumeros[Contador];
                    BoletoTitParcelaNumero = Convert.ToInt16(BoletoTitParcelaNumeros[Contador]);
                    BoletoTitDataDocumento = Convert.ToDateTime(BoletoTitDataDocumentos[Contador]);
                    BoletoTitVencimento = System.Convert.ToDateTime(BoletoTitVencimentos[Contador]);
                    BoletoTitDataMoraJuros = Convert.ToDateTime(BoletoTitDataMoraJurosS[Contador]);
                    BoletoTitValorTitulo = Convert.ToDecimal(BoletoTitValors[Contador]);

                    if (LicencaDLL.ToUpper() == ("teste".ToUpper())) //Se for para teste, não importa o valor
                    { BoletoTitValorTitulo = new decimal(100, 0, 0, false, 2); }

                    BoletoTitVlr_JuroDia = Convert.ToDouble(BoletoTitVlr_Juro_Dias[Contador]);
                    BoletoTitVlr_Desc = Convert.ToDouble(BoletoTitVlr_Desconto[Contador]);
                    BoletoTitVlr_Acres = Convert.ToDouble(BoletoTitVlr_Acrescimo[Contador]);

                    var Boletotit = boletoComponent.CriarTituloNaLista();

                    // The same payer is used for every title in the batch. A document that is not
                    // exactly 11 digits counts as a legal entity.
                    if (SacadoCNPJCPF.OnlyNumbers().Length == 11) // é cpf 
                    {
                        Boletotit.Sacado.Pessoa = BoletoDLL.Boleto.Enums.Pessoa.Fisica;
                    }
                    else // é cnpj
                    {
                        Boletotit.Sacado.Pessoa = BoletoDLL.Boleto.Enums.Pessoa.Juridica;
                    }

                    Boletotit.Sacado.NomeSacado    = SacadoNome.Trim();
                    Boletotit.Sacado.CNPJCPF       = SacadoCNPJCPF.Trim();
                    Boletotit.Sacado.Email         = SacadoEmail.Trim();
                    Boletotit.Sacado.Logradouro    = SacadoEndereco.Trim();
                    // Number and complement are left blank, so the whole street line the caller
                    // passes goes into Logradouro.
                    Boletotit.Sacado.Numero        = "";
                    Boletotit.Sacado.Complemento   = "";
                    Boletotit.Sacado.Bairro        = SacadoBairro.Trim();
                    Boletotit.Sacado.Cidade        = SacadoCidade.Trim();
                    Boletotit.Sacado.UF            = SacadoUF.Trim();
                    Boletotit.Sacado.CEP           = SacadoCEP.Trim();
                    Boletotit.Sacado.Avalista      = SacadoAvalista.Trim();

                    // Default payment place names the bank; CEF (104), Itaú, HSBC, Sicredi and
                    // Bancoob override it with fixed text. BancoDoNordeste (4) keeps the default.
                    Boletotit.LocalPagamento = string.Format("{0} {1}", "Pagar preferêncialmente nas agências do", boletoComponent.Banco.Nome.Trim());

                    // Bank code 104 uses the lottery-outlet text; codes 341, 399, 748 and 756 use
                    // their own fixed texts.
                    if (CedenteBanco == 104) //CEF
                    {
                        Boletotit.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ O VALOR LIMITE";
                    }
                    else if (CedenteBanco == 341) // Itaú
                    {
                        Boletotit.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                    }
                    else if (CedenteBanco == 399) // HSBC
                    {
                        Boletotit.LocalPagamento = "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                    }
                    else if (CedenteBanco == 748) // Sicred
                    {
                        Boletotit.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                    }
                    else if (CedenteBanco == 756) // Bancoob
                    {
                        Boletotit.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";
                    }


                    Boletotit.EspecieDoc = CedenteEspecie;
                    Boletotit.EspecieMod = "R$";

                    Z_LOTE_NUMERO = Z_LOTE_NUMERO + 1;
                    Boletotit.Parcela = BoletoTitParcelaNumero;
                    // The total is the number of entries in this call. Three document numbers make
                    // parcels show "of 3", whatever parcel numbers are passed.
                    Boletotit.TotalParcelas = numparcelas;

                    // Only an exact "N" means no acceptance; "n", an empty string or any other
                    // text prints as accepted.
                    if (CedenteAceite == "N")
                        Boletotit.Aceite = Boleto.Enums.AceiteTitulo.Nao;
                    else
                        Boletotit.Aceite = Boleto.Enums.AceiteTitulo.Sim;

                    Boletotit.Carteira = CedenteCarteira;
                    if (Boletotit.Parent.Banco.TamanhoMaximoNossoNum > 0)
                        Boletotit.NossoNumero = BoletoTitNossoNumero.Trim().ZeroFill(Boletotit.Parent.Banco.TamanhoMaximoNossoNum);
                    else
                        Boletotit.NossoNumero = BoletoTitNossoNumero.Trim();

                    // Compares against the carteira already cut to Left(2) before the loop. The
                    // short-number fill to 5 replaces the bank-length fill just above.
                    if (CedenteBanco == 1 && CedenteCarteira=="11" && BoletoTitNossoNumero.Length < 5) //Banco do Brasil
                    {
                        Boletotit.NossoNumero = BoletoTitNossoNumero.Trim().ZeroFill(5);
                    }
                    else if (CedenteBanco == 1 && BoletoTitNossoNumero.Length == 17)
                    {
                        boletoComponent.Cedente.Modalidade = "21";
                    }

                    Boletotit.NumeroDocumento = BoletoTitNumDocumento.Trim();
                    Boletotit.SeuNumero = BoletoTitNumDocumento.Trim();

                    Boletotit.ValorDocumento = BoletoTitValorTitulo;
                    // The acréscimo, juros-per-day and desconto values are parsed as double and
                    // then converted to decimal. Abatement is always 0.
                    Boletotit.ValorDespesaCobranca = Convert.ToDecimal(BoletoTitVlr_Acres);
                    Boletotit.ValorMoraJuros = Convert.ToDecimal(BoletoTitVlr_JuroDia);
                    Boletotit.ValorDesconto = Convert.ToDecimal(BoletoTitVlr_Desc);
                    Boletotit.ValorAbatimento = 0;
                    Boletotit.PercentualMulta = Convert.ToDecimal(percMulta);
                    Boletotit.DataDocumento = BoletoTitDataDocumento;
                    Boletotit.DataProcessamento = System.DateTime.Now;
                    Boletotit.Vencimento = BoletoTitVencimento;
                    Boletotit.DataMoraJuros = BoletoTitDataMoraJuros;
                    // Discount and abatement dates follow the due date. The mora date comes from
                    // its own list.
                    Boletotit.DataDesconto = BoletoTitVencimento;
                    Boletotit.DataAbatimento = BoletoTitVencimento;

                    Boletotit.DiasNaoReceber = diasNaoReceber;

                    // Protest is set only when diasProtesto is positive and the type is below 3.
                    // Type 1 means business days; 2, 0 or a negative value means calendar days; 3
                    // or more sets no protest. The date itself always adds plain calendar days: a
                    // due date plus 5 gives a protest date 5 days later, whatever the type.
                    if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                    {
                        Boletotit.DataProtesto = BoletoTitVencimento.AddDays(diasProtesto);
                        if (BoletoTipoDiasProtesto == 1)
                            Boletotit.TipoDiasProtesto = Boleto.Enums.TipoDiasIntrucao.Uteis;
                        else
                            Boletotit.TipoDiasProtesto = Boleto.Enums.TipoDiasIntrucao.Corridos;
                    }

                    // Empty instructions are not added to Mensagem but are still copied to
                    // Instrucao1/Instrucao2. A null instruction throws at the Length check.
                    Boletotit.TextoLivre = BoletoMensagem;
                    if (BoletoInstrucao1.Length > 0)
                        Boletotit.Mensagem.Add(BoletoInstrucao1);

                    if (BoletoInstrucao2.Length > 0)
                        Boletotit.Mensagem.Add(BoletoInstrucao2);

                    Boletotit.Instrucao1 = BoletoInstrucao1;
                    Boletotit.Instrucao2 = BoletoInstrucao2;

                }

                boletoFastReport.SoftwareHouse = "CaldeNix - Componente de Emissão de Boleto Bancário";          //Indica o representante e o nome do produto.
                boletoFastReport.MostrarPreview = true;                                      //Indica se é para mostrar o Preview.
                // Direct printing turns off both the preview and the printer setup dialog and
                // sends the slips to the named printer. Otherwise the preview stays on, as set
                // just above.
                if (ImpressaoDireta)
                {
                    boletoFastReport.MostrarPreview = false;
                    boletoFastReport.MostrarSetup = false;
                    boletoFastReport.NomeImpressora = nomeImpressora;
                }
                boletoFastReport.NumCopias = 1;               //Numero de copias a ser impressa.
                // All titles created in the loop are printed in this single call.
                boletoComponent.Imprimir();
                
                return true;

            }
            catch (Exception ex)
            {
                // Any exception from the loop or from printing ends here. The caller sees only
                // false, while the user sees the message box.
                MessageBox.Show("Erro - BoletoImprimir.\r\n" + ex.Message + "\r\n", "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
        #endregion
    }
}
