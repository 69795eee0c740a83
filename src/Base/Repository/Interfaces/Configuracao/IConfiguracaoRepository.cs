/*
 * Storage contract for the configuration row: read the first, insert or update.
 */
using Base.Models.Configuracao;

namespace Base.Repository.Interfaces.Configuracao
{
    public interface IConfiguracaoRepository
    {
        ConfiguracaoModel FirstOrDefault();
        void Insert(ConfiguracaoModel item);
        void Update(ConfiguracaoModel item);
    }
}
