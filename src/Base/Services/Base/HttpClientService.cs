/*
 * Sends GET and POST requests to the server at Url through one shared HttpClient, serializing
 * bodies and parsing replies with Json.NET.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Base.Services.Base
{
    /// <summary>
    /// JSON calls to the app's web server at Url; an error status throws.
    /// </summary>
    public class HttpClientService
    {
        public static string Url { get; set; }

        public static HttpClientService Instance { get; } = new HttpClientService();

        private readonly HttpClient _client = new HttpClient();

        public async Task<T> Get<T>(string caminho)
        {
            var resposta = await _client.GetAsync(Endereco(caminho));
            return await Ler<T>(resposta);
        }

        public async Task<T> Post<T>(string caminho, object corpo)
        {
            var conteudo = new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");
            var resposta = await _client.PostAsync(Endereco(caminho), conteudo);
            return await Ler<T>(resposta);
        }

        /// <summary>
        /// Forcing exactly one trailing slash makes the relative path append after the last segment
        /// of Url instead of replacing it; without the slash, a base ending in a path segment would
        /// lose that segment.
        /// </summary>
        private static Uri Endereco(string caminho) => new Uri(new Uri(Url.TrimEnd('/') + "/"), caminho);

        private static async Task<T> Ler<T>(HttpResponseMessage resposta)
        {
            // Throws on any non-2xx status before the body is read.
            resposta.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await resposta.Content.ReadAsStringAsync());
        }
    }
}
