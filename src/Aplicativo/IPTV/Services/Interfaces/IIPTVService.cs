/*
 * Declares the service contract: fetching IPTVDto lists from a URL, fetching an Iptv by user code,
 * and inserting an Iptv for an integer result.
 */
using Aplicativo.IPTV.Dto;
using IPTV.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Aplicativo.IPTV.Services.Interfaces
{
    public interface IIPTVService
    {
        Task<List<IPTVDto>> Get(string url);
        Task<Iptv> Get(int codigoUsuario);
        Task<int> Insert(Iptv iptv);
    }
}
