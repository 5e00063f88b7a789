/*
 * Builds one bank remittance file (remessa) for a batch of títulos from parallel arrays, one entry
 * per título, and writes it to disk. After the license check passes, it sets up a BoletoComponent
 * with its output folder, a FastReport printer, the bank, the cedente data and per-bank
 * carteira/modalidade rules. It then loops over the arrays, adds one Titulo per index with its
 * sacado, avalista, amounts, dates, discounts, protest and occurrence code, and calls
 * GerarRemessa. Before each step msgErro is set to a description, so the error box names the last
 * step reached.
 */
using System;
using System.Security.Cryptography;
using System.Text;               // Para StringBuilder
using System.Windows.Forms;
using System.IO;                 // Para StreamWriter
using System.Reflection; // Para Assembly
using BoletoDLL.Core.Extensions;
using System.EnterpriseServices;   

using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Boleto.Interfaces;
using BoletoDLL.Boleto.Printer;
using BoletoDLL.Boleto.Arquivo;
using BoletoDLL.Boleto.Fastreport;

namespace BoletoDLL
{
    /// <summary>
    /// Descrição resumida de cBoleto.
    /// </summary>
    public partial class cBoleto
    {

        #region Métodos Públicos

        /// <summary>
        /// Gera o arquivo de REMESSA no layout CNAB400
        /// </summary>
        /// <param name="CedenteBanco">codigo do banco do cedente</param>
        /// <param name="CedenteAgencia">cedente agencia</param>
        /// <param name="CedenteAgDV">Agencia Digito do cedente</param>
        /// <param name="CedenteConta"> cedente conta</param>
        /// <param name="CedenteContaDV">digito da conta</param>
        /// <param name="CedenteCarteira">cedente carteira</param>
        /// <param name="CedenteConvenio">cedente convenio</param>
        /// <param name="CedenteCNPJ">cedente cnpj</param>
        /// <param name="CedenteNome">cedente nome</param>
        /// <param name="CedenteLogradouro">cedente logradouro</param>
        /// <param name="CedenteNumeroRes">cedente numeo residencia</param>
        /// <param name="CedenteComplemento">cedente complemento</param>
        /// <param name="CedenteBairro">cedente bairro</param>
        /// <param name="CedenteCEP">cedente cep</param>
        /// <param name="CedenteCidade">cedente cidade</param>
        /// <param name="CedenteUF">cedente uf</param>
        /// <param name="CedenteAceite">cedente aceite N/D</param>
        /// <param name="BoletoNossoNumero">numero nosso numero</param>
        /// <param name="BoletoNumDocumento">numero documento</param>
        /// <param name="BoletoDataDocumento">data do documento</param>
        /// <param name="BoletoVencimento">data do vencimento</param>
        /// <param name="BoletoValor">valor total</param>
        /// <param name="tipoImpressao">tipo de impressão do boleto bolPadrao - airBoleto - airCarne</param>
        /// <param name="BoletoTipoDiasProtesto">tipo histução de protesto</param>
        /// <param name="diasProtesto">numero de dias para protesto</param>
        /// <param name="diasNaoReceber">numero de dias para não receber</param>
        /// <param name="percMulta">percentual de multa</param>
        /// <param name="BoletoJurosDia">juros cobrado ao dia</param>
        /// <param name="BoletoDesconto">desconto</param>
        /// <param name="SacadoCNPJCPF">sacado cpf/cnpj</param>
        /// <param name="SacadoNome">sacado nome</param>
        /// <param name="SacadoEndereco">sacado endereço</param>
        /// <param name="SacadoEnderecoNumero">sacado numero</param>
        /// <param name="SacadoComplemento">sacado complemento</param>
        /// <param name="SacadoBairro">sacado bairro</param>
        /// <param name="SacadoCidade">sacado cidade</param>
        /// <param name="SacadoCEP">sacado cep</param>
        /// <param name="SacadoUF">sacado uf</param>
        /// <param name="SacadoEmail">sacado email</param>
        /// <param name="SacadoAvalista">sacado avalista</param>
        /// <param name="BoletoMensagem">mensagem do boleto</param>
        /// <param name="BoletoInstrucao1">instrução enviado para o banco 1</param>
        /// <param name="BoletoInstrucao2">instrução enviado para o banco 2</param>
        /// <param name="BoletoAcrescimo">valos de acréscimo</param>
        /// <param name="BoletoParcelaNumero">parcela numero</param>
        /// <param name="BoletoParcelaTotal">parcela total</param>
        /// <param name="BoletoDataMoraJuros">data de cobrança do juros</param>
        public bool RemessaGerar2(int CedenteBanco, string CedenteAgencia, string CedenteAgDV, string CedenteConta, string CedenteContaDV, string CedenteCarteira, string CedenteConvenio, string CedenteCNPJ, string CedenteNome, string CedenteLogradouro, string CedenteNumeroRes, string CedenteComplemento, string CedenteBairro, string CedenteCEP, string CedenteCidade, string CedenteUF, ref string[] BoletoNossoNumero, ref string[] BoletoNumDocumento, ref string[] BoletoDataDocumento, ref string[] BoletoVencimento, ref string[] BoletoValor, eTipoImpressao tipoImpressao, int diasProtesto, double percMulta, int diasNaoReceber, ref string[] BoletoJurosDia, ref string[] BoletoDesconto, ref string[] SacadoCNPJCPF, ref string[] SacadoNome, ref string[] SacadoEndereco, ref string[] SacadoEnderecoNumero, ref string[] SacadoComplemento, ref string[] SacadoBairro, ref string[] SacadoCidade, ref string[] SacadoCEP, ref string[] SacadoUF, ref string[] SacadoEmail, ref string[] SacadoAvalista, ref string[] BoletoMensagem, ref string[] BoletoInstrucao1, ref string[] BoletoInstrucao2, ref string[] BoletoAcrescimo, ref string[] BoletoParcelaNumero, ref string[] BoletoParcelaTotal, ref string[] BoletoDataMoraJuros, ref string[] BoletoOcorrenciaCodigo, string CedenteEspecie, eLayoutRemessa cnab, int RemessaNumero, string DiretorioArquivo, out string NomeArquivo,
            // Opcionais
            string CedenteAceite = "N", int BoletoTipoDiasProtesto = 2, string CedenteBancoEmiteBoleto = "N", string CedenteLeaiuteArquivo = "081", string CedenteLeiauteLote = "040", string LicencaDLL = "", string SoftHouseCNPJ = "", bool semMSG = false)
        {
            // nomearq holds the file-name part of DiretorioArquivo; it is computed once to choose
            // the output folder and again before generation to decide whether to override the
            // component's file name.
            string nomearq = string.Empty;
            string asterisco = string.Empty;
            string msgErro = string.Empty;
            // Only the boolean result of validaLicenca decides whether anything is built; the
            // license string is read again later for the per-título amount.
            bool autorizado = false;

            // Valida Licença de Uso da DLL
            autorizado = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);

