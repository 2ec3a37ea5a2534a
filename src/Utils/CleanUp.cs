/*
 * Text helpers: one keeps only ASCII digits, the other strips accent marks.
 */
using System.Globalization;
using System.Text;

namespace Finance.Utils
{
    public static class CleanUp
    {
        public static string OnlyNumber(string _texto)
        {
            return new string(_texto.Where(char.IsAsciiDigit).ToArray());
        }

        public static string RemoverAcentos(string _texto)
        {
            // FormD splits "ã" into "a" plus a combining tilde; dropping the NonSpacingMark
            // characters and recomposing with FormC leaves "a".
            var semAcentos = _texto.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(semAcentos.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
