/*
 * Holds the e-mail for a password reset and sends it when EnviarCommand runs. A blank or
 * whitespace e-mail only shows the PreenchaOsCampos toast; otherwise the boolean from Recuperar
 * picks one of two toasts.
 */
using Aplicativo.IPTV.Tradutor;
using Aplicativo.Login.Services.Interfaces;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using Xamarin.Forms;

namespace Aplicativo.Login.ViewModels
{
    /// <summary>
    /// Asks the server to send a password reset to the e-mail.
    /// </summary>
    public class RedefinirSenhaViewModel : BaseViewModel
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

        public Command EnviarCommand { get; set; }

        private IRecuperarSenhaService _recuperarSenhaService;
        private IDialogService _dialogService;

        public RedefinirSenhaViewModel(IRecuperarSenhaService recuperarSenhaService, IDialogService dialogService)
        {
            _recuperarSenhaService = recuperarSenhaService;
            _dialogService = dialogService;
            EnviarCommand = new Command(executeEnviar);
        }

        private async void executeEnviar()
        {
            if (string.IsNullOrWhiteSpace(Email))
            {
                await _dialogService.MostrarToast(TradutorModel.Current.PreenchaOsCampos);
                return;
            }

            // Recuperar turns every failure into false, so a network error shows the same
            // EmailNaoEncontrado toast as an e-mail the server does not know.
            var enviado = await _recuperarSenhaService.Recuperar(Email);
            await _dialogService.MostrarToast(enviado ? TradutorModel.Current.EmailEnviado : TradutorModel.Current.EmailNaoEncontrado);
        }
    }
}
