/*
 * Builds the Xamarin.Forms app at construction: loads the XAML, registers a ConfiguracaoBase in
 * the shared container, resolves it back, then runs its type registration, Init and Sincronizar in
 * that order. The lifecycle hooks are empty.
 */
using Base;
using Base.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IPTV
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        private IConfiguracaoBase _configuracaoBase;
        public App()
        {
            InitializeComponent();

            Base.BaseApp.IoC.RegisterType<IConfiguracaoBase>(new ConfiguracaoBase());

            // The field holds whatever the container returns for the interface, not the instance
            // created on the line above.
            _configuracaoBase = Base.BaseApp.IoC.Resolve<IConfiguracaoBase>();

            _configuracaoBase.RegisterTypes();
            _configuracaoBase.Init();
            _configuracaoBase.Sincronizar();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