            // When the license check fails, no component is created and no message is shown.
            // NomeArquivo is set to empty because an out parameter must be assigned on every
            // return path.
            if (!autorizado)
            {
                NomeArquivo = "";
                msgErro = "";
                return false;
            }
            else
            {
                // msgErro works as a breadcrumb: each step overwrites it first, and the catch
                // block adds its value to the exception text. Steps before the try block are
                // outside that catch, so an exception there reaches the caller with no message
                // box.
                msgErro = "Configurações Básicas da DLL!";
                // The FastReport printer and the remittance component are created per call and
                // linked below, so settings made on boleto after the link still apply to the
                // component's printer.
                BoletoDLL.Boleto.Fastreport.BoletoFastReport boleto = new BoletoDLL.Boleto.Fastreport.BoletoFastReport();
                BoletoDLL.Boleto.BoletoComponent boletoRemessa = new BoletoDLL.Boleto.BoletoComponent();

                msgErro = "Pega Diretório do Arquivo Remessa";
                // DiretorioArquivo may be either a full file path or a directory. Path.GetFileName
                // returns an empty string when the path ends in a separator, which is how the
                // branches below tell the two cases apart; an existing directory given without it
                // gets one. A bare file name is written in the current directory.
                if (Directory.Exists(DiretorioArquivo))
                    DiretorioArquivo += Path.DirectorySeparatorChar;
                // For a bare file name such as "arq.rem" GetDirectoryName returns an empty string,
                // which is mapped to "." so the folder built below becomes ".\".
                string dirarq_rem = Path.GetDirectoryName(DiretorioArquivo);
                if (dirarq_rem == string.Empty)
                    dirarq_rem = ".";
                msgErro = "Pega Nome do Arquivo Remessa";
                // After the separator was added for an existing directory, this is empty for
                // directories and non-empty only when a file name was given.
                nomearq = Path.GetFileName(DiretorioArquivo);
                // TESTA SE TEM DIRETRIO NO NOME DO ARQUIVO SE NAO TIVER PASTA REMESSA SERA ADICIONADO
                if (nomearq != string.Empty)
                {
                    // A path that names a file writes into that file's own folder, with no Remessa
                    // subfolder added.
                    boletoRemessa.DirArqRemessa = string.Format(@"{0}\", dirarq_rem);
                }
                else if (dirarq_rem.IndexOf("Remessa") > 0)
                {
                    // IndexOf must be greater than zero, so "Remessa" has to appear after the
                    // first character. A folder path that begins with "Remessa" falls to the else
                    // branch and gets a nested Remessa folder: "Remessa\" becomes
                    // "Remessa\Remessa\".
                    boletoRemessa.DirArqRemessa = string.Format(@"{0}\", dirarq_rem);
                }
                else
                {
                    // Any other directory gets a Remessa subfolder, so "dados\" resolves to
                    // "dados\Remessa\".
                    boletoRemessa.DirArqRemessa = string.Format(@"{0}\Remessa\", dirarq_rem);
                }

                boletoRemessa.BoletoPrinter = boleto;
                /// Imprime mensagens padrão no boleto?
                boletoRemessa.ImprimirMensagemPadrao = true;
                /// Configuração da Impressão
                boleto.DirLogo = string.Format(@"{0}\Logos\Colorido\", apppath);
                // Logo and report template folders are resolved under apppath, not under the
                // remittance folder.
                boleto.FastFileFolder = string.Format(@"{0}\Reports\", apppath);

                msgErro = "Configuração Tipo de Impressão";
                // Configuração do tipo de impressão do boleto eTipoImpressao
                if (tipoImpressao == eTipoImpressao.bolCarne)
                {
                    // These checks are independent ifs, not a chain. An eTipoImpressao value that
                    // matches none of the four leaves boleto.Layout at whatever the printer had by
                    // default.
                    boleto.Layout = LayoutBoleto.Carne;
                }
                if (tipoImpressao == eTipoImpressao.bolCompEntrega)
                {
                    boleto.Layout = LayoutBoleto.CompEntrega;
                }
                if (tipoImpressao == eTipoImpressao.bolFatura)
                {
                    boleto.Layout = LayoutBoleto.Fatura;
                }
                if (tipoImpressao == eTipoImpressao.bolPadrao)
                {
                    boleto.Layout = LayoutBoleto.Normal;
                }


                // Configuração Banco/Cedente
                msgErro = "Selecionando o Banco/Cedente";

                // Maps the numeric bank code to the component's TipoCobranca. A code not listed
                // here falls back to Banco do Brasil and does not fail, so a mistyped bank code
                // still yields a file in that bank's layout.
                switch (CedenteBanco)
                {
                    case 1: // 001
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                        break;
                    case 4: // 004
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.BancoDoNordeste;
                        break;
                    case 21: // 021
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Banestes;
                        break;
                    case 33: // 033
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Santander;
                        break;
                    case 41: // 041
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Banrisul;
                        break;
                    case 70: // 070
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.BRB;
                        break;
                    case 85: // 085
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Ailos;
                        break;
                    case 104: // 104
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.CaixaEconomica;
                        break;
                    case 237: // 237
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Bradesco;
                        break;
                    case 341: // 341
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Itau;
                        break;
                    case 389: // 389
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Mercantil;
                        break;
                    case 399: // 399
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.HSBC;
                        break;
                    case 422: // 422
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Safra;
                        break;
                    case 748: // 748
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Sicredi;
                        break;
                    case 756: // 756
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.Sicoob;
                        break;
                    default:
                        boletoRemessa.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                        break;
                }

                msgErro = "Agência do Cedente";
                // Cedente fields are copied as given; only the text fields below are trimmed and
                // passed through RemoveCe. A null string parameter makes the Trim calls throw
                // outside the try block.
                boletoRemessa.Cedente.Agencia = CedenteAgencia;
                msgErro = "AgênciaDV do Cedente";
                boletoRemessa.Cedente.AgenciaDigito = CedenteAgDV;
                msgErro = "Conta do Cedente";
                boletoRemessa.Cedente.Conta = CedenteConta;
                msgErro = "ContaDV do Cedente";
                boletoRemessa.Cedente.ContaDigito = CedenteContaDV;
                msgErro = "Convênio do Cedente";
                boletoRemessa.Cedente.Convenio = CedenteConvenio;
                msgErro = "CódigoCedente do Cedente";
                // CodigoCedente takes the convenio value for every bank, not only for the banks
                // that use it.
                boletoRemessa.Cedente.CodigoCedente = CedenteConvenio;
                msgErro = "CNPJ/CPF do Cedente";
                boletoRemessa.Cedente.CNPJCPF = CedenteCNPJ;
                msgErro = "Nome do Cedente";
                boletoRemessa.Cedente.Nome = CedenteNome.Trim().RemoveCe();
                msgErro = "Endereço do Cedente";
                boletoRemessa.Cedente.Logradouro = CedenteLogradouro.Trim().RemoveCe();
                msgErro = "EndereçoNúmero do Cedente";
                boletoRemessa.Cedente.NumeroRes = CedenteNumeroRes.Trim();
                msgErro = "Complemento do Cedente";
                boletoRemessa.Cedente.Complemento = CedenteComplemento.Trim().RemoveCe();
                msgErro = "Bairro do Cedente";
                boletoRemessa.Cedente.Bairro = CedenteBairro.Trim().RemoveCe();
                msgErro = "CEP do Cedente";
                boletoRemessa.Cedente.CEP = CedenteCEP.Trim();
                msgErro = "Cidade do Cedente";
                boletoRemessa.Cedente.Cidade = CedenteCidade.Trim().RemoveCe();
                msgErro = "UF do Cedente";
                boletoRemessa.Cedente.UF = CedenteUF.Trim();
                boletoRemessa.Cedente.CaracTitulo = CaracTitulo.Simples;
                // Only an exact "N" makes the cedente responsible for issuing; any other value,
                // including the lowercase "n", makes the bank responsible.
                if (CedenteBancoEmiteBoleto == "N")
                {
                    boletoRemessa.Cedente.ResponEmissao = ResponEmissao.Cedente;
                }
                else
                {
                    boletoRemessa.Cedente.ResponEmissao = ResponEmissao.Banco;
                }
                boletoRemessa.Cedente.TipoDocumento = TipoDocumento.Tradicional;
                msgErro = "Tipo Inscrição do Cedente";
                // The cedente is a natural person only when OnlyNumbers of the CNPJ/CPF has
                // exactly 11 characters, the length of a CPF. Any other length, including 0 for an
                // empty string, is treated as a legal entity.
                if (CedenteCNPJ.OnlyNumbers().Length == 11)
                {
                    boletoRemessa.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
                }
                else
                {
                    boletoRemessa.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;
                }
                msgErro = "Modalidade do Boleto";
                // 1 - Banco do Brasil
                if (CedenteBanco == 1)
                {
                    // For Banco do Brasil the carteira string carries two values: Modalidade comes
                    // from Right(3) and the carteira kept for the títulos from Left(2). The
                    // shortened CedenteCarteira is what the later "11" check and titulo.Carteira
                    // see.
                    boletoRemessa.Cedente.Modalidade = CedenteCarteira.Right(3).OnlyNumbers();
                    CedenteCarteira = CedenteCarteira.Left(2);
                }
                // 33 - Banco Santander
                if (CedenteBanco == 33)
                {
                    // A Santander carteira longer than three characters carries the modalidade in
                    // its last character, and the carteira is cut to Left(3). Shorter values keep
                    // the carteira as given, with modalidade "5".
                    if (CedenteCarteira.Length > 3)
                    {
                        boletoRemessa.Cedente.Modalidade = CedenteCarteira.Right(1).OnlyNumbers();
                        CedenteCarteira = CedenteCarteira.Left(3);
                    }
                    else
                    {
                        boletoRemessa.Cedente.Modalidade = "5";
                    }
                }
                // 399 - HSBC
                if (CedenteBanco == 399)
                {
                    // HSBC gets the same convenio value already placed in CodigoCedente above.
                    boletoRemessa.Cedente.CodigoCedente = CedenteConvenio;
                }
                // 748 - Sicred
                if (CedenteBanco == 748)
                {
                    // Sicredi always uses modalidade "1", whatever the carteira holds.
                    boletoRemessa.Cedente.Modalidade = "1";
                }
                // 756 - Sicoob
                if (CedenteBanco == 756)
                {
                    // A Sicoob carteira longer than two characters is split into modalidade
                    // Right(2) and carteira Left(2). Going through Convert.ToInt16 drops a leading
                    // zero, so "0102" gives modalidade from Right(2) and carteira "1". A
                    // non-numeric prefix throws here, outside the try.
                    if (CedenteCarteira.Length > 2)
                    {
                        boletoRemessa.Cedente.Modalidade = CedenteCarteira.Right(2);
                        CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                    }
                    else
                    {
                        boletoRemessa.Cedente.Modalidade = "01";
                    }
                }

                msgErro = "Cedente Leiaute Arquivo";
                // The two layout version strings are copied as given, with their optional defaults
                // when the caller omits them.
                boletoRemessa.Cedente.LayoutArquivo = CedenteLeaiuteArquivo;
                msgErro = "Cedente Leiaute Lote";
                boletoRemessa.Cedente.LayoutLote = CedenteLeiauteLote;

                msgErro = "Verifica se tem boletos e inclui eles";
                try
                {
                    // The loop count comes from BoletoNossoNumero alone. Every other per-título
                    // array indexed by i must be at least that long, or the access throws
                    // IndexOutOfRangeException and the catch reports the step named in msgErro.
                    // With zero entries no título is added but the file is still generated.
                    for (int i = 0; i < BoletoNossoNumero.GetLength(0); i++)
                    {
                        msgErro = "Incluindo Boletos";
                        // CriarTituloNaLista both creates the título and registers it in the
                        // component, so each pass adds exactly one título to the remittance.
                        BoletoDLL.Boleto.Titulo titulo = boletoRemessa.CriarTituloNaLista();

                        msgErro = "Verificando se é CPF ou CNPJ. " + i + "\n\rValor: " + SacadoCNPJCPF[i];
                        // Same 11-character test as for the cedente: 11 means natural person and
                        // every other length means legal entity.
                        if (SacadoCNPJCPF[i].OnlyNumbers().Length == 11)
                        {
                            titulo.Sacado.Pessoa = Pessoa.Fisica;
                        }
                        else
                        {
                            titulo.Sacado.Pessoa = Pessoa.Juridica;
                        }

                        // Nome do sacado só pode ter até 40 caracteres
                        msgErro = "Nome do Sacado, Index: " + i + "\n\rValor: " + SacadoNome[i].Trim().RemoveCe().Left(40).FillLeft(40, ' ');
                        // The name goes through Left(40) and then FillLeft(40, ' '), so the stored
                        // value is sized to 40 whether the input was shorter or longer. Address,
                        // bairro and cidade below follow the same pattern with 37, 15 and 15.
                        titulo.Sacado.NomeSacado = SacadoNome[i].Trim().RemoveCe().Left(40).FillLeft(40, ' ');

                        msgErro = "CNPJ/CPF do Sacado, Index: " + i;
                        titulo.Sacado.CNPJCPF = SacadoCNPJCPF[i].Trim();
                        msgErro = "Email do Sacado, Index: " + i;
                        titulo.Sacado.Email = SacadoEmail[i].Trim();
                        msgErro = "Endereço do Sacado, Index: " + i;
                        titulo.Sacado.Logradouro = SacadoEndereco[i].Trim().RemoveCe().Left(37).FillLeft(37, ' ');
                        msgErro = "EndereçoNúmero do Sacado, Index: " + i;
                        titulo.Sacado.Numero = SacadoEnderecoNumero[i].Trim();
                        msgErro = "EndereçoComplemento do Sacado, Index: " + i;
                        titulo.Sacado.Complemento = SacadoComplemento[i].Trim().RemoveCe();
                        msgErro = "Bairro do Sacado, Index: " + i;
                        titulo.Sacado.Bairro = SacadoBairro[i].Trim().RemoveCe().Left(15).FillLeft(15, ' ');
                        msgErro = "Cidade do Sacado, Index: " + i;
                        titulo.Sacado.Cidade = SacadoCidade[i].Trim().RemoveCe().Left(15).FillLeft(15, ' ');
                        msgErro = "UF do Sacado, Index: " + i;
                        titulo.Sacado.UF = SacadoUF[i].Trim();
                        msgErro = "CEP do Sacado, Index: " + i;
                        titulo.Sacado.CEP = SacadoCEP[i].Trim();

                        // All avalista fields are reset to empty on each pass, so a título without
                        // avalista data still has defined, empty values.
                        titulo.Sacado.Avalista = "";
                        titulo.Sacado.AvalistaCNPJCPF = "";
                        titulo.Sacado.AvalistaEndereco = "";
                        titulo.Sacado.AvalistaBairro = "";
                        titulo.Sacado.AvalistaCEP = "";
                        titulo.Sacado.AvalistaCidade = "";
                        titulo.Sacado.AvalistaUF = "";
                        // SacadoAvalista may be passed as an empty array to skip avalistas for the
                        // whole batch; when it is non-empty it must match the loop length. Each
                        // entry is pipe-separated as name|CNPJCPF|address|bairro|CEP|cidade|UF.
                        if (SacadoAvalista.Length > 0 && SacadoAvalista[i] != string.Empty)
                        {
                            msgErro = "Avalista do Sacado, Index: " + i;
                            int arrlength = SacadoAvalista[i].Split('|').Length;
                            string[] blAvalista = SacadoAvalista[i].Split('|');
                            if (blAvalista[0] != null)
                            {
                                msgErro = "Avalista do Sacado, Index: " + i;
                                titulo.Sacado.Avalista = blAvalista[0].Trim().RemoveCe().Left(40).FillLeft(40, ' ');
                            }
                            // The CNPJ/CPF is read when a second part exists, so "Name|123" fills
                            // name and document only.
                            if (arrlength > 1 && blAvalista[1] != null)
                            {
                                msgErro = "Avalista do Sacado CPF/CNPJ, Index: " + i;
                                titulo.Sacado.AvalistaCNPJCPF = blAvalista[1].Trim();
                            }
                            // Address fields are read only when all seven parts are present. An
                            // entry with three to six parts sets name and document but leaves the
                            // address fields empty.
                            if (arrlength >= 7)
                            {
                                if (blAvalista[2] != null)
                                {
                                    msgErro = "Avalista do Sacado Endereço, Index: " + i;
                                    titulo.Sacado.AvalistaEndereco = blAvalista[2].Trim().RemoveCe().Left(40).FillLeft(40, ' ');
                                }
                                if (blAvalista[3] != null)
                                {
                                    msgErro = "Avalista do Sacado Bairro, Index: " + i;
                                    titulo.Sacado.AvalistaBairro = blAvalista[3].Trim().RemoveCe();
                                }
                                if (blAvalista[4] != null)
                                {
                                    msgErro = "Avalista do Sacado CEP, Index: " + i;
                                    titulo.Sacado.AvalistaCEP = blAvalista[4].Trim();
                                }
                                if (blAvalista[5] != null)
                                {
                                    msgErro = "Avalista do Sacado Cidade, Index: " + i;
                                    titulo.Sacado.AvalistaCidade = blAvalista[5].Trim().RemoveCe();
                                }
                                if (blAvalista[6] != null)
                                {
                                    msgErro = "Avalista do Sacado UF, Index: " + i;
                                    titulo.Sacado.AvalistaUF = blAvalista[6].Trim();
                                }
                            }
                        }


                        msgErro = "Informando local de pagamento " + i;
                        // Every título starts with a generic text built from the bank's Nome. The
                        // four bank codes below replace it with their own wording, and other banks
                        // keep the generic text.
                        titulo.LocalPagamento = string.Format("{0} {1}", "Pagar preferencialmente nas agencias do", boletoRemessa.Banco.Nome);
                        if (CedenteBanco == 104)
                        {
                            titulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTERICAS ATE O VALOR LIMITE";
                        }
                        else if (CedenteBanco == 341)
                        {
                            titulo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                        }
                        else if (CedenteBanco == 399)
                        {
                            titulo.LocalPagamento = "PAGAR EM QUALQUER AGENCIA BANCARIA ATE O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                        }
                        else if (CedenteBanco == 748)
                        {
                            titulo.LocalPagamento = "PAGAVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CREDITO DO SICREDI";
                        }

                        msgErro = "Espécie do Documento, Index: " + i;
                        titulo.EspecieDoc = CedenteEspecie;
                        titulo.EspecieMod = "R$";
                        msgErro = "Número da Parcela, Index: " + i;
                        // Convert.ToInt16 returns 0 for a null string but throws for an empty or
                        // non-numeric one, so each parcela entry must hold a number such as "1".
                        titulo.Parcela = Convert.ToInt16(BoletoParcelaNumero[i]);
                        msgErro = "Total de Parcelas, Index: " + i;
                        titulo.TotalParcelas = Convert.ToInt16(BoletoParcelaTotal[i]);
                        msgErro = "Aceite, Index: " + i;
                        // Same exact-"N" rule as for issuance: any other aceite value marks the
                        // título as accepted.
                        if (CedenteAceite == "N")
                        {
                            titulo.Aceite = AceiteTitulo.Nao;
                        }
                        else
                        {
                            titulo.Aceite = AceiteTitulo.Sim;
                        }
                        msgErro = "Carteira, Index: " + i;

                        // Uses the carteira after any bank-specific split above, so for Banco do
                        // Brasil "17019" is stored as its Left(2) part.
                        titulo.Carteira = CedenteCarteira;
                        msgErro = "Nosso Número, Index: " + i;

                        // When the bank reports a maximum nosso número size, the trimmed value is
                        // ZeroFilled to that size; a size of 0 or less keeps the trimmed value as
                        // given.
                        if (titulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                        {
                            titulo.NossoNumero = BoletoNossoNumero[i].Trim().ZeroFill(titulo.Parent.Banco.TamanhoMaximoNossoNum);
                        }
                        else
                        {
                            titulo.NossoNumero = BoletoNossoNumero[i].Trim();
                        }

                        // For Banco do Brasil carteira "11" a nosso número under five characters
                        // is ZeroFilled to 5, replacing the result above. The length is measured
                        // before trimming, so surrounding spaces count.
                        if (CedenteBanco == 1 && CedenteCarteira == "11" && BoletoNossoNumero[i].Length < 5)
                        {
                            titulo.NossoNumero = BoletoNossoNumero[i].Trim().ZeroFill(5);
                        }
                        if (CedenteBanco == 1 && BoletoNossoNumero[i].Length == 17)
                        {
                            // Modalidade belongs to the shared Cedente, not to the título, so one
                            // 17-character nosso número in the batch sets "21" for the whole
                            // remittance.
                            boletoRemessa.Cedente.Modalidade = "21";
                        }

                        msgErro = "Número Documento, Index: " + i;
                        titulo.NumeroDocumento = BoletoNumDocumento[i].Trim();
                        // SeuNumero and NumeroDocumento both come from the same document number.
                        titulo.SeuNumero = BoletoNumDocumento[i].Trim();
                        msgErro = "Valor Documento, Index: " + i;
                        // Convert.ToDecimal parses with the current culture, so the decimal
                        // separator in BoletoValor must match the machine's regional settings, as
                        // must the other amounts below.
                        titulo.ValorDocumento = Convert.ToDecimal(BoletoValor[i]);

                        // When the license string equals "teste", ignoring case, every título's
                        // value is replaced by 1.00 after parsing. The parsed value must still be
                        // valid, because parsing happens first.
                        if (LicencaDLL.ToUpper() == "teste".ToUpper())
                        {
                            titulo.ValorDocumento = Convert.ToDecimal(1.00);
                        }

                        msgErro = "Valor Acréscimo, Index: " + i;
                        titulo.ValorDespesaCobranca = Convert.ToDecimal(BoletoAcrescimo[i]);
                        msgErro = "Valor Juros, Index: " + i;
                        titulo.ValorMoraJuros = Convert.ToDecimal(BoletoJurosDia[i]);
                        msgErro = "Valor Desconto, Index: " + i;
                        // Discount and rebate start at zero and only become non-zero through the
                        // BoletoDesconto parsing further down.
                        titulo.ValorDesconto = Convert.ToDecimal(0);
                        titulo.ValorAbatimento = Convert.ToDecimal(0);
                        msgErro = "Valor Percentual Multa, Index: " + i;
                        // The same multa percentage applies to every título in the batch.
                        titulo.PercentualMulta = Convert.ToDecimal(percMulta);

                        msgErro = "Data Documento, Index: " + i;
                        // DataProcessamento is taken per título from the clock, so títulos in one
                        // batch can differ by a few milliseconds.
                        titulo.DataDocumento = Convert.ToDateTime(BoletoDataDocumento[i]);
                        titulo.DataProcessamento = DateTime.Now;
                        msgErro = "Data Vencimento, Index: " + i;
                        titulo.Vencimento = Convert.ToDateTime(BoletoVencimento[i]);

                        // Data mora juros
                        msgErro = "Data Mora/Juros, Index: " + i;
                        // The mora code is fixed at '2' for every título; only the start date
                        // varies.
                        titulo.CodigoMora = '2';
                        // Interest never starts on or before the due date. Due day 10 with mora
                        // day 10 gives day 11; mora day 5 gives day 11 as well; mora day 15 is
                        // kept as day 15.
                        if (Convert.ToDateTime(BoletoVencimento[i]) == Convert.ToDateTime(BoletoDataMoraJuros[i]))
                        {
                            titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[i]).AddDays(1);
                        }
                        else if (Convert.ToDateTime(BoletoDataMoraJuros[i]) < Convert.ToDateTime(BoletoVencimento[i]))
                        {
                            titulo.DataMoraJuros = Convert.ToDateTime(BoletoVencimento[i]).AddDays(1);
                        }
                        else
                        {
                            titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[i]);
                        }

                        // BoletoDesconto accepts either a plain amount or a pipe list
                        // value|type|date|value2|date2. IndexOf must be greater than zero, so a
                        // string starting with "|" goes to the plain-amount branch and fails to
                        // parse.
                        if (BoletoDesconto[i].IndexOf("|") > 0)
                        {
                            int arrlength = BoletoDesconto[i].Split('|').Length;
                            string[] blDesconto = BoletoDesconto[i].Split('|');
                            // A first discount of zero or less ignores the whole list, including
                            // any second discount.
                            if (Convert.ToDecimal(blDesconto[0]) > 0)
                            {
                                titulo.ValorDesconto = Convert.ToDecimal(blDesconto[0]);
                                // A value given with no type (for example "5,00|") leaves an empty
                                // second part, which keeps the título's default type.
                                if (!string.IsNullOrEmpty(blDesconto[1]))
                                {
                                    titulo.TipoDesconto = Convert.ToInt16(blDesconto[1]);
                                }
                                // Without a third part the discount and rebate dates default to
                                // the due date, so "10|1" means 10 off until the due date. The
                                // null check always passes for Split results, so an empty third
                                // part, as in "10|1|", reaches Convert.ToDateTime.
                                if (arrlength > 2 && blDesconto[2] != null)
                                {
                                    titulo.DataDesconto = Convert.ToDateTime(blDesconto[2]);
                                    titulo.DataAbatimento = Convert.ToDateTime(blDesconto[2]);
                                }
                                else
                                {
                                    titulo.DataDesconto = Convert.ToDateTime(BoletoVencimento[i]);
                                    titulo.DataAbatimento = Convert.ToDateTime(BoletoVencimento[i]);
                                }
                                if (arrlength > 3 && blDesconto[3] != null)
                                {
                                    // A second discount value and its date are optional and read
                                    // independently; a value without a date keeps the título's
                                    // default DataDesconto2.
                                    titulo.ValorDesconto2 = Convert.ToDecimal(blDesconto[3]);
                                }
                                if (arrlength > 4 && blDesconto[4] != null)
                                {
                                    titulo.DataDesconto2 = Convert.ToDateTime(blDesconto[4]);
                                }
                            }
                        }
                        else
                        {
                            // A plain amount such as "10" is applied until the due date. An empty
                            // string fails to parse and stops the whole batch through the catch.
                            if (Convert.ToDecimal(BoletoDesconto[i]) > 0)
                            {
                                titulo.ValorDesconto = Convert.ToDecimal(BoletoDesconto[i]);
                                titulo.DataDesconto = Convert.ToDateTime(BoletoVencimento[i]);
                                titulo.DataAbatimento = Convert.ToDateTime(BoletoVencimento[i]); ;
                            }
                        }
                        msgErro = "Dias não Receber, Index: " + i;
                        // The same days-not-to-receive limit applies to every título.
                        titulo.DiasNaoReceber = diasNaoReceber;

                        // 3 ou mais = Não Protestar - 2 = Dias Uteis - 1 = Dias Corridos
                        msgErro = "Informação Protesto, Index: " + i;
                        // Protest is recorded only when days are positive and the type is 1 or 2;
                        // type 3 or more, or zero days, leaves the protest fields unset. With 5
                        // days and a due date of day 10, DataProtesto is day 15.
                        if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                        {
                            titulo.DataProtesto = Convert.ToDateTime(Convert.ToDateTime(BoletoVencimento[i])).AddDays(diasProtesto);
                            // Only type 1 is calendar days. Type 2, and also 0 or negative types
                            // that pass the test above, are treated as business days.
                            if (BoletoTipoDiasProtesto == 1)
                            {
                                titulo.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                            }
                            else
                            {
                                titulo.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
                            }
                        }


                        msgErro = "Boleto Mensagem, Index: " + i;
                        // Free text goes through RemoveCe, while the instructions below are stored
                        // unchanged.
                        titulo.TextoLivre = BoletoMensagem[i].RemoveCe();

                        msgErro = "Boleto Instrução 1, Index: " + i;
                        // Each instruction is stored in its own field and, when not empty, also
                        // added to Mensagem, so instruction 1 comes before instruction 2 in that
                        // list. An empty instruction adds nothing.
                        titulo.Instrucao1 = BoletoInstrucao1[i];
                        if (BoletoInstrucao1[i].Length > 0)
                        {
                            titulo.Mensagem.Add(BoletoInstrucao1[i]);
                        }

                        msgErro = "Boleto Instrução 2, Index: " + i;
                        titulo.Instrucao2 = BoletoInstrucao2[i];
                        if (BoletoInstrucao2[i].Length > 0)
                        {
                            titulo.Mensagem.Add(BoletoInstrucao2[i]);
                        }

                        // Ocorrência Original
                        switch (BoletoOcorrenciaCodigo[i])
                        {
                            case "01":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.Remessa;
                                break;
                            case "02":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.PedidoBaixa;
                                break;
                            case "04":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.ConcessaoAbatimento;
                                break;
                            case "05":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.CancelamentoAbatimento;
                                break;
                            case "06":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlteracaoVencimento;
                                break;
                            case "08":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlteracaoSeuNumero;
                                break;
                            case "09":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.PedidoProtesto;
                                break;
                            case "10":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.SustarProtesto;
                                break;
                            case "11":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.OutrasAlteracoes;
                                break;
                            case "12":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlterarJurosMora;
                                break;
                            case "31":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlterarOutrosDados;
                                break;
                            case "34":
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.Baixa;
                                break;
                            default:
                                titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.Remessa;
                                break;
                        }
                    }

                    // DataArquivo is taken once after the loop, so it is later than every título's
                    // DataProcessamento.
                    boletoRemessa.DataArquivo = DateTime.Now;
                    msgErro = "Leaiute Arquivo Remessa";
                    // Independent ifs again: an eLayoutRemessa value outside these three leaves
                    // LayoutRemessa at the component's default.
                    if (cnab == eLayoutRemessa.CNAB240)
                    {
                        boletoRemessa.LayoutRemessa = LayoutRemessa.CNAB240;
                    }
                    if (cnab == eLayoutRemessa.CNAB400)
                    {
                        boletoRemessa.LayoutRemessa = LayoutRemessa.CNAB400;
                    }
                    if (cnab == eLayoutRemessa.DBT627)
                    {
                        boletoRemessa.LayoutRemessa = LayoutRemessa.DBT627;
                    }
                    // NumeroArquivo is reset to 0 here, while the caller's RemessaNumero is passed
                    // directly to GerarRemessa.
                    boletoRemessa.NumeroArquivo = 0;
                    msgErro = "Pega Nome do Arquivo Remessa";
                    // Recomputed from the same DiretorioArquivo as above. Only an explicit file
                    // name overrides the component's name; otherwise NomeArqRemessa keeps whatever
                    // the component sets, and that value is returned to the caller.
                    nomearq = Path.GetFileName(DiretorioArquivo);
                    if (nomearq != string.Empty)
                    {
                        boletoRemessa.NomeArqRemessa = nomearq;
                    }

                    msgErro = "Gerando a Remessa";

                    // All títulos and settings must be in place before this call, since it
                    // produces the file from the component's current state.
                    boletoRemessa.GerarRemessa(RemessaNumero);

                    msgErro = "Retorna Nome do Arquivo Remessa";
                    // The out value is the file name only; the folder is in DirArqRemessa and
                    // appears only in the success message.
                    NomeArquivo = boletoRemessa.NomeArqRemessa;

                    msgErro = string.Format("Remessa gerada com sucesso em: {0}{1}", boletoRemessa.DirArqRemessa, boletoRemessa.NomeArqRemessa);
                    // semMSG suppresses only this success box; the error box in the catch is shown
                    // either way.
                    if (!semMSG)
                    {
                        System.Windows.Forms.MessageBox.Show(msgErro, "CaldeNix - BoletoDLL", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
                catch (Exception e)
                {
                    // The box joins the exception text with the last msgErro, so for a bad date in
                    // the third título it ends with "Data Vencimento, Index: 2". The method then
                    // returns false with an empty file name.
                    System.Windows.Forms.MessageBox.Show("Erro - Boleto RemessaGerar2." + "\r\n" + e.Message + "\r\n\r\n" + ">> Erro ocorrido em: " + msgErro, "CaldeNix - BoletoDLL", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    NomeArquivo = "";
                    return false;
                }
            }
            
            // Reached only after GerarRemessa completed without throwing.
            return true;

            #endregion
        }
        
    }
}
