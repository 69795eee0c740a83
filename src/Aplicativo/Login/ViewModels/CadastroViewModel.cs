/*
 * Holds the sign-up form fields and runs the sign-up command. executeCadastrar checks that all
 * three fields are filled, sets the busy state, asks IUsuarioService to register, stores the
 * returned user in the shared IConfiguracaoBase and then runs the injected login action. Each
 * property raises PropertyChanged so bound entries and the view stay in step with the fields.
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
    /// Signs up with name, e-mail and password; the new user then goes on as after a login.
    /// </summary>
    public class CadastroViewModel : BaseViewModel
    {
        private string _nome;
        public string Nome
        {
            get => _nome;
            set
            {
                _nome = value;
                OnPropertyChanged(nameof(Nome));
            }
        }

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

        public Command CadastrarCommand { get; set; }

        private IUsuarioService _usuarioService;
        private IDialogService _dialogService;
        private IConfiguracaoBase _configuracaoBase;
        private IAction _loginAction;

        public CadastroViewModel(IUsuarioService usuarioService,
                                 IDialogService dialogService,
                                 IConfiguracaoBase configuracaoBase,
                                 IAction loginAction)
        {
            _usuarioService = usuarioService;
            _dialogService = dialogService;
            _configuracaoBase = configuracaoBase;
            _loginAction = loginAction;
            CadastrarCommand = new Command(executeCadastrar);
        }

        private async void executeCadastrar()
        {
            // Whitespace-only text counts as empty: a Nome of "  " stops here with the
            // PreenchaOsCampos toast and no server call.
            if (string.IsNullOrWhiteSpace(Nome) || string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Senha))
            {
                await _dialogService.MostrarToast(TradutorModel.Current.PreenchaOsCampos);
                return;
            }

            try
            {
                await _dialogService.MostrarLoading();
                var usuario = await _usuarioService.Cadastrar(Nome, Email, Senha);
                // UsuarioService returns null for a refusal, an error status or any thrown
                // failure, so every one of these shows the EmailJaCadastrado text.
                if (usuario == null)
                {
                    await _dialogService.MostrarToast(TradutorModel.Current.EmailJaCadastrado);
                    return;
                }

                // Stored before Executar is called, so the new user is already in the
                // configuration when the login action runs.
                _configuracaoBase.UsuarioModel = usuario;
                await _loginAction.Executar();
            }
            catch (Exception ex)
            {
                // Shows the message of whatever the dialog calls or the login action throw.
                await _dialogService.MostrarToast(ex.Message);
            }
            finally
            {
                // Runs after the early return inside try as well, so IsBusy is cleared on every
                // path.
                await _dialogService.RemoverLoading();
            }
        }
    }
}
