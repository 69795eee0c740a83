/*
 * Transport shape of one list entry; it mirrors the stored M3u fields but has none of the playback
 * or selection state.
 */
namespace Aplicativo.IPTV.Dto
{
    public class M3uDto
    {
        public int Id { get; set; }

        public string Nome { get; set; }

        public string Nome2 { get; set; }

        public string Nome3 { get; set; }

        public string Url { get; set; }

        public string Imagem { get; set; }

        public string Grupo { get; set; }
    }
}
