/*
 * Code-behind for the sign-up page; NavigationService creates it by name and sets its
 * BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Login.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CadastroPage : ContentPage
    {
        public CadastroPage()
        {
            InitializeComponent();
        }
    }
}
