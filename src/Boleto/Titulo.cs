/*
 * Carries one title's data as mutable properties read by the bank rules and the slip drawing:
 * payer, document numbers, decimal amounts, dates and free text. Strings start empty. Sacado,
 * OcorrenciaOriginal and Mensagem have no setter and are created with the title, so callers fill
 * them in place and they are never null. Ocorrencia holds only the movement type, starting as
 * Remessa.
 */
using System;
using System.Collections.Generic;
using BoletoDLL.Boleto.Enums;

namespace BoletoDLL.Boleto
{
    /// <summary>
    /// One slip (título) of a component: its payer, amounts, dates and instructions.
    /// </summary>
    public class Titulo
    {
        /// <summary>
        /// Parent can be reassigned later through its setter.
        /// </summary>
        public Titulo(BoletoComponent parent)
        {
            Parent = parent;
        }

        public BoletoComponent Parent { get; set; }
        public Sacado Sacado { get; } = new Sacado();
        public Ocorrencia OcorrenciaOriginal { get; } = new Ocorrencia();
        public string LocalPagamento { get; set; } = "";
        public string EspecieDoc { get; set; } = "";
        public string EspecieMod { get; set; } = "";
        public int Parcela { get; set; }
        public int TotalParcelas { get; set; }
        public AceiteTitulo Aceite { get; set; } = AceiteTitulo.Nao;
        public string Carteira { get; set; } = "";
        public string NossoNumero { get; set; } = "";
        public string NumeroDocumento { get; set; } = "";
        public string SeuNumero { get; set; } = "";
        public decimal ValorDocumento { get; set; }
        public decimal ValorDespesaCobranca { get; set; }
        public decimal ValorMoraJuros { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorDesconto2 { get; set; }
        public decimal ValorAbatimento { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal ValorMulta { get; set; }
        public char CodigoMora { get; set; } = '1';
        public int TipoDesconto { get; set; } = 1;
        /// <summary>
        /// Dates left unset stay at DateTime.MinValue; the Ficha prints DataDocumento and
        /// DataProcessamento through DadosBoleto.Data.
        /// </summary>
        public DateTime DataDocumento { get; set; }
        public DateTime DataProcessamento { get; set; }
        public DateTime Vencimento { get; set; }
        public DateTime DataMoraJuros { get; set; }
        public DateTime DataDesconto { get; set; }
        public DateTime DataDesconto2 { get; set; }
        public DateTime DataAbatimento { get; set; }
        public DateTime DataProtesto { get; set; }
        public int DiasNaoReceber { get; set; }
        public TipoDiasIntrucao TipoDiasProtesto { get; set; } = TipoDiasIntrucao.Corridos;
        public string TextoLivre { get; set; } = "";
        /// <summary>
        /// Fatura prints the TextoLivre lines first, then these entries, up to 18 lines in all.
        /// </summary>
        public List<string> Mensagem { get; } = new List<string>();
        public string Instrucao1 { get; set; } = "";
        public string Instrucao2 { get; set; } = "";
    }

    /// <summary>The movement a title asks of the bank in a remittance file.</summary>
    public class Ocorrencia
    {
        public TipoOcorrencia Tipo { get; set; } = TipoOcorrencia.Remessa;
    }
}
