namespace BoletoDLL.Boleto.Enums
{
    /// <summary>
    /// The bank whose rules a slip follows; the value is the bank's code, and the callers name
    /// each bank in several ways.
    /// </summary>
    public enum TipoCobranca
    {
        BancoDoBrasil = 1, Banco_do_Brasil = 1, Bb = 1, BancoBrasil = 1, BancoBrasilBBCobranca = 1,
        BancoDoNordeste = 4, BNB = 4, BancoNorte = 4, BancoBancoNordesteBNB = 4, CEF_SIGCB = 4, Banese = 4, BanestesAda = 4, BanestesSA = 4,
        Banestes = 21, BANESTES = 21, BanestesAlp = 21, BancoDoEstadoDoEspiritoSanto = 21, BancoBancoEstadoEspiritoSantoBanestes = 21,
        Santander = 33, BancoSantander = 33, BancoSantanderCobranca = 33,
        Banrisul = 41, BanrisulAlp = 41, BancoRS = 41, BancoBancoEstadoRioGrandeSulBanrisul = 41,
        BRB = 70, Brb = 70, BancoBRB = 70, BancoBrasilia = 70, BrbAlp = 70,
        Ailos = 85, AILOS = 85, Cecred = 85, CecreMaster = 85, Viacredi = 85, BancoCredicoamRS = 85,
        CaixaEconomica = 104, Caixa = 104, Cef = 104, CEF_SICOB = 104, CaixaSicob = 104, CaixaEconomicaSigcb = 104,
        Bradesco = 237, BancoBradesco = 237,
        Itau = 341, BancoBancoItauBBA = 341,
        Mercantil = 389, Mercantil_do_Brasil = 389, MercantilBrasil = 389, BancoMercantil = 389, BancoBancoMercantildoBrasilBBA = 389,
        HSBC = 399, Hsbc = 399, BancoBancoHSBCBBA = 399,
        Safra = 422, BancoSafra = 422, BancoBancoSafraBBA = 422,
        Sicredi = 748, Sicred = 748, BancoSicred = 748,
        Sicoob = 756, Bancoob = 756, BancoSicoob = 756
    }

    /// <summary>The remittance movement code of a title.</summary>
    public enum TipoOcorrencia
    {
        Remessa = 1, RemessaRegistrar = 1,
        PedidoBaixa = 2, RemessaBaixar = 2,
        ConcessaoAbatimento = 4, RemessaConcederDesconto = 4,
        CancelamentoAbatimento = 5, RemessaCancelarDesconto = 5,
        AlteracaoVencimento = 6, RemessaAlterarVencimento = 6,
        AlteracaoSeuNumero = 8, AlteracaoOutrosDados = 8,
        PedidoProtesto = 9, RemessaProtestar = 9,
        SustarProtesto = 10, RemessaCancelarInstrucaoProtesto = 10,
        OutrasAlteracoes = 11, RemessaPedidoSustacaoaJudicial = 11,
        AlterarJurosMora = 12, RemessaSustarProtesto = 12,
        AlterarOutrosDados = 31, RemessaAlterarNumeroControle = 31,
        Baixa = 34, RemessaBaixaOperacaoDelcred = 34
    }

    /// <summary>The print layout of the slips.</summary>
    public enum LayoutBoleto
    {
        Normal, Padrao = Normal, PadraoNormal = Normal,
        Carne, CarneVertical = Carne,
        Fatura, ReciboFatura = Fatura,
        CompEntrega, ComprovanteEntrega = CompEntrega, Entrega = CompEntrega, Retorno = CompEntrega
    }

    /// <summary>The remittance file layout.</summary>
    public enum LayoutRemessa
    {
        CNAB240, CNAB400, DBT627, DebitoTerceiros627 = DBT627
    }

    /// <summary>The kind of collection (CNAB code 1, cobrança simples).</summary>
    public enum CaracTitulo
    {
        Simples = 1, TituloSimples = 1, TipoSimples = 1, TradicionalCobranca = 1, TradicionalSemRegistro = 1
    }

    /// <summary>Who issues the slip (CNAB codes 1 and 2).</summary>
    public enum ResponEmissao
    {
        Banco = 1, BancoEmite = 1,
        Cliente = 2, ClienteEmite = 2, Cedente = 2, CedenteEmite = 2, Empresa = 2, SacadoEmite = 2
    }

    /// <summary>The kind of document (CNAB codes 1 and 2).</summary>
    public enum TipoDocumento
    {
        Tradicional = 1, Escritural = 2, Escritural_DDA = 2
    }

    /// <summary>Whether the beneficiary is a person (CPF) or a company (CNPJ).</summary>
    public enum PessoaCedente
    {
        PessoaFisica = 1, Fisica = 1, Pessoa_Fisica = 1,
        PessoaJuridica = 2, Juridica = 2, Pessoa_Juridica = 2
    }

    /// <summary>Whether the payer is a person (CPF) or a company (CNPJ).</summary>
    public enum Pessoa
    {
        Fisica = 1, PessoaFisica = 1, Pessoa_Fisica = 1, Pessoa_Física = 1,
        Juridica = 2, PessoaJuridica = 2, Pessoa_Juridica = 2, Pessoa_Jurídica = 2
    }

    /// <summary>Whether the payer accepted the title.</summary>
    public enum AceiteTitulo
    {
        Sim, A = Sim, Nao, N = Nao
    }

    /// <summary>How protest days are counted (CNAB protest codes 1 and 2).</summary>
    public enum TipoDiasIntrucao
    {
        Corridos = 1, DiasCorridos = 1, diasCorridos = 1, CorridosCartorio = 1,
        Uteis = 2, DiasUteis = 2, diasUteis = 2, UteisOperante = 2, UteisCartorio = 2
    }
}
