namespace BoletoDLL.Boleto.Enums
{
    /// <summary>The bank whose rules a slip follows; the value is the bank's code.</summary>
    public enum TipoCobranca
    {
        BancoDoBrasil = 1, BancoDoNordeste = 4, Banestes = 21, Santander = 33, Banrisul = 41, BRB = 70, Ailos = 85,
        CaixaEconomica = 104, Bradesco = 237, Itau = 341, Mercantil = 389, HSBC = 399, Safra = 422, Sicredi = 748,
        Sicoob = 756
    }

    /// <summary>The remittance movement code of a title.</summary>
    public enum TipoOcorrencia
    {
        Remessa = 1, PedidoBaixa = 2, ConcessaoAbatimento = 4, CancelamentoAbatimento = 5, AlteracaoVencimento = 6,
        AlteracaoSeuNumero = 8, PedidoProtesto = 9, SustarProtesto = 10, OutrasAlteracoes = 11, AlterarJurosMora = 12,
        AlterarOutrosDados = 31, Baixa = 34
    }

    /// <summary>The print layout of the slips.</summary>
    public enum LayoutBoleto
    {
        Normal, Carne, Fatura, CompEntrega
    }

    /// <summary>The remittance file layout.</summary>
    public enum LayoutRemessa
    {
        CNAB240, CNAB400, DBT627
    }

    /// <summary>The kind of collection (CNAB code 1, cobrança simples).</summary>
    public enum CaracTitulo
    {
        Simples = 1
    }

    /// <summary>Who issues the slip (CNAB codes 1 and 2).</summary>
    public enum ResponEmissao
    {
        Banco = 1, Cedente = 2
    }

    /// <summary>The kind of document (CNAB codes 1 and 2).</summary>
    public enum TipoDocumento
    {
        Tradicional = 1, Escritural = 2
    }

    /// <summary>Whether the beneficiary is a person (CPF) or a company (CNPJ).</summary>
    public enum PessoaCedente
    {
        PessoaFisica = 1, PessoaJuridica = 2
    }

    /// <summary>Whether the payer is a person (CPF) or a company (CNPJ).</summary>
    public enum Pessoa
    {
        Fisica = 1, Juridica = 2
    }

    /// <summary>Whether the payer accepted the title.</summary>
    public enum AceiteTitulo
    {
        Sim, Nao
    }

    /// <summary>How protest days are counted (CNAB protest codes 1 and 2).</summary>
    public enum TipoDiasIntrucao
    {
        Corridos = 1, Uteis = 2
    }
}
