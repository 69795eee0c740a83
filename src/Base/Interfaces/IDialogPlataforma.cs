using System.Threading.Tasks;

namespace Base.Interfaces
{
    /// <summary>
    /// What DialogService needs from the platform, reached through DependencyService.
    /// </summary>
    public interface IDialogPlataforma
    {
        void MostrarToast(string mensagem);
        void HideKeyboard();
        Task MostrarAnuncioIntential();
        Task<bool> Comprar();
        void ChangeOrientation(bool portrait);
        void RemoverStatusBar(bool remover);
        void ChangeInitScreenOrientation();
        void SetDefaltScreenOrientation();
        bool PortraitOrientation();
    }
}
