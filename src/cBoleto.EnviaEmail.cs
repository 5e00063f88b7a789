/*
 * Builds one or more bank payment slips for a single payer from ';'-separated per-title lists,
 * then emails them through the boleto component. After a license check, every list is split. The
 * printer layout, the bank and the cedente are set up once on a shared BoletoComponent. Each loop
 * index i then creates one title from the i-th entry of every list. Settings on the shared
 * Cedente, such as Modalidade, apply to the whole batch, while payer data and instructions are
 * copied onto every title. Before each step, processando is updated so the catch block can report
 * where a failure happened.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL
{
    public partial class cBoleto
    {
        /// <summary>
        /// Per-title values arrive as ';'-separated strings that must line up by position. The
        /// cedente, payer, SMTP and instruction parameters are single values reused for every
        /// title. Returns false when the license check fails, true once EnviarEmail returns without
        /// throwing.
        /// </summary>
        public bool EnviaEmail(
            int CedenteBanco,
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
            string smtpHost,
            int smtpPort,
            string smtpUser,
            string smtpPasswd,
            string sfrom,
            string assunto,
            string mensagem,
            bool ssl,
            string CC = null, 
            string anexos = null, 
            bool pedeConfirma = false,
            bool tls = false,
            string BoletoParcelaNumero = "1",
            string BoletoDataMoraJuros = "",
            string CedenteAceite = "N",
            int BoletoTipoDiasProtesto = 2, 
            string LicencaDLL = "", 
            string SoftHouseCNPJ = "")
        {
            // dispEmail stays true and is passed unchanged to EnviarEmail. retorno is only set
            // just before each return.
            bool licencaok = false, retorno = false, dispEmail = true;
            string processando = "";
            string dirPath = apppath;
            // The license is checked against the cedente CNPJ and the software house CNPJ before
            // any input is parsed. A failed check returns false with no exception and no email.
            licencaok = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);

            if (!licencaok)
            { return false; }

            processando = "Array, Email Mensagem";
            // These splits run before the try block, so a null mensagem or a null per-title list
            // throws straight to the caller without the step report. Only CC and anexos are
            // coalesced to empty first.
            string[] msg = mensagem.Split('|');

            processando = "Array, Email CC";
            string[] ccArray = (CC ?? string.Empty).Split(';');

            processando = "Array, Email Anexos";
            // When anexos is null or empty, the split yields one empty-string element, and that
            // array is still passed to EnviarEmail.
            string[] anexosArray = (anexos ?? string.Empty).Split(';'); 

            processando = "Array, Boleto Numero Documento";
            // BoletoNumDocumento decides how many titles are made. For example, "100;101;102"
            // gives three, and every other list below is then read at indexes 0 to 2.
            string[] BoletoNumDoc = BoletoNumDocumento.Split(';');

            processando = "Array, Boleto Nosso Numero";
            string[] BoletoNossoNum = BoletoNossoNumero.Split(';');

            processando = "Array, Boleto Parcela Numero";
            // The parcel list defaults to "1", a single entry, so a call with several titles must
            // pass one parcel number per title.
            string[] BoletoSeuNum = BoletoParcelaNumero.Split(';');

            processando = "Array, Boleto Data Documento";
            string[] BoletoDtDoc = BoletoDataDocumento.Split(';');

            processando = "Array, Boleto Data Vencimento";
            string[] BoletoDtVenc = BoletoVencimento.Split(';');

            processando = "Array, Boleto Valor Documento";
            string[] BoletoVlrDoc = BoletoValor.Split(';');

            processando = "Array, Boleto Juros Dia";
            string[] BoletoValorJurosDia = valorJurosDia.Split(';');

            processando = "Array, Boleto Valor Desconto";
            string[] BoletoValorDesconto = valorDesconto.Split(';');

            processando = "Boleto Valor Acrescimo";
            string[] BoletoValorAcrescimo = valorAcrescimo.Split(';');

            processando = "Array, Boleto Data Mora/Juros";
            // With no mora/juros date list, the whole due-date list is reused, so each title's
            // mora date equals its own due date.
            if (BoletoDataMoraJuros.Length == 0)
                BoletoDataMoraJuros = BoletoVencimento;

            string[] BoletoDataMJ = BoletoDataMoraJuros.Split(';');

            #region Configura DLL
            //Declara Booleto
            processando = "Configurando a DLL";
            // The printer is attached to the component before its folders are set. Logos and
            // report templates are looked up under the Logos\Colorido and Reports subfolders of
            // apppath.
            Boleto.Fastreport.BoletoFastReport boletoPrinter = new Boleto.Fastreport.BoletoFastReport();
            Boleto.BoletoComponent _boleto = new Boleto.BoletoComponent();
            int qtdTitulos = 0;

            _boleto.BoletoPrinter = boletoPrinter;
            _boleto.ImprimirMensagemPadrao = true;
            boletoPrinter.DirLogo = String.Format("{0}\\Logos\\Colorido\\", dirPath); ;
            boletoPrinter.FastFileFolder = String.Format("{0}\\Reports\\", dirPath);

            int totalTit = BoletoNumDoc.Length;
            string cedenteNossoNum = string.Empty;
            string cedenteNumDoc = string.Empty;
            int cedenteSeuNumero = 0;
            // These hold the parsed values of the current title and are overwritten on each loop
            // pass.
            DateTime cedenteDataDocumento = DateTime.Now;
            DateTime cedenteDataVenc = DateTime.Now;
            DateTime cedenteDataMJ = DateTime.Now;
            decimal cedenteVlrDoc = 0;
            double cedenteValorJurosDia = 0;
            double cedenteValorDesconto = 0;
            double cedenteValorAcrescimo = 0;

            processando = "Configurando o Tipo Impressão";
            // The four checks are independent. A tipoImpressao matching none of them leaves Layout
            // at the printer's own default.
            if (tipoImpressao == eTipoImpressao.bolCarne)
                boletoPrinter.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Carne;

            if (tipoImpressao == eTipoImpressao.bolCompEntrega)
                boletoPrinter.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.CompEntrega;

            if (tipoImpressao == eTipoImpressao.bolFatura)
                boletoPrinter.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Fatura;

            if (tipoImpressao == eTipoImpressao.bolPadrao)
                boletoPrinter.Layout = BoletoDLL.Boleto.Enums.LayoutBoleto.Normal;

            processando = "Configurando o Banco";
            // Maps the numeric bank code to a TipoCobranca, and any code not listed falls back to
            // BancoDoBrasil instead of being rejected. This must run before the loop, which reads
            // _boleto.Banco.Nome and TamanhoMaximoNossoNum.
            switch (CedenteBanco)
            {
                case 1:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoBrasil;
                    break;

                case 4:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoNordeste;
                    break;

                case 21:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Banestes;
                    break;

                case 33:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Santander;
                    break;

                case 41:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Banrisul;
                    break;

                case 70:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BRB;
                    break;

                case 85:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Ailos;
                    break;

                case 104:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.CaixaEconomica;
                    break;

                case 237:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Bradesco;
                    break;

                case 341:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Itau;
                    break;

                case 389:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Mercantil;
                    break;

                case 399:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.HSBC;
                    break;

                case 422:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Safra;
                    break;

                case 748:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Sicredi;
                    break;

                case 756:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.Sicoob;
                    break;

                default:
                    _boleto.Banco.TipoCobranca = Boleto.Enums.TipoCobranca.BancoDoBrasil;
                    break;
            }

            processando = "Cedente Agencia";
            _boleto.Cedente.Agencia = CedenteAgencia;

            processando = "Cedente Agencia DV";
            _boleto.Cedente.AgenciaDigito = CedenteAgDV;

            processando = "Cedente Conta";
            _boleto.Cedente.Conta = CedenteConta;

            processando = "Cedente Conta DV";
            _boleto.Cedente.ContaDigito = CedenteContaDV;

            processando = "Cedente Convenio";
            _boleto.Cedente.Convenio = CedenteConvenio;

            processando = "Cedente Codigo Cedente";
            // The convenio value fills both Convenio and CodigoCedente.
            _boleto.Cedente.CodigoCedente = CedenteConvenio;

            processando = "Cedente CNPJ";
            _boleto.Cedente.CNPJCPF = CedenteCNPJ;

            processando = "Cedente Nome";
            // Cedente name and address fields are trimmed, while agency, account, convenio and
            // CNPJ are stored as given.
            _boleto.Cedente.Nome = CedenteNome.Trim();

            processando = "Cedente Logradouro";
            _boleto.Cedente.Logradouro = CedenteLogradouro.Trim();

            processando = "Cedente Numero Res";
            _boleto.Cedente.NumeroRes = CedenteNumeroRes.Trim();

            processando = "Cedente Complemento";
            _boleto.Cedente.Complemento = CedenteComplemento.Trim();

            processando = "Cedente Bairro";
            _boleto.Cedente.Bairro = CedenteBairro.Trim();

            processando = "Cedente CEP";
            _boleto.Cedente.CEP = CedenteCEP.Trim();

            processando = "Cedente Cidade";
            _boleto.Cedente.Cidade = CedenteCidade.Trim();

            processando = "Cedente UF";
            _boleto.Cedente.UF = CedenteUF.Trim();

            // Every slip is set up as a simple title issued by the cedente with an Escritural
            // document type. None of these come from parameters.
            _boleto.Cedente.CaracTitulo = Boleto.Enums.CaracTitulo.Simples;
            _boleto.Cedente.ResponEmissao = Boleto.Enums.ResponEmissao.Cedente;

            _boleto.Cedente.TipoDocumento = Boleto.Enums.TipoDocumento.Escritural;

            // A CNPJ/CPF whose OnlyNumbers() result has 11 characters is treated as PessoaFisica.
            // Any other length is treated as PessoaJuridica.
            if (CedenteCNPJ.OnlyNumbers().Length == 11)
                _boleto.Cedente.TipoInscricao = Boleto.Enums.PessoaCedente.PessoaFisica;
            else
                _boleto.Cedente.TipoInscricao = Boleto.Enums.PessoaCedente.PessoaJuridica;

            // For bank 1, the carteira parameter carries two values. Right(3) becomes Modalidade,
            // and CedenteCarteira itself is cut to Left(2). The loop's Carteira assignment and its
            // "11" check both see only that cut value.
            if (CedenteBanco == 1) //BANCO DO BRASIL
            {
                processando = "Cedente Modalidade";
                _boleto.Cedente.Modalidade = CedenteCarteira.Right(3);
                CedenteCarteira = CedenteCarteira.Left(2);
            }
            ;

            if (CedenteBanco == 399) //BANCO HSBC
            {
                processando = "Cedente Codigo Cedente";
            }

            _boleto.Cedente.CodigoCedente = CedenteConvenio;

            // For bank 748, the whole carteira also becomes Modalidade, and Carteira keeps the
            // same value.
            if (CedenteBanco == 748) //BANCO SICREDI
            {
                processando = "Cedente Modalidade";
                _boleto.Cedente.Modalidade = CedenteCarteira;
            }

            // For bank 756, a carteira longer than two characters is split. Right(2) becomes
            // Modalidade, and Left(2) is parsed as a number and written back, which drops leading
            // zeros (a left part of "01" becomes "1"). A carteira of two or fewer characters keeps
            // its value and gets Modalidade "01".
            if (CedenteBanco == 756) //BANCO SICOOB
            {
                if (Convert.ToInt16(CedenteCarteira.Length) > 2)
                {
                    processando = "Cedente Modalidade";
                    _boleto.Cedente.Modalidade = CedenteCarteira.Right(2);
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                    _boleto.Cedente.Modalidade = "01";
            }

            #endregion Configura DLL

            #region Sacado/Titulo
            //Dados do Sacado e do Título
            try
            {
                // Precondition: every other per-title list must have at least as many entries as
                // BoletoNumDocumento. A shorter list throws IndexOutOfRangeException inside the
                // try, which the catch block reports.
                totalTit = BoletoNumDoc.Length;
                for (int i = 0; i < totalTit; i++)
                {
                    cedenteNumDoc = BoletoNumDoc[i];
                    cedenteNossoNum = BoletoNossoNum[i];
                    // Convert uses the current culture, so dates and decimal separators must match
                    // the machine's regional settings. Each parcel number must also fit in Int16.
                    cedenteSeuNumero = Convert.ToInt16(BoletoSeuNum[i]);
                    cedenteDataDocumento = Convert.ToDateTime(BoletoDtDoc[i]);

                    cedenteDataVenc = Convert.ToDateTime(BoletoDtVenc[i]);
                    // A license string equal to "teste" in any letter case forces every title's
                    // value to 1.00, leaving the other data unchanged.
                    cedenteVlrDoc = Convert.ToDecimal(BoletoVlrDoc[i]);
                    //Criar titulo de Teste
                    if (LicencaDLL.ToUpper() == "teste".ToUpper())
                           cedenteVlrDoc = 1.00M; 

                    // Interest per day, discount and addition are parsed as double here and
                    // converted to decimal when assigned to the title.
                    cedenteValorJurosDia = Convert.ToDouble(BoletoValorJurosDia[i]);
                    cedenteValorDesconto = Convert.ToDouble(BoletoValorDesconto[i]);
                    cedenteValorAcrescimo = Convert.ToDouble(BoletoValorAcrescimo[i]);

                    cedenteDataMJ = Convert.ToDateTime(BoletoDataMJ[i]);

                    processando = "Boleto, Criar Titulo na Lista";
                    // CriarTituloNaLista adds a new title to the component's list. All titles
                    // built in this loop are sent together by the single EnviarEmail call after
                    // it.
                    Boleto.Titulo boletoTitulo = _boleto.CriarTituloNaLista();

                    processando = "Boleto, Sacado Tipo Pessoa";
                    // Payer data does not vary by index, so every title in one call goes to the
                    // same payer.
                    if (SacadoCNPJCPF.OnlyNumbers().Length == 11)
                    {
                        boletoTitulo.Sacado.Pessoa = Boleto.Enums.Pessoa.Fisica;
                    }
                    else
                    {
                        boletoTitulo.Sacado.Pessoa = Boleto.Enums.Pessoa.Juridica;
                    }

                    processando = "Boleto, Sacado Nome";
                    boletoTitulo.Sacado.NomeSacado = SacadoNome.Trim();

                    processando = "Boleto, Sacado CNPJ/CPF";
                    boletoTitulo.Sacado.CNPJCPF = SacadoCNPJCPF.Trim();

                    processando = "Boleto, Sacado Email";
                    boletoTitulo.Sacado.Email = SacadoEmail.Trim();

                    processando = "Boleto, Sacado Endereço";
                    boletoTitulo.Sacado.Logradouro = SacadoEndereco.Trim();
                    // The whole payer address goes into Logradouro, and number and complement are
                    // left blank.
                    boletoTitulo.Sacado.Numero = "";
                    boletoTitulo.Sacado.Complemento = "";

                    processando = "Boleto, Sacado Bairro";
                    boletoTitulo.Sacado.Bairro = SacadoBairro.Trim();

                    processando = "Boleto, Sacado Cidade";
                    boletoTitulo.Sacado.Cidade = SacadoCidade.Trim();

                    processando = "Boleto, Sacado UF";
                    boletoTitulo.Sacado.UF = SacadoUF.Trim();

                    processando = "Boleto, Sacado CEP";
                    boletoTitulo.Sacado.CEP = SacadoCEP.Trim();

                    processando = "Boleto, Sacado Avalista";
                    boletoTitulo.Sacado.Avalista = SacadoAvalista.Trim();

                    processando = "Boleto, Local Pagamento";
                    // The default payment-place text uses the bank name, which depends on the
                    // TipoCobranca set above. Banks 104, 341, 399, 748 and 756 replace it with
                    // fixed text.
                    boletoTitulo.LocalPagamento = String.Format("{0} {1}", "Pagar preferêncialmente nas agências do",
                        _boleto.Banco.Nome.Trim());

                    if (CedenteBanco == 104)   //Caixa
                    {
                        boletoTitulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTÉRICAS ATÉ O VALOR LIMITE";
                    }
                    else if (CedenteBanco == 341)  //Itau 
                    {
                        boletoTitulo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                    }
                    else if (CedenteBanco == 399)  //HSBC 
                    {
                        boletoTitulo.LocalPagamento = "PAGAR EM QUALQUER AGÊNCIA BANCARIA ATÉ O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                    }
                    else if (CedenteBanco == 748)  //Sicredi
                    {
                        boletoTitulo.LocalPagamento = "PAGÁVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CRÉDITO DO SICREDI";
                    }
                    else if (CedenteBanco == 756)  //Sicoob
                    {
                        boletoTitulo.LocalPagamento = "PAGÁVEL EM QUALQUER BANCO ATÉ O VENCIMENTO";
                    }

                    processando = "Boleto, Especie";
                    boletoTitulo.EspecieDoc = CedenteEspecie;
                    // The currency symbol is fixed, while the document kind comes from
                    // CedenteEspecie.
                    boletoTitulo.EspecieMod = "R$";

                    //Boleto
                    qtdTitulos++;

                    processando = "Boleto, Parcela Numero";
                    boletoTitulo.Parcela = cedenteSeuNumero;

                    processando = "Boleto, Parcela Total";
                    // TotalParcelas is the number of titles in this call, for example 3 for three
                    // document numbers. Parcela comes from the parcel list.
                    boletoTitulo.TotalParcelas = totalTit;

                    processando = "Boleto, Aceite";
                    // Only the exact string "N" gives Nao. Any other value, including lowercase
                    // "n" or an empty string, gives Sim.
                    if (CedenteAceite == "N")
                    {
                        boletoTitulo.Aceite = Boleto.Enums.AceiteTitulo.Nao;
                    }
                    else
                    {
                        boletoTitulo.Aceite = Boleto.Enums.AceiteTitulo.Sim;
                    }

                    processando = "Boleto, Carteira";
                    boletoTitulo.Carteira = CedenteCarteira;

                    processando = "Boleto, Nosso Numero";
                    // When the bank reports a positive maximum nosso número size, the trimmed
                    // number is zero-filled with ZeroFill to that size. A size of zero or less
                    // keeps the trimmed number as is.
                    if (boletoTitulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                    {
                        boletoTitulo.NossoNumero = cedenteNossoNum.Trim().ZeroFill(boletoTitulo.Parent.Banco.TamanhoMaximoNossoNum);
                    }
                    else
                    {
                        boletoTitulo.NossoNumero = cedenteNossoNum.Trim();
                    }

                    // For bank 1 with carteira "11", a raw number shorter than 5 characters
                    // replaces the previous result with ZeroFill(5). The length test uses the
                    // untrimmed value.
                    if (CedenteBanco == 1 && CedenteCarteira == "11" && cedenteNossoNum.Length < 5)
                    {
                        //BB aceita 5 num. sem convenio, para Boleto Web.
                        boletoTitulo.NossoNumero = cedenteNossoNum.Trim().ZeroFill(5);
                    }

                    // A 17-character nosso número for bank 1 sets Modalidade to "21" on the shared
                    // Cedente. Nothing resets it, so it stays "21" while later titles of the same
                    // call are built.
                    if (CedenteBanco == 1 && cedenteNossoNum.Length == (17))
                    {
                        //Alterar para Boleto com Vinculo.
                        _boleto.Cedente.Modalidade = "21";
                    }

                    processando = "Boleto, Numero Documento";
                    boletoTitulo.NumeroDocumento = cedenteNumDoc.Trim();

                    processando = "Boleto, Seu NUmero";
                    // The document number also fills SeuNumero, and the parcel list is not used
                    // for it.
                    boletoTitulo.SeuNumero = cedenteNumDoc.Trim();

                    processando = "Boleto, Valor Documento";
                    boletoTitulo.ValorDocumento = cedenteVlrDoc;


                    processando = "Boleto, Valor Acrescimo";
                    // The addition value is stored as ValorDespesaCobranca, and the per-day
                    // interest as ValorMoraJuros.
                    boletoTitulo.ValorDespesaCobranca = Convert.ToDecimal(cedenteValorAcrescimo); 


                    processando = "Boleto, Valor Juros Dia";
                    boletoTitulo.ValorMoraJuros = Convert.ToDecimal(cedenteValorJurosDia); 

                    processando = "Boleto, Valor Desconto";
                    boletoTitulo.ValorDesconto = Convert.ToDecimal(cedenteValorDesconto);

                    // Abatimento is always zero. The discount and abatement dates both take the
                    // title's due date.
                    boletoTitulo.ValorAbatimento = Decimal.Zero;

                    processando = "Boleto, Multa";
                    boletoTitulo.PercentualMulta = Convert.ToDecimal(percMulta);

                    processando = "Boleto, Data Documento";
                    boletoTitulo.DataDocumento = cedenteDataDocumento;
                    // DataProcessamento is the moment this loop runs, not a parameter value.
                    boletoTitulo.DataProcessamento = DateTime.Now;

                    processando = "Boleto, Data Vencimento";
                    boletoTitulo.Vencimento = cedenteDataVenc;

                    processando = "Boleto, Data Mora Juros";
                    boletoTitulo.DataMoraJuros = cedenteDataMJ;
                    boletoTitulo.DataDesconto = cedenteDataVenc;
                    boletoTitulo.DataAbatimento = cedenteDataVenc;

                    processando = "Boleto, Dias Não Receber";
                    boletoTitulo.DiasNaoReceber = diasNaoReceber;

                    processando = "Boleto, Tipo Dias Protesto";
                    // A protest date is set only when diasProtesto is positive and the type is
                    // below 3. Type 1 counts calendar days (Corridos), and any other value below
                    // 3, such as the default 2, counts business days (Uteis). For example,
                    // diasProtesto 5 gives a DataProtesto five days after the due date. Otherwise
                    // no protest fields are set.
                    if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                    {
                        boletoTitulo.DataProtesto = cedenteDataVenc.AddDays(diasProtesto);
                        if (BoletoTipoDiasProtesto == 1)
                        {
                            boletoTitulo.TipoDiasProtesto = Boleto.Enums.TipoDiasIntrucao.Corridos;
                        }
                        else
                        {
                            boletoTitulo.TipoDiasProtesto = Boleto.Enums.TipoDiasIntrucao.Uteis;
                        }
                    }

                    processando = "Boleto, Texto Livre";
                    // The same free text and instructions are copied onto every title of the
                    // batch.
                    boletoTitulo.TextoLivre = BoletoMensagem;

                    processando = "Boleto, Instrucao 1";
                    boletoTitulo.Instrucao1 = BoletoInstrucao1;
                    // Each non-empty instruction is also appended to the title's Mensagem list,
                    // instruction 1 before instruction 2.
                    if (BoletoInstrucao1.Length > 0)
                    {
                        boletoTitulo.Mensagem.Add(BoletoInstrucao1);
                    }

                    processando = "Boleto, Instrucao 2";
                    boletoTitulo.Instrucao2 = BoletoInstrucao2;
                    if (BoletoInstrucao2.Length > 0)
                    {
                        boletoTitulo.Mensagem.Add(BoletoInstrucao2);
                    }
                }

                #endregion Sacado/Titulo

                #region Enviar

                processando = "Enviando o Email";
                // The CC array is passed only when CC is non-empty; otherwise null is passed. The
                // '|'-split message parts and the attachments array go in as built above, with the
                // payer's email as recipient and the cedente name passed alongside.
                if (!string.IsNullOrEmpty(CC))
                {
                    _boleto.EnviarEmail(smtpHost, smtpPort, smtpUser, smtpPasswd, sfrom, SacadoEmail, assunto, msg, ssl, dispEmail, ccArray, anexosArray, pedeConfirma, true, CedenteNome, tls);
                }
                else
                {
                    _boleto.EnviarEmail(smtpHost, smtpPort, smtpUser, smtpPasswd, sfrom, SacadoEmail, assunto, msg, ssl, dispEmail, null, anexosArray, pedeConfirma, true, CedenteNome, tls);
                }

                #endregion Enviar
            }
            catch (Exception ex)
            {
                // Any failure while building or sending the slips ends here. Guard raises it to the
                // caller as an ACBrException naming the step, so the lines after it are not reached.
                Core.Exceptions.Guard.Against<Core.Exceptions.ACBrException>(true, ex.Message + "\n\rProcessando: " + processando + "\n\r" + ex.InnerException);
                MessageBox.Show("Erro - EnviaEmail." + "\r\n" + ">> Erro ocorrido em: " + processando + "\r\n" + ex.Message + "\r\n" + ex.InnerException, "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                retorno = false;
                return retorno;
            }

            // Reached only when every title was built and EnviarEmail returned without throwing.
            retorno = true;
            return retorno;
        }
    }
}
