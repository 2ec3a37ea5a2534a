/*
 * Holds one access entry exchanged with the Finance API; Sms and Ativo are int flags, and
 * IdCliente may be null.
 */
namespace Finance.Domain.DTO
{
    public class AcessoDTO
    {
        public uint Id { set; get; }
        public string? Cpf { set; get; }
        public string? Codigo { set; get; }
        public string? Celular { set; get; }
        public int Sms { set; get; }
        public int Ativo { set; get; }
        public int? IdCliente { set; get; }
        public int IdUsuario { set; get; }
        public DateTime? DataAtualizacao { set; get; }
    }
}
