using System;
using System.Collections.Generic;
using BoletoDLL.Boleto.Enums;
using BoletoDLL.Core.Extensions;

namespace BoletoDLL.Boleto.Arquivo
{
    /// <summary>
    /// Writes the lines of a component's remittance file. Text fields are trimmed, padded with
    /// spaces on the right and cut to their width; numbers are zero-filled on the left.
    /// </summary>
    public abstract class ArquivoRemessa
    {
        protected ArquivoRemessa(BoletoComponent componente)
        {
            Componente = componente;
        }

        protected BoletoComponent Componente { get; }

        protected Cedente Cedente
        {
            get { return Componente.Cedente; }
        }

        protected RegrasBanco Banco
        {
            get { return Componente.Banco.Regras; }
        }

        /// <summary>The lines of the file, without line ends.</summary>
        public abstract List<string> Linhas(int numeroRemessa);

        /// <summary>The writer of a layout; DBT627 has no published layout and is refused.</summary>
        public static ArquivoRemessa Criar(BoletoComponent componente)
        {
            switch (componente.LayoutRemessa)
            {
                case LayoutRemessa.CNAB240:
                    return new ArquivoCNAB240(componente);
                case LayoutRemessa.CNAB400:
                    return new ArquivoCNAB400(componente);
                default:
                    throw new Core.Exceptions.ACBrException("Layout de remessa " + componente.LayoutRemessa + " não suportado: não tem leiaute publicado.");
            }
        }

        protected static string Alfa(string texto, int largura)
        {
            return (texto ?? "").RemoveCe().Trim().PadRight(largura).Substring(0, largura);
        }

        protected static string Num(string numero, int largura)
        {
            return (numero ?? "").OnlyNumbers().ZeroFill(largura).Right(largura);
        }

        protected static string Num(long numero, int largura)
        {
            return Num(numero.ToString(), largura);
        }

        /// <summary>An amount in cents.</summary>
        protected static string Valor(decimal valor, int largura)
        {
            return Num((long)Math.Round(valor * 100, MidpointRounding.AwayFromZero), largura);
        }

        /// <summary>A date as the format gives it, or zeros when it is unset.</summary>
        protected static string Data(DateTime data, string formato)
        {
            return data == DateTime.MinValue ? new string('0', formato.Length) : data.ToString(formato);
        }

        /// <summary>The FEBRABAN code of a document kind: DM 02, DS 04, NP 12, RC 17, others 99.</summary>
        protected static string Especie(string especie)
        {
            switch ((especie ?? "").Trim().ToUpper())
            {
                case "CH": return "01";
                case "DM": return "02";
                case "DMI": return "03";
                case "DS": return "04";
                case "DSI": return "05";
                case "DR": return "06";
                case "LC": return "07";
                case "NP": return "12";
                case "NS": return "16";
                case "RC": return "17";
                case "ND": return "19";
                default: return "99";
            }
        }

        /// <summary>The days from the due date to the protest, or none when it is unset.</summary>
        protected static int DiasProtesto(Titulo titulo)
        {
            return titulo.DataProtesto > titulo.Vencimento ? (titulo.DataProtesto - titulo.Vencimento).Days : 0;
        }

        /// <summary>The fine is ValorMulta as an amount (1), else PercentualMulta as a percentage (2); 0 without one.</summary>
        protected static string CodigoMulta(Titulo titulo)
        {
            return titulo.ValorMulta > 0 ? "1" : titulo.PercentualMulta > 0 ? "2" : "0";
        }

        protected static decimal Multa(Titulo titulo)
        {
            return titulo.ValorMulta > 0 ? titulo.ValorMulta : titulo.PercentualMulta;
        }

        protected static string Endereco(Sacado sacado)
        {
            return (sacado.Logradouro.Trim() + " " + sacado.Numero.Trim() + " " + sacado.Complemento.Trim()).Trim();
        }

        /// <summary>1 for a CPF, 2 for a CNPJ, 0 when there is none.</summary>
        protected static string TipoInscricao(string cnpjcpf)
        {
            var n = cnpjcpf.OnlyNumbers().Length;
            return n == 0 ? "0" : n == 11 ? "1" : "2";
        }
    }
}
