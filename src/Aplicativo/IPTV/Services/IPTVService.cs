/*
 * Wraps the shared HttpClientService for the IPTV endpoints: it posts a list URL to get IPTVDto
 * lists, fetches a user's Iptv record, and posts a new one. Each call catches its own exception,
 * so callers see a failure only as a null result or 0.
 */
using Aplicativo.IPTV.Dto;
using Aplicativo.IPTV.Services.Interfaces;
using Base.Services.Base;
using IPTV.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Aplicativo.IPTV.Services
{
    public class IPTVService : IIPTVService
    {
        /// <summary>
        /// The URL goes in the POST body as an IPTVParameterDto, not in the query string; errors
        /// are written to the console and yield null.
        /// </summary>
        public async Task<List<IPTVDto>> Get(string url)
        {
            try
            {
                var dados = await HttpClientService.Instance.Post<List<IPTVDto>>("api/IPTV"
                                                                                 , new IPTVParameterDto
                                                                                 {
                                                                                     Url = url
                                                                                 });

                return dados;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);

                return null;
            }
        }

        /// <summary>
        /// The user code is placed in the route path of the GET request.
        /// </summary>
        public async Task<global::IPTV.Dto.Iptv> Get(int codigoUsuario)
        {
            try
            {
                var dados = await HttpClientService.Instance.Get<global::IPTV.Dto.Iptv>($"api/iptvurl/{codigoUsuario}");

                return dados;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);

                return null;
            }
        }

        /// <summary>
        /// On failure this returns 0 and, unlike the two Get methods, writes nothing to the
        /// console.
        /// </summary>
        public async Task<int> Insert(global::IPTV.Dto.Iptv iptv)
        {
            try
            {
                var dados = await HttpClientService.Instance.Post<int>("api/iptvurl", iptv);

                return dados;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
