/*
 * Server-side record that pairs a user code with a list URL.
 */
namespace IPTV.Dto
{
    public class Iptv
    {
        public int Codigo { get; set; }
        public int CodigoUsuario { get; set; }
        public string Url { get; set; }
        public bool ListaAtualizada { get; set; }
    }
}
