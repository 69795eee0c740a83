/*
 * Reads and writes the configuration row; its table comes from BaseRepository's CreateTable, which
 * this class does not override.
 */
using Base.Models.Configuracao;
using Base.Repository.Interfaces.Configuracao;

namespace Base.Repository.Configuracao
{
    public class ConfiguracaoRepository : BaseRepository, IConfiguracaoRepository
    {
        public ConfiguracaoModel FirstOrDefault() => Conn.Table<ConfiguracaoModel>().FirstOrDefault();

        public void Insert(ConfiguracaoModel item) => Conn.Insert(item);

        public void Update(ConfiguracaoModel item) => Conn.Update(item);
    }
}
