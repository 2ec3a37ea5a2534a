/*
 * Checks Brazilian CPF and CNPJ numbers: exact length, digits only, not one digit repeated
 * throughout, and both mod-11 check digits.
 */
namespace Finance.Utils
{
    public static class Validations
    {
        public static bool ValidateCPF(string _cpf)
        {
            return ValidateDigitos(_cpf, 11, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        public static bool ValidateCNPJ(string _cnpj)
        {
            return ValidateDigitos(_cnpj, 14, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        // Os dois ultimos digitos sao os verificadores (modulo 11) dos anteriores, cada um com seus pesos.
        private static bool ValidateDigitos(string _documento, int _tamanho, int[] _pesos1, int[] _pesos2)
        {
            // A run of one digit such as 11111111111 passes both mod-11 sums (54 gives 1, 65 gives
            // 1), so it must be rejected here.
            if (_documento == null || _documento.Length != _tamanho || !_documento.All(char.IsAsciiDigit) || _documento.Distinct().Count() == 1)
            {
                return false;
            }
            // Subtracting '0' turns each check digit character into its number.
            return _documento[_tamanho - 2] - '0' == DigitoVerificador(_documento, _pesos1)
                && _documento[_tamanho - 1] - '0' == DigitoVerificador(_documento, _pesos2);
        }

        private static int DigitoVerificador(string _documento, int[] _pesos)
        {
            // The second weight list is one longer, so it also weighs the first check digit.
            var soma = _pesos.Select((peso, i) => (_documento[i] - '0') * peso).Sum();
            var resto = soma % 11;
            // For 529982247 the weighted sum is 295, rest 9, digit 11 - 9 = 2; a rest of 0 or 1
            // gives 0.
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
