/*
 * Fills the app's dependency container, chooses the start page, and keeps the logged-in user and
 * the configuration row in local storage. Init resolves repositories and the navigation service
 * registered by RegisterTypes. It loads the first stored user and configuration into shared
 * properties, which the login action, AtualizarUsuarioLogado and AtualizarConfiguracao later read
 * and replace.
 */
using Aplicativo.IPTV.Services;
using Aplicativo.IPTV.ViewModels;
using Aplicativo.Login.Repository;
using Aplicativo.Login.Repository.Interfaces;
using Aplicativo.Login.Services;
using Aplicativo.Login.Services.Interfaces;
using Aplicativo.Login.ViewModels;
using Aplicativo.Repository.IPTV;
using Base.Helpers;
using Base.Interfaces;
using Base.Models.Configuracao;
using Base.Repository.Configuracao;
using Base.Repository.Interfaces.Configuracao;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using System;
using System.Linq;
using INavigationService = Base.ViewModels.Base.Interfaces.INavigationService;
using IPTV.Dto;
using IPTVService = Aplicativo.IPTV.Services.IPTVService;
using Aplicativo.IPTV.Repository.Interfaces;
using Aplicativo.Login.Models;

namespace IPTV
{
    internal class ConfiguracaoBase : IConfiguracaoBase
    {
        private IConfiguracaoRepository _configuracaoRepository;
        private IUsuarioRepository _usuarioRepository;

        public ConfiguracaoModel ConfiguracaoModel { get; set; }
        public IUsuario UsuarioModel { get; set; }
        string IConfiguracaoBase.App { get; set; }
        string IConfiguracaoBase.DB { get; set; }
        int IConfiguracaoBase.SecondsTimeoutApi { get; set; }
        public int quantidadeMostrarAnuncio { get; set; }

        public void Init()
        {
            _configuracaoRepository = Base.BaseApp.IoC.Resolve<IConfiguracaoRepository>();
            _usuarioRepository = Base.BaseApp.IoC.Resolve<IUsuarioRepository>();

            UsuarioModel = _usuarioRepository.FirstOrDefault();
            ConfiguracaoModel = _configuracaoRepository.FirstOrDefault();

            var navigationService = Base.BaseApp.IoC.Resolve<INavigationService>();

            // When a user is already stored, the login page is skipped and the main page opens
            // directly.
            if (UsuarioModel != null)
            {
                navigationService.PushMain<MainViewModel>();
                return;
            }

            navigationService.PushMain<LoginViewModel>();
        }

        public void RegisterTypes()
        {
            Base.BaseApp.IoC.RegisterType<UsuarioService, IUsuarioService>();
            Base.BaseApp.IoC.RegisterType<RecuperarSenhaService, IRecuperarSenhaService>();
            Base.BaseApp.IoC.RegisterType<UsuarioRepository, IUsuarioRepository>();

            Base.BaseApp.IoC.RegisterType<NavigationService, INavigationService>();
            Base.BaseApp.IoC.RegisterType<DialogService, IDialogService>();

            Base.BaseApp.IoC.RegisterType<LoginViewModel>();
            Base.BaseApp.IoC.RegisterType<CadastroViewModel>();
            Base.BaseApp.IoC.RegisterType<RedefinirSenhaViewModel>();

            Base.BaseApp.IoC.RegisterType<IPTVService, Aplicativo.IPTV.Services.Interfaces.IIPTVService>();
            Base.BaseApp.IoC.RegisterType<IPTVRepository, Aplicativo.IPTV.Repository.Interfaces.IIPTVRepository>();
            Base.BaseApp.IoC.RegisterType<ConfiguracaoRepository, IConfiguracaoRepository>();
            Base.BaseApp.IoC.RegisterType<VideoPlayerViewModel>();
            Base.BaseApp.IoC.RegisterType<MainViewModel>();


            // Registered as the IAction run after login. For a user with a positive Codigo it
            // fetches that user's Iptv record; when one comes back, the record is serialized into
            // ConfiguracaoModel.Objeto, and the configuration is created first if there is none.
            var loginAction = new LoginAction(async () =>
            {
                if (UsuarioModel != null && UsuarioModel.Codigo > 0)
                {
                    var iptv = await Base.BaseApp.IoC.Resolve<IPTVService>().Get(UsuarioModel.Codigo);

                    if (iptv != null)
                    {
                        if (ConfiguracaoModel == null)
                        {
                            AtualizarConfiguracao(true);
                        }

                        if (ConfiguracaoModel != null)
                        {
                            ConfiguracaoModel.Objeto = new ObjetoHelper<Iptv>().SerializeObject(iptv);
                        }
                    }
                }

                // Runs on every login even after the block above. Its Update is what persists the
                // Objeto just assigned, and it sets MostrarAnuncio back to true each time.
                AtualizarConfiguracao(true);
                // Stores the user before navigating, so the next Init finds it and skips the login
                // page.
                AtualizarUsuarioLogado(UsuarioModel);
                Base.BaseApp.IoC.Resolve<INavigationService>().PushMain<MainViewModel>();
            });

            Base.BaseApp.IoC.RegisterType<IAction>(loginAction);
        }

        /// <summary>
        /// The argument must be a UsuarioModel. An Id of 0 marks a user that is not yet stored, so
        /// it is inserted; otherwise its row is updated. The shared UsuarioModel is replaced
        /// afterwards.
        /// </summary>
        public void AtualizarUsuarioLogado(IUsuario usuarioModel)
        {
            var user = usuarioModel as UsuarioModel;

            if (user.Id == 0)
            {
                _usuarioRepository.Insert(user);
            }
            else
            {
                _usuarioRepository.Update(user);
            }

            UsuarioModel = usuarioModel;
        }

        /// <summary>
        /// Creates and inserts the configuration when none is loaded, otherwise updates the
        /// existing row; in both cases MostrarAnuncio takes the given value.
        /// </summary>
        public void AtualizarConfiguracao(bool mostrarAnuncio)
        {
            if (ConfiguracaoModel == null)
            {
                ConfiguracaoModel = new ConfiguracaoModel();
                ConfiguracaoModel.MostrarAnuncio = mostrarAnuncio;
                _configuracaoRepository.Insert(ConfiguracaoModel);
                return;
            }

            ConfiguracaoModel.MostrarAnuncio = mostrarAnuncio;
            _configuracaoRepository.Update(ConfiguracaoModel);
        }
        
        /// <summary>
        /// With the stored users and the property both cleared, the next Init routes to the login
        /// page.
        /// </summary>
        public void RemoverAllUsuario()
        {
            _usuarioRepository.DeleteAll();
            UsuarioModel = null;
        }

        public async void Sincronizar()
        {
        }
    }
}
