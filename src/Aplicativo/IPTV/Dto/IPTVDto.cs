/*
 * Request and response shapes for the list endpoint: a titled list of M3uDto entries, and the URL
 * that is sent to fetch it.
 */
using System.Collections.Generic;

namespace Aplicativo.IPTV.Dto
{
    public class IPTVDto
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public List<M3uDto> Itens { get; set; }
    }

    public class IPTVParameterDto
    {
        public string Url { get; set; }
    }
}
