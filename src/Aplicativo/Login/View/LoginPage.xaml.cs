/*
 * Code-behind for the login page; NavigationService creates it by name and sets its
 * BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Login.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
