/*
 * Navigation by view model type: replace the main page, push with optional constructor arguments,
 * or pop.
 */
using System.Threading.Tasks;

namespace Base.ViewModels.Base.Interfaces
{
    public interface INavigationService
    {
        void PushMain<TViewModel>();
        Task PushAsync<TViewModel>(params object[] parametros);
        Task PopAsync();
        Task PopToRootAsync();
    }
}
