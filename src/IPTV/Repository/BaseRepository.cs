/*
 * Creates the configuration, IPTV and M3u tables on the base repository's connection.
 */
namespace IPTV.Repository
{
    public class BaseRepository : Base.Repository.BaseRepository
    {
        public override void CreateTable()
        {
            Conn.CreateTable<Base.Models.Configuracao.ConfiguracaoModel>();
            Conn.CreateTable<Aplicativo.IPTV.Models.IPTVModel>();
            Conn.CreateTable<Aplicativo.IPTV.Models.M3u>();
        }
    }
}
