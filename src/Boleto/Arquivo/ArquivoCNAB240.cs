/*
 * Builds the remittance as a list of fixed-width strings in a set order: file header, batch
 * header, segments P, Q and R for each title, batch trailer and file trailer. Every field goes
 * through the base class helpers Alfa, Num, Valor and Data. A running segment counter and a sum of
 * amounts carry over from the title loop into the two trailers.
 */
using System;
using System.Collections.Generic;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL.Boleto.Arquivo
{
    /// <summary>
    /// The FEBRABAN CNAB 240 remittance: file header, batch header, segments P, Q and R for each
    /// title, batch trailer and file trailer, every line 240 characters.
    /// </summary>
    public class ArquivoCNAB240 : ArquivoRemessa
    {
        public ArquivoCNAB240(BoletoComponent componente) : base(componente)
        {
        }

        /// <summary>
        /// numeroRemessa fills both the file header's 6-digit field and the batch header's 8-digit
        /// field.
        /// </summary>
        public override List<string> Linhas(int numeroRemessa)
        {
            var c = Cedente;
            var banco = Num(Banco.Codigo, 3);
            // OnlyNumbers strips the punctuation from the CNPJ/CPF. The file header zero-fills it
            // to 14 digits and the batch header to 15.
            var inscricao = c.CNPJCPF.OnlyNumbers();
            // Any beneficiary that is not PessoaFisica is written as 2.
            var tipoInscricao = c.TipoInscricao == PessoaCedente.PessoaFisica ? "1" : "2";
            // One timestamp serves both headers, so they carry the same date.
            var data = Componente.DataArquivo;
            var linhas = new List<string>();

            // ContaRemessa is put in without padding. The bank's rules must return exactly the
            // width this position needs, or the line will no longer be 240 characters.
            linhas.Add(string.Concat(banco, "0000", "0", Alfa("", 9), tipoInscricao, Num(inscricao, 14), Alfa(Banco.ConvenioRemessa(c), 20),
                Banco.ContaRemessa(c), Alfa(c.Nome, 30), Alfa(Banco.Nome, 30), Alfa("", 10), "1", data.ToString("ddMMyyyy"),
                data.ToString("HHmmss"), Num(numeroRemessa, 6), Num(c.LayoutArquivo, 3), "00000", Alfa("", 20), Alfa("", 20), Alfa("", 29)));

            linhas.Add(string.Concat(banco, "0001", "1", "R", "01", "  ", Num(c.LayoutLote, 3), " ", tipoInscricao, Num(inscricao, 15),
                Alfa(Banco.ConvenioRemessa(c), 20), Banco.ContaRemessa(c), Alfa(c.Nome, 30), Alfa("", 40), Alfa("", 40),
                Num(numeroRemessa, 8), data.ToString("ddMMyyyy"), "00000000", Alfa("", 33)));

            // registro is pre-incremented, so the first segment P is 00001 and each title uses
            // three numbers.
            var registro = 0;
            decimal total = 0;
            foreach (var t in Componente.Titulos)
            {
                // The movement code is the occurrence type's enum value as two digits, and it is
                // shared by the three segments of the title.
                var movimento = Num((int)t.OcorrenciaOriginal.Tipo, 2);
                // DiasProtesto is 0 unless the protest date falls after the due date.
                var dias = DiasProtesto(t);
                total += t.ValorDocumento;

                // With no protest days, the code is "3" and the days are "00". With ValorDesconto
                // at 0, the discount code is "0" and the date is MinValue, which Data writes as
                // zeros.
                linhas.Add(string.Concat(banco, "0001", "3", Num(++registro, 5), "P", " ", movimento, Banco.ContaRemessa(c),
                    Alfa(Banco.NossoNumeroRemessa(t), 20), Num((int)c.CaracTitulo, 1), "1", Num((int)c.TipoDocumento, 1),
                    Num((int)c.ResponEmissao, 1), Num((int)c.ResponEmissao, 1), Alfa(t.NumeroDocumento, 15), Data(t.Vencimento, "ddMMyyyy"),
                    Valor(t.ValorDocumento, 15), "00000", " ", Especie(t.EspecieDoc), t.Aceite == AceiteTitulo.Sim ? "A" : "N",
                    Data(t.DataDocumento, "ddMMyyyy"), Num(t.CodigoMora.ToString(), 1), Data(t.DataMoraJuros, "ddMMyyyy"), Valor(t.ValorMoraJuros, 15),
                    t.ValorDesconto > 0 ? Num(t.TipoDesconto, 1) : "0", Data(t.ValorDesconto > 0 ? t.DataDesconto : DateTime.MinValue, "ddMMyyyy"),
                    Valor(t.ValorDesconto, 15), Valor(0, 15), Valor(t.ValorAbatimento, 15), Alfa(t.SeuNumero, 25),
                    dias > 0 ? Num((int)t.TipoDiasProtesto, 1) : "3", Num(dias, 2), t.DiasNaoReceber > 0 ? "1" : "2", Num(t.DiasNaoReceber, 3),
                    "09", Num(0, 10), " "));

                var s = t.Sacado;
                // The CEP is zero-filled to 8 digits and then split 5 and 3. For example,
                // "13000-000" becomes "13000000", which becomes "13000" and "000".
                var cep = Num(s.CEP, 8);
                // The guarantor type comes from the digit count: 0 with no document, 1 with 11
                // digits, and otherwise 2.
                linhas.Add(string.Concat(banco, "0001", "3", Num(++registro, 5), "Q", " ", movimento, s.Pessoa == Pessoa.Fisica ? "1" : "2",
                    Num(s.CNPJCPF, 15), Alfa(s.NomeSacado, 40), Alfa(Endereco(s), 40), Alfa(s.Bairro, 15), cep.Substring(0, 5), cep.Substring(5),
                    Alfa(s.Cidade, 15), Alfa(s.UF, 2), TipoInscricao(s.AvalistaCNPJCPF), Num(s.AvalistaCNPJCPF, 15), Alfa(s.Avalista, 40),
                    "000", Alfa("", 20), Alfa("", 8)));

                // The fine date reuses DataMoraJuros, but only when CodigoMulta reports a fine.
                // Multa gives either an amount or a percentage, and Valor multiplies either one by
                // 100.
                linhas.Add(string.Concat(banco, "0001", "3", Num(++registro, 5), "R", " ", movimento,
                    t.ValorDesconto2 > 0 ? "1" : "0", Data(t.ValorDesconto2 > 0 ? t.DataDesconto2 : DateTime.MinValue, "ddMMyyyy"), Valor(t.ValorDesconto2, 15),
                    "0", "00000000", Valor(0, 15), CodigoMulta(t), Data(CodigoMulta(t) != "0" ? t.DataMoraJuros : DateTime.MinValue, "ddMMyyyy"),
                    Valor(Multa(t), 15), Alfa("", 10), Alfa(t.Instrucao1, 40), Alfa(t.Instrucao2, 40), Alfa("", 20), "00000000", "000",
                    "00000", " ", Num(0, 12), " ", " ", "0", Alfa("", 9)));
            }

            // The batch count is the segments plus the batch header and trailer. For example, two
            // titles give 6 segments, so the count is 8. The total is in cents over 17 digits.
            linhas.Add(string.Concat(banco, "0001", "5", Alfa("", 9), Num(registro + 2, 6), Num(Componente.Titulos.Count, 6), Valor(total, 17),
                Num(0, 69), Alfa("", 8), Alfa("", 117)));

            // The file count is the segments plus both headers and both trailers. For two titles
            // that is 6 + 4 = 10, which matches linhas.Count once this line is added.
            linhas.Add(string.Concat(banco, "9999", "9", Alfa("", 9), "000001", Num(registro + 4, 6), "000000", Alfa("", 205)));
            return linhas;
        }
    }
}
