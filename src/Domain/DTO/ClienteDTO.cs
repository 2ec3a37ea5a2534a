/*
 * Holds one client record exchanged with the Finance API: user and consultant ids, an Ativo flag,
 * a date, CPF or CNPJ, spouse CPF, name, phones, address and three photo fields.
 */
namespace Finance.Domain.DTO
{
    public class ClienteDTO
    {
        public int Id { set; get; }
        public int IdUsuario { set; get; }
        public int IdConsultor { set; get; }
        public int Ativo { set; get; }
        public DateTime Data { set; get; }
        public string? CpfCnpj { set; get; }
        public string? CpfConjuge { set; get; }
        public string? Nome { set; get; }
        public string? Celular { set; get; }
        public string? Telefone { set; get; }
        public string? Cep { set; get; }
        public string? Endereco { set; get; }
        public string? Numero { set; get; }
        public string? Compl { set; get; }
        public string? Bairro { set; get; }
        public string? Cidade { set; get; }
        public string? Uf { set; get; }
        /// <summary>
        /// The stub API writes each uploaded photo under the file name held in the matching Foto1
        /// to Foto3 field of the stored client.
        /// </summary>
        public string? Foto1 { set; get; }
        public string? Foto2 { set; get; }
        public string? Foto3 { set; get; }
    }
}
