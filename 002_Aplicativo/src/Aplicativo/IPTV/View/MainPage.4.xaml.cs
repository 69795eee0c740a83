using IPTV.Componente;
using Aplicativo.IPTV.Tradutor;
using Base;
using Base.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.IPTV.View
{
    public partial class MainPage : KeyboardPage
    {

    }
}
