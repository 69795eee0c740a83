/*
 * Declares the storage contract for IPTVModel items: an async listing with an optional limit
 * defaulting to 0, a single-item lookup, Update overloads for IPTVModel and M3u, insertion and
 * bulk deletion.
 */
using Aplicativo.IPTV.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Aplicativo.IPTV.Repository.Interfaces
{
    public interface IIPTVRepository
    {
        Task<List<IPTVModel>> FindAll(int limit = 0);
        IPTVModel FindContinueAssitindo();
        void Update(IPTVModel item);
        void Update(M3u item);
        void Insert(IPTVModel item);
        void DeleteAll();
    }
}
