/*
 * Checks the validators and text helpers with fixed inputs and expected results.
 */
using Finance.Utils;

namespace WebCliente.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// Rows: a valid CPF, a wrong first check digit, a wrong second check digit, one digit
        /// short, and all ones, which only the repeat rule rejects.
        /// </summary>
        [Theory]
        [InlineData("52998224725", true)]
        [InlineData("52998224715", false)]
        [InlineData("52998224726", false)]
        [InlineData("5299822472", false)]
        [InlineData("11111111111", false)]
        public void ValidateCPF_ConfereDigitosTamanhoERepeticao(string _cpf, bool _esperado)
        {
            Assert.Equal(_esperado, Validations.ValidateCPF(_cpf));
        }

        /// <summary>
        /// Same pattern for CNPJ: valid, each check digit changed, one digit short, and all zeros.
        /// </summary>
        [Theory]
        [InlineData("11222333000181", true)]
        [InlineData("11222333000171", false)]
        [InlineData("11222333000182", false)]
        [InlineData("1122233300018", false)]
        [InlineData("00000000000000", false)]
        public void ValidateCNPJ_ConfereDigitosTamanhoERepeticao(string _cnpj, bool _esperado)
        {
            Assert.Equal(_esperado, Validations.ValidateCNPJ(_cnpj));
        }

        [Fact]
        public void CleanUp_TiraAcentosEDeixaSoDigitos()
        {
            // Ç and accented vowels lose their marks, while case and spaces stay.
            Assert.Equal("Sao Paulo PRACA DA SE", CleanUp.RemoverAcentos("São Paulo PRAÇA DA SÉ"));
            Assert.Equal("52998224725", CleanUp.OnlyNumber("529.982.247-25"));
        }
    }
}
