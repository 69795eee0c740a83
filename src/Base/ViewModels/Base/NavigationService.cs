/*
 * Both push methods first build the view model; CriarPagina then finds the page type in the view
 * model's assembly, creates it through its parameterless constructor and binds it.
 */
using Base.BaseApp;
using Base.ViewModels.Base.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Base.ViewModels.Base
{
    /// <summary>
    /// Finds a view model's page by name (X.ViewModels.FooViewModel -> X.View.FooPage) and shows
    /// it with the view model as its BindingContext.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public void PushMain<TViewModel>()
        {
            // Replaces the whole app page with a new navigation stack rooted at this page.
            Application.Current.MainPage = new NavigationPage(CriarPagina(IoC.Resolve<TViewModel>()));
        }

        public Task PushAsync<TViewModel>(params object[] parametros)
        {
            // With arguments, the view model is built by reflection from those arguments instead
            // of the container, so they must match one of its public constructors.
            var viewModel = parametros.Length == 0
                ? IoC.Resolve<TViewModel>()
                : (TViewModel)Activator.CreateInstance(typeof(TViewModel), parametros);
            return Application.Current.MainPage.Navigation.PushAsync(CriarPagina(viewModel));
        }

        public Task PopAsync() => Application.Current.MainPage.Navigation.PopAsync();

        public Task PopToRootAsync() => Application.Current.MainPage.Navigation.PopToRootAsync();

        private static Page CriarPagina(object viewModel)
        {
            var tipo = viewModel.GetType();
            var nome = tipo.FullName.Replace(".ViewModels.", ".View.");
            // Drops the ViewModel suffix, so Aplicativo.Login.ViewModels.LoginViewModel becomes
            // Aplicativo.Login.View.LoginPage; GetType with true throws if no such type exists.
            nome = nome.Substring(0, nome.Length - "ViewModel".Length) + "Page";
            var pagina = (Page)Activator.CreateInstance(tipo.Assembly.GetType(nome, true));
            pagina.BindingContext = viewModel;
            return pagina;
        }
    }
}
