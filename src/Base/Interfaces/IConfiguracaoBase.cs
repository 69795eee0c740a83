/*
 * Contract for the shared app configuration: the stored configuration row, the logged-in user, app
 * and database names, an API timeout, and setup and update operations.
 */
using Base.Models.Configuracao;

namespace Base.Interfaces
{
    public interface IConfiguracaoBase
    {
        ConfiguracaoModel ConfiguracaoModel { get; set; }
        IUsuario UsuarioModel { get; set; }
        string App { get; set; }
        string DB { get; set; }
        int SecondsTimeoutApi { get; set; }

        void RegisterTypes();
        void Init();
        void Sincronizar();
        void AtualizarUsuarioLogado(IUsuario usuarioModel);
        void AtualizarConfiguracao(bool mostrarAnuncio);
        void RemoverAllUsuario();
    }
}
