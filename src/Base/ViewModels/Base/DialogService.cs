/*
 * Puts user feedback behind one interface. The busy flag and alerts go through the current main
 * page, while toasts, the keyboard, ads, purchases and orientation go to the platform service
 * found through DependencyService. The ad and purchase calls also read or update the shared
 * configuration resolved from IoC.
 */
using Base.BaseApp;
using Base.Interfaces;
using Base.ViewModels.Base.Interfaces;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Base.ViewModels.Base
{
    /// <summary>
    /// Alerts and the busy state through Xamarin.Forms; the rest through the platform.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Looked up again on every access rather than kept in a field.
        /// </summary>
        private static IDialogPlataforma Plataforma => DependencyService.Get<IDialogPlataforma>();

        public Task MostrarLoading()
        {
            // Setting IsBusy on the main page shows the busy indicator until RemoverLoading clears
            // it.
            Application.Current.MainPage.IsBusy = true;
            return Task.CompletedTask;
        }

        public Task RemoverLoading()
        {
            if (Application.Current.MainPage != null)
                Application.Current.MainPage.IsBusy = false;
            return Task.CompletedTask;
        }

        public Task MostrarToast(string mensagem)
        {
            Plataforma.MostrarToast(mensagem);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string titulo, string mensagem, string aceitar, string cancelar)
            => Application.Current.MainPage.DisplayAlert(titulo, mensagem, aceitar, cancelar);

        public void HideKeyboard() => Plataforma.HideKeyboard();

        /// <summary>
        /// No interstitial once the ads were bought off.
        /// </summary>
        public async Task MostrarAnuncioIntential()
        {
            // The != false test shows the ad when the configuration or its row is null as well as
            // when MostrarAnuncio is true; only a stored false hides it.
            if (IoC.Resolve<IConfiguracaoBase>().ConfiguracaoModel?.MostrarAnuncio != false)
                await Plataforma.MostrarAnuncioIntential();
        }

        public async Task Comprar()
        {
            // Ads are turned off in the configuration only when the platform reports a successful
            // purchase.
            if (await Plataforma.Comprar())
                IoC.Resolve<IConfiguracaoBase>().AtualizarConfiguracao(false);
        }

        public void ChangeOrientation(bool portrait) => Plataforma.ChangeOrientation(portrait);

        public void RemoverStatusBar(bool remover) => Plataforma.RemoverStatusBar(remover);

        public void ChangeInitScreenOrientation() => Plataforma.ChangeInitScreenOrientation();

        public void SetDefaltScreenOrientation() => Plataforma.SetDefaltScreenOrientation();

        public bool PortraitOrientation() => Plataforma.PortraitOrientation();
    }
}
