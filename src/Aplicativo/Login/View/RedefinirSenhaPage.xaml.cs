/*
 * Code-behind for the password reset page; NavigationService creates it by name and sets its
 * BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Login.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedefinirSenhaPage : ContentPage
    {
        public RedefinirSenhaPage()
        {
            InitializeComponent();
        }
    }
}
