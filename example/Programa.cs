/*
 * Runs the library end to end against one output folder created under the current directory: one
 * cBoleto instance computes a single slip's data, then writes a two-slip PDF and a CNAB 240
 * remittance, and a CEP object looks up an address. Results come back through out parameters or,
 * for the CEP, through retCEP after BuscaCEP. Per-title arguments are semicolon-joined lists with
 * one entry per title, here two entries each.
 */
using System;
using System.IO;
using System.Text;
using BoletoDLL;

namespace Exemplo
{
    /// <summary>
    /// Calls BoletoDLL as a calling program does, with the trial licence "teste": the data of one
    /// slip, a PDF of two slips, a remittance file and an address by CEP.
    /// </summary>
    public static class Programa
    {
        public static void Main()
        {
            // UTF8Encoding(false) writes no byte-order mark, so the accented labels print without
            // a stray marker in front.
            Console.OutputEncoding = new UTF8Encoding(false);
            var boleto = new cBoleto();
            var saida = Path.Combine(Directory.GetCurrentDirectory(), "saida");
            // CreateDirectory does nothing if the folder already exists, so the example can be run
            // again.
            Directory.CreateDirectory(saida);

            string agenciaCodigo, nossoNumero, linhaDigitavel, codigoBarras;
            // Dates go in as dd/MM/yyyy strings and amounts with a decimal comma, such as
            // "150,00".
            boleto.GerarDadosBoleto(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa Exemplo Ltda", "123", "NF-1",
                "10/01/2027", "150,00", out agenciaCodigo, out nossoNumero, out linhaDigitavel, out codigoBarras, "1", "teste");
            Console.WriteLine("Linha digitável: " + linhaDigitavel);
            Console.WriteLine("Código de barras: " + codigoBarras);

            var pdf = Path.Combine(saida, "boletos.pdf");
            // Each semicolon list here holds two entries, such as "123;124" and "150,00;150,00",
            // one for each of the two slips in the one PDF.
            boleto.PDFGerar(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa Exemplo Ltda", "Rua das Flores", "100", "",
                "Centro", "01001-000", "São Paulo", "SP", "123;124", "NF-1;NF-2", "01/12/2026;01/12/2026", "10/01/2027;10/02/2027", "150,00;150,00",
                cBoleto.eTipoImpressao.bolPadrao, 0, 2, 30, "0,05;0,05", "0;0", "12345678909", "José da Silva", "Av. Brasil, 500", "Jardim",
                "Campinas", "13000-000", "SP", "jose@example.com", "", "", "", "", "0;0", "DM", pdf, "1;2", "11/01/2027;11/02/2027",
                LicencaDLL: "teste");
            Console.WriteLine("PDF: " + pdf);

            string remessa;
            // Payer fields are given twice here, once for each title, and the empty e-mail-like
            // fields are given as ";", which is two empty entries. The folder is passed with a
            // trailing "/".
            boleto.RemessaGerar(237, "1234", "5", "0012345", "6", "09", "", "11222333000181", "Empresa Exemplo Ltda", "Rua das Flores", "100", "",
                "Centro", "01001-000", "São Paulo", "SP", "123;124", "NF-1;NF-2", "01/12/2026;01/12/2026", "10/01/2027;10/02/2027", "150,00;150,00",
                cBoleto.eTipoImpressao.bolPadrao, 0, 2, 30, "0,05;0,05", "0;0", "12345678909;12345678909", "José da Silva;José da Silva",
                "Av. Brasil, 500;Av. Brasil, 500", "Jardim;Jardim", "Campinas;Campinas", "13000-000;13000-000", "SP;SP", ";", ";", "", "", "",
                "0;0", "DM", cBoleto.eLayoutRemessa.CNAB240, 1, saida + "/", out remessa, "1;2", "11/01/2027;11/02/2027",
                LicencaDLL: "teste", semMSG: true);
            // The printed location is saida/Remessa, the Remessa subfolder under the output
            // folder.
            Console.WriteLine("Remessa: " + remessa + " (em " + Path.Combine(saida, "Remessa") + ")");

            var cep = new CEP();
            cep.BuscaCEP("01001-000");
            // retCEP is read only after BuscaCEP has filled it.
            Console.WriteLine("Endereço: {0} - {1} - {2}/{3}", cep.retCEP.Logradouro, cep.retCEP.Bairro, cep.retCEP.Cidade, cep.retCEP.UF);
        }
    }
}
