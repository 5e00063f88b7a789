using System;
using System.Collections.Generic;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL.Boleto.Arquivo
{
    /// <summary>
    /// The CNAB 400 remittance: header, one detail line a title and trailer, every line 400
    /// characters ending in its sequence number. The detail line:
    /// 001 type 1 · 002-003 beneficiary inscription type · 004-017 its CPF/CNPJ ·
    /// 018-037 agência/conta · 038-062 seu número · 063-082 nosso número · 083-085 carteira ·
    /// 086-091 interest date · 092-097 second discount date · 098-107 second discount ·
    /// 108 carteira code · 109-110 movement code · 111-120 document number · 121-126 due date ·
    /// 127-139 amount · 140-142 bank · 143-147 collecting agência · 148-149 espécie · 150 aceite ·
    /// 151-156 issue date · 157-158 protest code (01 calendar days, 02 business days, 03 none) ·
    /// 159-160 protest days · 161-173 interest a day · 174-179 discount date · 180-192 discount ·
    /// 193-205 IOF · 206-218 abatimento · 219-220 payer inscription type · 221-234 its CPF/CNPJ ·
    /// 235-274 name · 275-314 address · 315-326 bairro · 327-334 CEP · 335-349 city · 350-351 UF ·
    /// 352-381 guarantor · 382 fine code (0 none, 1 amount, 2 percentage) · 383-391 fine ·
    /// 392-394 days after which it is written off · 395-400 sequence.
    /// </summary>
    public class ArquivoCNAB400 : ArquivoRemessa
    {
        public ArquivoCNAB400(BoletoComponent componente) : base(componente)
        {
        }

        public override List<string> Linhas(int numeroRemessa)
        {
            var c = Cedente;
            var linhas = new List<string>();
            linhas.Add(string.Concat("0", "1", "REMESSA", "01", Alfa("COBRANCA", 15), Alfa(Banco.ConvenioRemessa(c), 20), Alfa(c.Nome, 30),
                Num(Banco.Codigo, 3), Alfa(Banco.Nome, 15), Componente.DataArquivo.ToString("ddMMyy"), Alfa("", 8), Num(numeroRemessa, 7),
                Alfa("", 279), Num(1, 6)));

            decimal total = 0;
            foreach (var t in Componente.Titulos)
            {
                var s = t.Sacado;
                var dias = DiasProtesto(t);
                total += t.ValorDocumento;
                linhas.Add(string.Concat("1", c.TipoInscricao == PessoaCedente.PessoaFisica ? "01" : "02", Num(c.CNPJCPF, 14),
                    Banco.ContaRemessa(c), Alfa(t.SeuNumero, 25), Alfa(Banco.NossoNumeroRemessa(t), 20), Num(t.Carteira, 3),
                    Data(t.DataMoraJuros, "ddMMyy"), Data(t.ValorDesconto2 > 0 ? t.DataDesconto2 : DateTime.MinValue, "ddMMyy"),
                    Valor(t.ValorDesconto2, 10), Num((int)c.CaracTitulo, 1), Num((int)t.OcorrenciaOriginal.Tipo, 2), Alfa(t.NumeroDocumento, 10),
                    Data(t.Vencimento, "ddMMyy"), Valor(t.ValorDocumento, 13), Num(Banco.Codigo, 3), "00000", Especie(t.EspecieDoc),
                    t.Aceite == AceiteTitulo.Sim ? "A" : "N", Data(t.DataDocumento, "ddMMyy"), dias > 0 ? Num((int)t.TipoDiasProtesto, 2) : "03",
                    Num(dias, 2), Valor(t.ValorMoraJuros, 13), Data(t.ValorDesconto > 0 ? t.DataDesconto : DateTime.MinValue, "ddMMyy"),
                    Valor(t.ValorDesconto, 13), Valor(0, 13), Valor(t.ValorAbatimento, 13), s.Pessoa == Pessoa.Fisica ? "01" : "02",
                    Num(s.CNPJCPF, 14), Alfa(s.NomeSacado, 40), Alfa(Endereco(s), 40), Alfa(s.Bairro, 12), Num(s.CEP, 8), Alfa(s.Cidade, 15),
                    Alfa(s.UF, 2), Alfa(s.Avalista, 30), CodigoMulta(t), Valor(Multa(t), 9), Num(t.DiasNaoReceber, 3), Num(linhas.Count + 1, 6)));
            }

            linhas.Add(string.Concat("9", Num(Componente.Titulos.Count, 6), Valor(total, 13), Alfa("", 374), Num(linhas.Count + 1, 6)));
            return linhas;
        }
    }
}
