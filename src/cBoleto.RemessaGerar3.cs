/*
 * Builds a bank remittance file (remessa) from one set of issuer (cedente) fields plus parallel
 * string arrays that hold one entry per title, and returns the generated file name. After a
 * license check, it fills one shared BoletoComponent in order: the output folder, the printer
 * layout, the bank chosen by numeric code, then the cedente data with bank-specific carteira and
 * modalidade splitting. Inside a try block it then creates one Titulo per entry of
 * BoletoNossoNumero, converting and normalising each field. Finally it picks the CNAB layout and
 * calls GerarRemessa. The string _mensagem tracks the current step, so the error dialog can name
 * where a failure happened.
 */
using System;
using BoletoDLL.Boleto;
using BoletoDLL.Boleto.Printer;
using BoletoDLL.Boleto.Fastreport;
using BoletoDLL.Boleto.Enums;
using System.Windows.Forms;
using System.IO;
using BoletoDLL.Core.Extensions;

using BoletoDLL.Boleto.Interfaces;



namespace BoletoDLL
{
    public partial class cBoleto
    {
        #region Remessa

        public bool RemessaGerar3(int CedenteBanco,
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
                                  ref string[] BoletoNossoNumero,
                                  ref string[] BoletoNumDocumento,
                                  ref string[] BoletoDataDocumento,
                                  ref string[] BoletoVencimento,
                                  ref string[] BoletoValor,
                                  eTipoImpressao tipoImpressao,
                                  int diasProtesto,
                                  ref string[] BoletoTipoMulta,
                                  ref string[] BoletoMulta,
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
                                  ref string[] BoletoParcelaNumero,
                                  ref string[] BoletoParcelaTotal,
                                  ref string[] BoletoDataMoraJuros,
                                  ref string[] BoletoOcorrenciaCodigo,
                                  string CedenteEspecie,
                                  eLayoutRemessa cnab,
                                  int RemessaNumero,
                                  string DiretorioArquivo,
                                  out string NomeArquivo,
                                  string CedenteAceite = "N",
                                  int BoletoTipoDiasProtesto = 2,
                                  string CedenteBancoEmiteBoleto = "N",
                                  string CedenteLeaiuteArquivo = "081",
                                  string CedenteLeiauteLote = "040",
                                  string LicencaDLL = "",
                                  string SoftHouseCNPJ = "")
        {
            String _Arquivo = String.Empty;
            String _Diretorio = String.Empty;
            // Progress label, overwritten before nearly every step; the catch block appends its
            // last value to the error dialog, and for sacado fields it also carries the array
            // index.
            String _mensagem = String.Empty;

            //verifica se a licença é válida
            bool lic = validaLicenca(CedenteCNPJ, LicencaDLL, SoftHouseCNPJ);

            // When validaLicenca returns false, the method exits before building anything, with an
            // empty NomeArquivo and no dialog.
            if (!lic)
            {
                NomeArquivo = "";
                _mensagem = "";
                return false;
            }

            _mensagem = "Configurações Básicas da DLL!";
            BoletoFastReport printer = new BoletoFastReport();
            BoletoComponent Boleto = new BoletoComponent();


            //o diretório chegar em dois formatos: Com o nome do arquivo ou Somente com o caminho (diretório).
            _mensagem = "Pega Diretório do Arquivo Remessa";
            // DiretorioArquivo may be a full file path or just a folder. An existing folder given
            // without the final separator gets one, so that it is not taken as the file name.
            if (Directory.Exists(DiretorioArquivo))
                DiretorioArquivo += Path.DirectorySeparatorChar;
            // Example: "C:\out\REM001.txt" gives folder "C:\out" and file "REM001.txt"; an
            // existing folder "C:\out", once the separator is added, gives folder "C:\out" and an
            // empty file name.
            _Diretorio = Path.GetDirectoryName(DiretorioArquivo);                      //Pega o DIRETÓRIO
            // A bare file name such as "REM001.txt" has no folder part, so the current working
            // directory is used.
            if (_Diretorio == String.Empty)                                            //Somente o nome: pasta atual
                _Diretorio = ".";

            _mensagem = "Pega Nome do Arquivo Remessa";
            _Arquivo = Path.GetFileName(DiretorioArquivo);                             //Pega o NOME do Arquivo


            // With a file name, the file goes into exactly the given folder; with only a folder, a
            // "Remessa" subfolder is appended unless the path already contains "Remessa". The
            // check is case-sensitive and requires index > 0, so "C:\Remessa" is kept as is, while
            // "C:\out" becomes "C:\out\Remessa\".
            if (_Arquivo != String.Empty)                                              //Caso existir o Nome do Arquivo 
                Boleto.DirArqRemessa = String.Format(@"{0}\", _Diretorio);
            else
            {
                if (_Diretorio.IndexOf("Remessa") > 0)
                    Boleto.DirArqRemessa = String.Format(@"{0}\", _Diretorio);
                else
                    Boleto.DirArqRemessa = String.Format(@"{0}\Remessa\", _Diretorio);
            }


            Boleto.BoletoPrinter = printer;
            Boleto.ImprimirMensagemPadrao = true;
            // Logo images and report templates are looked up under apppath, not under the
            // remittance folder.
            printer.DirLogo = String.Format(@"{0}\Logos\Colorido\", apppath);
            printer.FastFileFolder = String.Format(@"{0}\Reports\", apppath);


            _mensagem = "Configuração Tipo de Impressão";
            // Any eTipoImpressao value other than these four leaves printer.Layout at whatever the
            // printer object starts with.
            switch (tipoImpressao)                                          //
            {                                                               // Define o TIPO de Impressão do FastReport
                case eTipoImpressao.bolCarne:                               //
                    printer.Layout = LayoutBoleto.Carne;
                    break;
                case eTipoImpressao.bolCompEntrega:
                    printer.Layout = LayoutBoleto.CompEntrega;
                    break;
                case eTipoImpressao.bolFatura:
                    printer.Layout = LayoutBoleto.Fatura;
                    break;
                case eTipoImpressao.bolPadrao:
                    printer.Layout = LayoutBoleto.Normal;
                    break;
            }


            _mensagem = "Selecionando o Banco/Cedente";
            // Maps the numeric bank code to the component's bank type. Any code not listed,
            // including 0, falls back to the same type as code 1, so the file is built for that
            // bank and no error is raised.
            switch (CedenteBanco)                                           //
            {                                                               // Define o BANCO
                case 1:                                                     //
                    Boleto.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;
                    break;
                case 4:
                    Boleto.Banco.TipoCobranca = TipoCobranca.BancoDoNordeste;
                    break;
                case 21:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Banestes;
                    break;
                case 33:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Santander;
                    break;
                case 41:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Banrisul;
                    break;
                case 70:
                    Boleto.Banco.TipoCobranca = TipoCobranca.BRB;
                    break;
                case 85:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Ailos;
                    break;
                case 104:
                    Boleto.Banco.TipoCobranca = TipoCobranca.CaixaEconomica;
                    break;
                case 237:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Bradesco;
                    break;
                case 341:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Itau;
                    break;
                case 389:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Mercantil;
                    break;
                case 399:
                    Boleto.Banco.TipoCobranca = TipoCobranca.HSBC;
                    break;
                case 422:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Safra;
                    break;
                case 748:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Sicredi;
                    break;
                case 756:
                    Boleto.Banco.TipoCobranca = TipoCobranca.Sicoob;
                    break;
                default:
                    Boleto.Banco.TipoCobranca = TipoCobranca.BancoDoBrasil;    //Erro!
                    break;
            }

            _mensagem = "Agência do Cedente";
            Boleto.Cedente.Agencia = CedenteAgencia;

            _mensagem = "AgênciaDV do Cedente";
            Boleto.Cedente.AgenciaDigito = CedenteAgDV;

            _mensagem = "Conta do Cedente";
            Boleto.Cedente.Conta = CedenteConta;

            _mensagem = "ContaDV do Cedente";
            Boleto.Cedente.ContaDigito = CedenteContaDV;

            _mensagem = "Convênio do Cedente";
            // Convenio and CodigoCedente both receive the same value.
            Boleto.Cedente.Convenio = CedenteConvenio;

            _mensagem = "CódigoCedente do Cedente";
            Boleto.Cedente.CodigoCedente = CedenteConvenio;

            _mensagem = "CNPJ/CPF do Cedente";
            Boleto.Cedente.CNPJCPF = CedenteCNPJ;

            _mensagem = "Nome do Cedente";
            // Text fields are trimmed and passed through RemoveCe. Number, CEP and UF are only
            // trimmed. A null argument in any of these throws here, before the try block, so it
            // reaches the caller instead of the warning dialog.
            Boleto.Cedente.Nome = CedenteNome.Trim().RemoveCe();

            _mensagem = "Endereço do Cedente";
            Boleto.Cedente.Logradouro = CedenteLogradouro.Trim().RemoveCe();

            _mensagem = "EndereçoNúmero do Cedente";
            Boleto.Cedente.NumeroRes = CedenteNumeroRes.Trim();

            _mensagem = "Complemento do Cedente";
            Boleto.Cedente.Complemento = CedenteComplemento.Trim().RemoveCe();

            _mensagem = "Bairro do Cedente";
            Boleto.Cedente.Bairro = CedenteBairro.Trim().RemoveCe();

            _mensagem = "CEP do Cedente";
            Boleto.Cedente.CEP = CedenteCEP.Trim();

            _mensagem = "Cidade do Cedente";
            Boleto.Cedente.Cidade = CedenteCidade.Trim().RemoveCe();

            _mensagem = "UF do Cedente";
            Boleto.Cedente.UF = CedenteUF.Trim();

            // Every remessa built here uses simple collection and the escritural document type,
            // whatever the inputs.
            Boleto.Cedente.CaracTitulo = CaracTitulo.Simples;

            // Only the exact string "N" makes the cedente responsible for issuing; any other
            // value, including lowercase "n" or an empty string, hands issuing to the bank.
            if (CedenteBancoEmiteBoleto == "N")
                Boleto.Cedente.ResponEmissao = ResponEmissao.Cedente;
            else
                Boleto.Cedente.ResponEmissao = ResponEmissao.Banco;

            Boleto.Cedente.TipoDocumento = TipoDocumento.Escritural;

            _mensagem = "Tipo Inscrição do Cedente";

            // Digits are counted after OnlyNumbers, so "123.456.789-09" counts as 11 and is
            // treated as a natural person; every other length, not just 14, becomes a legal
            // entity.
            if (CedenteCNPJ.OnlyNumbers().Length == 11)
            {
                Boleto.Cedente.TipoInscricao = PessoaCedente.PessoaFisica;
            }
            else
            {
                Boleto.Cedente.TipoInscricao = PessoaCedente.PessoaJuridica;
            }


            _mensagem = "Modalidade do Boleto";

            // For bank 1 the carteira argument packs carteira and modalidade together. Example:
            // "17019" gives Modalidade from Right(3), "019", and the carteira sent on is Left(2),
            // "17". The shortened CedenteCarteira is what every title receives later.
            if (CedenteBanco == 1)
            {
                Boleto.Cedente.Modalidade = CedenteCarteira.Right(3).OnlyNumbers();
                CedenteCarteira = CedenteCarteira.Left(2);
            }

            if (CedenteBanco == 33)
            {
                // Bank 33: a carteira longer than 3 characters carries the modalidade as its last
                // character. For example, "1015" gives Modalidade "5" and carteira "101". A
                // carteira of 3 characters or fewer keeps its value and gets Modalidade "5".
                if (CedenteCarteira.Length > 3)
                {
                    Boleto.Cedente.Modalidade = CedenteCarteira.Right(1).OnlyNumbers();
                    CedenteCarteira = CedenteCarteira.Left(3);
                }
                else
                {
                    Boleto.Cedente.Modalidade = "5";
                }
            }

            if (CedenteBanco == 399)
            {
                Boleto.Cedente.CodigoCedente = CedenteConvenio;
            }

            if (CedenteBanco == 748)
            {
                Boleto.Cedente.Modalidade = "1";
            }

            if (CedenteBanco == 756)
            {
                // Bank 756: a longer carteira holds the modalidade in its last two characters.
                // "0101" gives Modalidade "01", and the first two characters go through
                // Convert.ToInt16, so "01" becomes "1" with no leading zero. This runs before the
                // try block, so non-numeric leading characters throw a FormatException straight to
                // the caller. A carteira of two characters or fewer gets Modalidade "01" and is
                // left unchanged.
                if (CedenteCarteira.Length > 2)
                {
                    Boleto.Cedente.Modalidade = CedenteCarteira.Right(2);
                    CedenteCarteira = Convert.ToInt16(CedenteCarteira.Left(2)).ToString();
                }
                else
                {
                    Boleto.Cedente.Modalidade = "01";
                }
            }

            _mensagem = "Cedente Leiaute Arquivo";
            // The leiaute codes are passed on as given; the defaults are "081" for the file and
            // "040" for the lot.
            Boleto.Cedente.LayoutArquivo = CedenteLeaiuteArquivo;

            _mensagem = "Cedente Leiaute Lote";
            Boleto.Cedente.LayoutLote = CedenteLeiauteLote;


            //Adiciona o boleto!
            try
            {
                // The length of BoletoNossoNumero sets the title count. Every other per-title
                // array is indexed with the same i, so a shorter array raises
                // IndexOutOfRangeException, which the catch reports with the step label of the
                // field that failed.
                for (int i = 0; i < BoletoNossoNumero.GetLength(0); i++)
                {
                    _mensagem = "Incluindo Boletos";
                    // CriarTituloNaLista both creates the title and adds it to the component's
                    // list, so the title is already part of the remessa before its fields are
                    // filled.
                    BoletoDLL.Boleto.Titulo Titulo = Boleto.CriarTituloNaLista();


                    _mensagem = "Verificando se é CPF ou CNPJ. " + i + "\n\rValor: " + SacadoCNPJCPF[i];
                    // Same digit-count rule as for the cedente: exactly 11 digits means a natural
                    // person, anything else a legal entity.
                    if (SacadoCNPJCPF[i].OnlyNumbers().Length == 11)
                    {
                        Titulo.Sacado.Pessoa = Pessoa.Fisica;
                    }
                    else
                    {
                        Titulo.Sacado.Pessoa = Pessoa.Juridica;
                    }

                    // The label includes the processed name, so an error dialog raised during the
                    // following assignment also shows the value being written.
                    _mensagem = "Nome do Sacado, Index: " + i + "\n\rValor: " + SacadoNome[i].Trim().RemoveCe().Left(40).FillLeft(40);
                    // Name and avalista are cut with Left(40) and passed through FillLeft(40). The
                    // street uses 37, and bairro and cidade use 15. The complement is not cut to
                    // any width.
                    Titulo.Sacado.NomeSacado = SacadoNome[i].Trim().RemoveCe().Left(40).FillLeft(40);

                    _mensagem = "CNPJ/CPF do Sacado, Index: " + i;
                    Titulo.Sacado.CNPJCPF = SacadoCNPJCPF[i].Trim();

                    _mensagem = "Email do Sacado, Index: " + i;
                    Titulo.Sacado.Email = SacadoEmail[i].Trim();

                    _mensagem = "Endereço do Sacado, Index: " + i;
                    Titulo.Sacado.Logradouro = SacadoEndereco[i].Trim().RemoveCe().Left(37).FillLeft(37);

                    _mensagem = "EndereçoNúmero do Sacado, Index: " + i;
                    Titulo.Sacado.Numero = SacadoEnderecoNumero[i].Trim();

                    _mensagem = "EndereçoComplemento do Sacado, Index: " + i;
                    Titulo.Sacado.Complemento = SacadoComplemento[i].Trim().RemoveCe();

                    _mensagem = "Bairro do Sacado, Index: " + i;
                    Titulo.Sacado.Bairro = SacadoBairro[i].Trim().RemoveCe().Left(15).FillLeft(15);

                    _mensagem = "Cidade do Sacado, Index: " + i;
                    Titulo.Sacado.Cidade = SacadoCidade[i].Trim().RemoveCe().Left(15).FillLeft(15);

                    _mensagem = "UF do Sacado, Index: " + i;
                    Titulo.Sacado.UF = SacadoUF[i].Trim();

                    _mensagem = "CEP do Sacado, Index: " + i;
                    Titulo.Sacado.CEP = SacadoCEP[i].Trim();

                    // An empty SacadoAvalista array turns off avalistas for all titles. Otherwise
                    // each entry is either empty (no avalista) or "name|document", split on the
                    // pipe. For example, "Maria Souza|12345678901" fills the name and the
                    // CNPJ/CPF, while an entry with no pipe fills only the name.
                    if (SacadoAvalista.Length != 0 && SacadoAvalista[i] != String.Empty)
                    {
                        string[] _SacadoAvalista = SacadoAvalista[i].Split('|');
                        if (_SacadoAvalista[0] != null)
                        {
                            _mensagem = "Avalista do Sacado, Index: " + i;
                            Titulo.Sacado.Avalista = _SacadoAvalista[0].Trim().RemoveCe().Left(40).FillLeft(40);
                        }

                        if (_SacadoAvalista.Length > 1 && _SacadoAvalista[1] != null)
                        {
                            _mensagem = "Avalista do Sacado CPF/CNPJ, Index: " + i;
                            Titulo.Sacado.AvalistaCNPJCPF = _SacadoAvalista[1].Trim();
                        }
                    }

                    _mensagem = "Informando local de pagamento " + i;
                    // Default payment place text is built from the bank name; the chain below
                    // replaces it with fixed text for codes 104, 341, 399 and 748.
                    Titulo.LocalPagamento = String.Format("{0} {1}", "Pagar preferencialmente nas agencias do", Boleto.Banco.Nome);

                    if (CedenteBanco == 104)
                    {
                        Titulo.LocalPagamento = "PREFERENCIALMENTE NAS CASAS LOTERICAS ATE O VALOR LIMITE";
                    }
                    else if (CedenteBanco == 341)
                    {
                        Titulo.LocalPagamento = "ATÉ O VENCIMENTO PREFENCIALMENTE NO ITAÚ. APÓS O VENCIMENTO, SOMENTE NO ITAÚ";
                    }
                    else if (CedenteBanco == 399)
                    {
                        Titulo.LocalPagamento = "PAGAR EM QUALQUER AGENCIA BANCARIA ATE O VENCIMENTO OU CANAIS ELETRONICOS DO HSBC";
                    }
                    else if (CedenteBanco == 748)
                    {
                        Titulo.LocalPagamento = "PAGAVEL PREFERENCIALMENTE NAS COOPERATIVAS DE CREDITO DO SICREDI";
                    }

                    _mensagem = "Espécie do Documento, Index: " + i;
                    // Every title shares the cedente's especie and the "R$" currency mark.
                    Titulo.EspecieDoc = CedenteEspecie;
                    Titulo.EspecieMod = "R$";

                    _mensagem = "Número da Parcela, Index: " + i;
                    // Convert.ToInt16 throws on an empty or non-numeric string and on values above
                    // 32767. A null entry converts to 0.
                    Titulo.Parcela = Convert.ToInt16(BoletoParcelaNumero[i]);

                    _mensagem = "Total de Parcelas, Index: " + i;
                    Titulo.TotalParcelas = Convert.ToInt16(BoletoParcelaTotal[i]);

                    _mensagem = "Aceite, Index: " + i;
                    // As with the issuer flag, only the exact "N" gives no acceptance; every other
                    // value gives acceptance.
                    if (CedenteAceite == "N")
                        Titulo.Aceite = AceiteTitulo.Nao;
                    else
                        Titulo.Aceite = AceiteTitulo.Sim;

                    _mensagem = "Carteira, Index: " + i;
                    // Receives the carteira already cut by the bank-specific rules above, so for
                    // banks 1, 33 and 756 it may differ from the argument.
                    Titulo.Carteira = CedenteCarteira;

                    _mensagem = "Nosso Número, Index: " + i;
                    // When the bank declares a maximum nosso número length, the trimmed value is
                    // passed to ZeroFill with that length; a limit of 0 or less leaves the trimmed
                    // input as is.
                    if (Titulo.Parent.Banco.TamanhoMaximoNossoNum > 0)
                        Titulo.NossoNumero = BoletoNossoNumero[i].Trim().ZeroFill(Titulo.Parent.Banco.TamanhoMaximoNossoNum);
                    else
                        Titulo.NossoNumero = BoletoNossoNumero[i].Trim();


                    // Bank 1 with carteira "11" (after the Left(2) cut) and a raw value shorter
                    // than 5 characters uses ZeroFill(5), replacing the result above. The length
                    // check is on the untrimmed string.
                    if (CedenteBanco == 1 && CedenteCarteira == "11" && BoletoNossoNumero[i].Length < 5)
                    {
                        Titulo.NossoNumero = BoletoNossoNumero[i].Trim().ZeroFill(5);
                    }
                    // A 17-character nosso número for bank 1 sets Modalidade "21" on the shared
                    // cedente, not on the title. From then on it applies to the whole file,
                    // including titles already added, and replaces the value from the carteira
                    // split.
                    if (CedenteBanco == 1 && BoletoNossoNumero[i].Length == 17)
                    {
                        Boleto.Cedente.Modalidade = "21";
                    }




                    _mensagem = "Número Documento, Index: " + i;
                    // The same trimmed document number is used both as the document number and as
                    // SeuNumero.
                    Titulo.NumeroDocumento = BoletoNumDocumento[i].Trim();
                    Titulo.SeuNumero = BoletoNumDocumento[i].Trim();

                    _mensagem = "Valor Documento, Index: " + i;
                    // Convert.ToDecimal parses with the current culture, so whether "10,50" or
                    // "10.50" means ten and a half depends on the machine's regional settings. An
                    // empty string throws.
                    Titulo.ValorDocumento = Convert.ToDecimal(BoletoValor[i]);

                    // With the license string "teste" (compared case-insensitively), every title
                    // is forced to a value of 1.00, whatever BoletoValor holds.
                    if (LicencaDLL.ToUpper() == "teste".ToUpper())
                    {
                        Titulo.ValorDocumento = 1.00m;
                    }

                    _mensagem = "Valor Acréscimo, Index: " + i;
                    Titulo.ValorDespesaCobranca = Convert.ToDecimal(BoletoAcrescimo[i]);

                    _mensagem = "Valor Juros, Index: " + i;
                    Titulo.ValorMoraJuros = Convert.ToDecimal(BoletoJurosDia[i]);

                    _mensagem = "Valor Desconto, Index: " + i;
                    Titulo.ValorDesconto = Convert.ToDecimal(BoletoDesconto[i]);
                    // Abatimento is always zero here, even though a date is set for it further
                    // down.
                    Titulo.ValorAbatimento = 0;


                    // A multa type of exactly "1" stores BoletoMulta as a fixed amount under code
                    // '1'. Every other value, including empty, stores the same number as a
                    // percentage under code '2'.
                    if (BoletoTipoMulta[i] == "1")
                    {
                        _mensagem = "Valor da Multa, Index: " + i;
                        Titulo.CodigoMora = '1';
                        Titulo.ValorMulta = Convert.ToDecimal(BoletoMulta[i]);
                    }
                    else
                    {
                        _mensagem = "Valor Percentual Multa, Index: " + i;
                        Titulo.CodigoMora = '2';
                        Titulo.PercentualMulta = Convert.ToDecimal(BoletoMulta[i]);
                    }

                    _mensagem = "Data Documento, Index: " + i;
                    Titulo.DataDocumento = Convert.ToDateTime(BoletoDataDocumento[i]);

                    // Processing date is the current time taken separately for each title, so
                    // titles in one run can carry slightly different timestamps.
                    Titulo.DataProcessamento = System.DateTime.Now;

                    _mensagem = "Data Vencimento, Index: " + i;
                    Titulo.Vencimento = Convert.ToDateTime(BoletoVencimento[i]);

                    _mensagem = "Data Mora/Juros, Index: " + i;
                    // Except for bank 756, the mora date is kept at least one day after the due
                    // date. Example with due day D: a mora date of D becomes D+1, D-2 becomes D+1,
                    // and D+5 stays D+5. Bank 756 takes the given mora date unchanged.
                    if (CedenteBanco != 756)  //Sicoob desabilitado
                    {
                        if (Convert.ToDateTime(BoletoVencimento[i]) == Convert.ToDateTime(BoletoDataMoraJuros[i]))
                        {
                            Titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[i]).AddDays(1);
                        }
                        else if (Convert.ToDateTime(BoletoDataMoraJuros[i]) < Convert.ToDateTime(BoletoVencimento[i]))
                        {
                            Titulo.DataMoraJuros = Convert.ToDateTime(BoletoVencimento[i]).AddDays(1);
                        }
                        else
                        {
                            Titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[i]);
                        }
                    }
                    else
                    {
                        Titulo.DataMoraJuros = Convert.ToDateTime(BoletoDataMoraJuros[i]);
                    }

                    // Discount and abatimento dates are both set to the due date, so a discount
                    // applies up to the due date itself.
                    Titulo.DataDesconto = Convert.ToDateTime(BoletoVencimento[i]);
                    Titulo.DataAbatimento = Convert.ToDateTime(BoletoVencimento[i]);


                    _mensagem = "Dias não Receber, Index: " + i;
                    // One diasNaoReceber value applies to every title in the file.
                    Titulo.DiasNaoReceber = diasNaoReceber;

                    _mensagem = "Informação Protesto, Index: " + i;
                    // Protest data is set only when diasProtesto is positive and
                    // BoletoTipoDiasProtesto is below 3. The date is always due date plus
                    // diasProtesto calendar days. The type is business days only for 1; 2, 0 or
                    // negatives give calendar days. For example, 5 days with type 2 gives due date
                    // + 5, calendar days. A type of 3 or more leaves protest unset.
                    if (diasProtesto > 0 && BoletoTipoDiasProtesto < 3)
                    {
                        Titulo.DataProtesto = Convert.ToDateTime(BoletoVencimento[i]).AddDays(diasProtesto);
                        if (BoletoTipoDiasProtesto == 1)
                        {
                            Titulo.TipoDiasProtesto = TipoDiasIntrucao.Uteis;
                        }
                        else
                        {
                            Titulo.TipoDiasProtesto = TipoDiasIntrucao.Corridos;
                        }
                    }

                    _mensagem = "Boleto Mensagem, Index: " + i;
                    // The free text goes through RemoveCe, but the instructions below are stored
                    // as given.
                    Titulo.TextoLivre = BoletoMensagem[i].RemoveCe();

                    _mensagem = "Boleto Instrução 1, Index: " + i;
                    // Each instruction is kept in its own field and also added to the Mensagem
                    // list, but only when non-empty. A null entry throws on the Length check.
                    Titulo.Instrucao1 = BoletoInstrucao1[i];
                    if (BoletoInstrucao1[i].Length > 0)
                    {
                        Titulo.Mensagem.Add(BoletoInstrucao1[i]);
                    }

                    _mensagem = "Boleto Instrução 2, Index: " + i;
                    Titulo.Instrucao2 = BoletoInstrucao2[i];
                    if (BoletoInstrucao2[i].Length > 0)
                    {
                        Titulo.Mensagem.Add(BoletoInstrucao2[i]);
                    }

                    // Two-character occurrence codes select the movement type. Codes not listed,
                    // such as "03" or "1" without a leading zero, fall back to a normal remittance
                    // entry.
                    switch (BoletoOcorrenciaCodigo[i])
                    {
                        case "01":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.Remessa;
                            break;
                        case "02":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.PedidoBaixa;
                            break;
                        case "04":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.ConcessaoAbatimento;
                            break;
                        case "05":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.CancelamentoAbatimento;
                            break;
                        case "06":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlteracaoVencimento;
                            break;
                        case "08":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlteracaoSeuNumero;
                            break;
                        case "09":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.PedidoProtesto;
                            break;
                        case "10":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.SustarProtesto;
                            break;
                        case "11":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.OutrasAlteracoes;
                            break;
                        case "12":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlterarJurosMora;
                            break;
                        case "31":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.AlterarOutrosDados;
                            break;
                        case "34":
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.Baixa;
                            break;
                        default:
                            Titulo.OcorrenciaOriginal.Tipo = TipoOcorrencia.Remessa;
                            break;
                    }
                }

                // File date is taken once, after all titles are built.
                Boleto.DataArquivo = System.DateTime.Now;

                _mensagem = "Leaiute Arquivo Remessa";
                // A cnab value outside these three leaves LayoutRemessa at the component's
                // default.
                switch (cnab)
                {
                    case eLayoutRemessa.CNAB240:
                        Boleto.LayoutRemessa = BoletoDLL.Boleto.Enums.LayoutRemessa.CNAB240;
                        break;
                    case eLayoutRemessa.CNAB400:
                        Boleto.LayoutRemessa = BoletoDLL.Boleto.Enums.LayoutRemessa.CNAB400;
                        break;
                    case eLayoutRemessa.DBT627:
                        Boleto.LayoutRemessa = BoletoDLL.Boleto.Enums.LayoutRemessa.DBT627;
                        break;
                }

                Boleto.NumeroArquivo = 0;

                _mensagem = "Pega Nome do Arquivo Remessa";
                // Same file name as found at the start. When the path named only a folder,
                // NomeArqRemessa is left to the component, and whatever name it ends up with is
                // what NomeArquivo returns.
                _Arquivo = Path.GetFileName(DiretorioArquivo);                             //Pega o nome do arquivo
                if (_Arquivo != String.Empty)
                    Boleto.NomeArqRemessa = _Arquivo;

                _mensagem = "Gerando a Remessa";
                // NumeroArquivo is reset to 0 just before this call; RemessaNumero is handed to
                // GerarRemessa as its argument.
                Boleto.GerarRemessa(RemessaNumero);

                _mensagem = "Retorna Nome do Arquivo Remessa";
                NomeArquivo = Boleto.NomeArqRemessa;

                String mensagem = String.Format(@"Remessa gerada com sucesso em: {0}{1}", Boleto.DirArqRemessa, Boleto.NomeArqRemessa);
                // Success dialog is modal, so the method does not return true until the user
                // closes it.
                MessageBox.Show(mensagem, "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                // Every failure inside the try block, whether from parsing, indexing or generating
                // the file, ends here. It shows the exception text plus the last step label and
                // returns false with an empty NomeArquivo.
                MessageBox.Show("Erro - Boleto RemessaGerar3.\r\n" + e.Message + "\r\n\r\n>> Erro ocorrido em: " + _mensagem, "CaldeNix - BoletoDLL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                NomeArquivo = "";
                return false;
            }

            return true;
        }

        #endregion


    }
}
