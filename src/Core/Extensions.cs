using System.Globalization;
using System.Linq;
using System.Text;

namespace BoletoDLL.Core.Extensions
{
    /// <summary>
    /// String helpers used to fill slip fields and remittance columns.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>Keeps only the digits: "12.345-6" gives "123456".</summary>
        public static string OnlyNumbers(this string valor)
        {
            return new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>The first n characters, or the whole string when it is shorter.</summary>
        public static string Left(this string valor, int n)
        {
            valor = valor ?? string.Empty;
            return valor.Length <= n ? valor : valor.Substring(0, n);
        }

        /// <summary>The last n characters, or the whole string when it is shorter.</summary>
        public static string Right(this string valor, int n)
        {
            valor = valor ?? string.Empty;
            return valor.Length <= n ? valor : valor.Substring(valor.Length - n);
        }

        /// <summary>Pads with '0' on the left up to n: "123" gives "00000123" for 8.</summary>
        public static string ZeroFill(this string valor, int n)
        {
            return valor.FillLeft(n, '0');
        }

        /// <summary>Pads on the left up to n; a longer string stays as it is.</summary>
        public static string FillLeft(this string valor, int n, char with = ' ')
        {
            return (valor ?? string.Empty).PadLeft(n, with);
        }

        /// <summary>Removes accents and special characters: "Conceição" gives "Conceicao".</summary>
        public static string RemoveCe(this string valor)
        {
            var sb = new StringBuilder();
            foreach (var c in (valor ?? string.Empty).Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;
                if (c < 128 && (char.IsLetterOrDigit(c) || " ,.-/:;()@&+*%$#_=".IndexOf(c) >= 0))
                    sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
