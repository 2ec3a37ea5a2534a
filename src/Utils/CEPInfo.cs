/*
 * Holds street, district, city and state from a CEP lookup reply.
 */
namespace Finance.Utils
{
    public class CEPInfo
    {
        public string? logradouro { set; get; }
        public string? bairro { set; get; }
        public string? localidade { set; get; }
        public string? uf { set; get; }
    }
}
