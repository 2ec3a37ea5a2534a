/*
 * Calls the Cliente endpoints of the remote API to find a client by cpf, create or update one, and
 * upload a photo. It also does a CEP lookup through an endpoint read from configuration. Every
 * call catches all exceptions and returns a fallback value, so callers must read the result to
 * learn of failure.
 */
using Finance.Domain.DTO;
using Finance.Utils;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;

namespace WebCliente.Services
{
    public class ClienteService : BaseService
    {
        public ClienteService(IConfiguration _configuration, HttpClient _httpClient) : base(_configuration, _httpClient)
        {
        }
        public async Task<CEPInfo?> GetByCep(string _cep)
        {
            try
            {
                // The configured endpoint holds a %cep% placeholder, so the template api/%cep%
                // with _cep 12345 becomes api/12345. A missing key makes Replace throw, which
                // lands in the catch.
                return await httpClient.GetFromJsonAsync<CEPInfo>(configuration["BuscaCEPEndpoint"].Replace("%cep%", _cep));
            }
            catch
            {
                // Failure yields an empty CEPInfo rather than null, so callers get an object whose
                // fields were never filled.
                return new CEPInfo();
            }
        }
        public async Task<ClienteDTO?> GetByCpfAsync([Required] int _idConsultor, [Required] string _cpf)
        {
            try
            {
                var url = $"{BaseApiUrl}/Cliente/ConsultaCpf?idConsultor={_idConsultor}&cpf={_cpf}";
                // The lookup is sent as a PATCH with no body, and all inputs travel in the query
                // string. A non-success status or any exception returns null.
                HttpResponseMessage response = await httpClient.PatchAsync(url, null);
                if (response.IsSuccessStatusCode)
                {
                    var respString = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<ClienteDTO>(respString);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the int id from a successful response, otherwise 0. The payload and status are
        /// written to the console, but the status line is skipped when an exception is thrown.
        /// </summary>
        public async Task<int> PostAsync(ClienteDTO _clienteDTO)
        {
            try
            {
                int id = 0;
                Console.WriteLine($"[PostAsync-Cliente] - " + Newtonsoft.Json.JsonConvert.SerializeObject(_clienteDTO));
                HttpResponseMessage response = await httpClient.PostAsJsonAsync(BaseApiUrl + "/Cliente", _clienteDTO);
                if (response.IsSuccessStatusCode)
                {
                    id = await response.Content.ReadFromJsonAsync<int>();
                }
                Console.WriteLine($"[resp] - {id}");
                Console.WriteLine($"[response] - {response.StatusCode}");
                return id;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Mirrors PostAsync with a PUT to the same path, including the 0 result on failure.
        /// </summary>
        public async Task<int> PutAsync(ClienteDTO _clienteDTO)
        {
            try
            {
                int id = 0;
                Console.WriteLine($"[PutAsync-Cliente] - " + Newtonsoft.Json.JsonConvert.SerializeObject(_clienteDTO));
                HttpResponseMessage response = await httpClient.PutAsJsonAsync(BaseApiUrl + "/Cliente", _clienteDTO);
                if (response.IsSuccessStatusCode)
                {
                    id = await response.Content.ReadFromJsonAsync<int>();
                }
                Console.WriteLine($"[resp] - {id}");
                Console.WriteLine($"[response] - {response.StatusCode}");
                return id;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Puts _idCliente into Id. Returns the bool from a successful response, or false on a
        /// non-success status or an exception.
        /// </summary>
        public async Task<bool> PostFotoAsync(int _idUsuario, int _idCliente, int _fotoCampo, string _fileBase64)
        {
            SalvarFoto foto = new SalvarFoto()
            {
                IdUsuario = _idUsuario,
                Id = _idCliente,
                FotoCampo = _fotoCampo,
                FotoBase64 = _fileBase64,
            };
            try
            {
                bool resp = false;

                HttpResponseMessage response = await httpClient.PostAsJsonAsync(BaseApiUrl + "/Cliente/SalvarFoto", foto);
                if (response.IsSuccessStatusCode)
                {
                    resp = await response.Content.ReadFromJsonAsync<bool>();
                }
                return resp;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Request body for the photo upload; the JSON field names sent to the API are derived from
        /// these property names.
        /// </summary>
        public class SalvarFoto
        {
            public int Id { set; get; }
            public int IdUsuario { set; get; }
            public int FotoCampo { set; get; }
            public string FotoBase64 { set; get; }
        }


        /// <summary>
        /// Carries the same identifiers as SalvarFoto without the image data.
        /// </summary>
        public class DowloadFoto
        {
            public int Id { set; get; }
            public int IdUsuario { set; get; }
            public int FotoCampo { set; get; }

        }
    }
}
