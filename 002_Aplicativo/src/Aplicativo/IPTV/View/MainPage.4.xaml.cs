using IPTV.Componente;
using Aplicativo.IPTV.Modelo;
using Aplicativo.IPTV.Tradutor;
using Base;
using Base.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.IPTV.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : KeyboardPage
    {

    }
}
