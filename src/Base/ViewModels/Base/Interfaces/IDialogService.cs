/*
 * Feedback and device calls that view models make without touching Xamarin.Forms or the platform
 * directly: busy state, toasts, alerts, keyboard, ads, purchase and screen orientation.
 */
using System.Threading.Tasks;

namespace Base.ViewModels.Base.Interfaces
{
    public interface IDialogService
    {
        Task MostrarLoading();
        Task RemoverLoading();
        Task MostrarToast(string mensagem);
        Task<bool> DisplayAlert(string titulo, string mensagem, string aceitar, string cancelar);
        void HideKeyboard();
        Task MostrarAnuncioIntential();
        Task Comprar();
        void ChangeOrientation(bool portrait);
        void RemoverStatusBar(bool remover);
        void ChangeInitScreenOrientation();
        void SetDefaltScreenOrientation();
        bool PortraitOrientation();
    }
}
