/*
 * Holds the HttpClient and configuration that each derived service passes in, and exposes them to
 * subclasses through read-only protected properties.
 */
using Finance.Domain.DTO;
using Microsoft.Extensions.Configuration;

namespace WebCliente.Services
{
    public class BaseService
    {
        private HttpClient httpClientInstance;
        public BaseService(IConfiguration _configuration, HttpClient _httpClient)
        {
            httpClientInstance = _httpClient;
            configuration = _configuration;
        }
        public string ErrorMessage { set; get; }
        public bool IsSuccess { set; get; }
        /// <summary>
        /// Static, so one value is shared by every service instance, and the derived services
        /// prefix each request path with it.
        /// </summary>
        public static string BaseApiUrl { set; get; }
        public static string BaseImageUrl { set; get; }
        protected string objectsPerRequest { get; }
        protected HttpClient httpClient { get => httpClientInstance; }
        protected IConfiguration configuration { get; }
    }
}
