/*
 * Wraps the Acesso endpoints of a remote API in three async calls that look up, update and create
 * access records. They use the HttpClient and static base URL inherited from BaseService. Each
 * call catches every exception and returns a neutral value, null or 0, instead, so callers check
 * the result rather than catching.
 */
using Finance.Domain.DTO;
using System.Net.Http.Json;

namespace WebCliente.Services
{
    public class AcessoService : BaseService
    {
        public AcessoService(IConfiguration _configuration, HttpClient _httpClient) : base(_configuration, _httpClient)
        {
        }
        /// <summary>
        /// Returns null for any of three reasons: a non-success status, a body that cannot be read
        /// as a list, or any exception. Null therefore does not tell a missing record apart from a
        /// failed call.
        /// </summary>
        public async Task<AcessoDTO?> GetByFilterAsync(string _cpf, string _codigo)
        {
            try
            {
                // Both values are escaped, so cpf 123 and codigo A/1 become cpf=123&codigo=A%2F1.
                var urlFilter = BaseApiUrl + $"/Acesso?cpf={Uri.EscapeDataString(_cpf)}&codigo={Uri.EscapeDataString(_codigo)}";
                Console.WriteLine($"urlFilter: {urlFilter}");
                Console.WriteLine($"GetByFilterAsync: {_cpf}");
                HttpResponseMessage response = await httpClient.GetAsync(urlFilter);
                if (response.IsSuccessStatusCode)
                {
                    var apiResponse = await response.Content.ReadAsStringAsync();
                    IEnumerable<AcessoDTO> listOfAcessoDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<AcessoDTO>>(apiResponse);
                    // The list is filtered again on the client, and only an exact match on both
                    // fields is returned. If deserialization yields null, Where throws and the
                    // catch returns null.
                    return listOfAcessoDTO.Where(a => a.Cpf == _cpf && a.Codigo == _codigo).FirstOrDefault();
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the uint read from a successful response body. It returns 0 when the status is
        /// not successful or anything throws, and PostAsync follows the same rule.
        /// </summary>
        public async Task<uint> PutAsync(AcessoDTO _acessoDTO)
        {
            try
            {
                uint id = 0;
                HttpResponseMessage response = await httpClient.PutAsJsonAsync(BaseApiUrl + "/Acesso", _acessoDTO);
                if (response.IsSuccessStatusCode)
                {
                    id = await response.Content.ReadFromJsonAsync<uint>();
                }
                return id;
            }
            catch
            {
                return 0;
            }
        }
        public async Task<uint> PostAsync(AcessoDTO _acessoDTO)
        {
            try
            {
                uint id = 0;
                HttpResponseMessage response = await httpClient.PostAsJsonAsync(BaseApiUrl + "/Acesso", _acessoDTO);
                if (response.IsSuccessStatusCode)
                {
                    id = await response.Content.ReadFromJsonAsync<uint>();
                }
                return id;
            }
            catch
            {
                return 0;
            }
        }
    }
}
