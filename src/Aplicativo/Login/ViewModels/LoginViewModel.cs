/*
 * Holds the login form and three commands: Entrar logs in, and the other two push the sign-up and
 * password reset view models. executeEntrar checks both fields, sets the busy state, asks
 * IUsuarioService to log in, stores an accepted user in the shared IConfiguracaoBase and runs the
 * injected login action.
 */
using Aplicativo.IPTV.Tradutor;
using Aplicativo.Login.Services.Interfaces;
using Base.Interfaces;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using System;
using Xamarin.Forms;

namespace Aplicativo.Login.ViewModels
{
    /// <summary>
    /// Logs in with e-mail and password; a user the server accepts goes into the configuration
    /// and the registered login action runs.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private string _email;
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private string _senha;
        public string Senha
        {
            get => _senha;
            set
            {
                _senha = value;
                OnPropertyChanged(nameof(Senha));
            }
        }

        public Command EntrarCommand { get; set; }
        public Command CadastroCommand { get; set; }
        public Command RedefinirSenhaCommand { get; set; }

        private IUsuarioService _usuarioService;
        private IDialogService _dialogService;
        private IConfiguracaoBase _configuracaoBase;
        private IAction _loginAction;

        /// <summary>
        /// The navigation service is used only inside the two navigation lambdas, which capture it,
        /// so it is not kept in a field.
        /// </summary>
        public LoginViewModel(IUsuarioService usuarioService,
                              INavigationService navigationService,
                              IDialogService dialogService,
                              IConfiguracaoBase configuracaoBase,
                              IAction loginAction)
        {
            _usuarioService = usuarioService;
            _dialogService = dialogService;
            _configuracaoBase = configuracaoBase;
            _loginAction = loginAction;
            EntrarCommand = new Command(executeEntrar);
            // PushAsync with no arguments resolves the view model from IoC, so its constructor
            // dependencies come from the container.
            CadastroCommand = new Command(async () => await navigationService.PushAsync<CadastroViewModel>());
            RedefinirSenhaCommand = new Command(async () => await navigationService.PushAsync<RedefinirSenhaViewModel>());
        }

        private async void executeEntrar()
        {
            // Whitespace counts as empty; no server call is made until both fields hold text.
            if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Senha))
            {
                await _dialogService.MostrarToast(TradutorModel.Current.PreenchaOsCampos);
                return;
            }

            try
            {
                await _dialogService.MostrarLoading();
                var usuario = await _usuarioService.Login(Email, Senha);
                // UsuarioService returns null for a refusal, an error status or any thrown
                // failure, so each of these shows LoginInvalido.
                if (usuario == null)
                {
                    await _dialogService.MostrarToast(TradutorModel.Current.LoginInvalido);
                    return;
                }

                // Set before Executar so the user is already in the configuration when the action
                // runs.
                _configuracaoBase.UsuarioModel = usuario;
                await _loginAction.Executar();
            }
            catch (Exception ex)
            {
                // Shows the message of anything the dialog calls or the login action throw.
                await _dialogService.MostrarToast(ex.Message);
            }
            finally
            {
                // Runs after the early return too, so IsBusy is cleared on every path through the
                // try.
                await _dialogService.RemoverLoading();
            }
        }
    }
}
