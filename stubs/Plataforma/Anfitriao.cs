// Stand-in for the Android head that hosts the app: it sets up Xamarin.Forms on the stand-in
// platform, registers the head's FileHelper, points the app at its web server, makes the App and
// hands it the host's input (bound fields, commands, remote keys, back, alerts' answers).
using Aplicativo.Droid.Renderers;
using Base.BaseApp;
using Base.Interfaces;
using Base.Renderer;
using Base.Services.Base;
using IPTV.Componente;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Plataforma
{
    public static class Anfitriao
    {
        public static LacoPrincipal Laco { get; private set; }
        public static Application App { get; private set; }
        public static AlertArguments AlertaPendente { get; private set; }

        /// <summary>
        /// Once per process: Xamarin.Forms on the stand-in platform.
        /// </summary>
        public static void Preparar(TargetIdiom idioma)
        {
            if (Laco == null)
            {
                Laco = new LacoPrincipal();
                Device.PlatformServices = new ServicosPlataforma(Laco);
                Device.Info = new InfoDispositivo();
                DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
                DependencyService.Register<IDialogPlataforma, DialogPlataforma>();
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Anfitriao), Page.AlertSignalName, (pagina, alerta) =>
                {
                    AlertaPendente = alerta;
                    Console.WriteLine($"[alerta] {alerta.Title}: {alerta.Message} ({alerta.Accept} / {alerta.Cancel})");
                });
            }
            Device.SetIdiom(idioma);
            // The app's files folder, which Android makes for each app.
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
        }

        /// <summary>
        /// Starts the app against the server at servidor, as the Android head does.
        /// </summary>
        public static void Iniciar(string servidor, TargetIdiom idioma)
        {
            Preparar(idioma);
            IoC.RegisterType<FileHelper, IFileHelper>();
            HttpClientService.Url = servidor;
            App = Laco.Executar(() =>
            {
                var app = new IPTV.App();
                Mostrar(app.MainPage);
                app.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        Mostrar(app.MainPage);
                };
                return (Application)app;
            });
            Laco.Esperar();
        }

        /// <summary>
        /// What a renderer does for each element shown: the element learns it has a platform
        /// (pages hold their alerts until then), and a VideoPlayer gets its player.
        /// </summary>
        private static void Mostrar(Page pagina)
        {
            Renderizar(pagina);
            foreach (var elemento in pagina.Descendants())
                Renderizar(elemento);
            pagina.DescendantAdded += (s, e) => Renderizar(e.Element);
        }

        private static void Renderizar(Element elemento)
        {
            if (elemento is VisualElement visual)
                visual.IsPlatformEnabled = true;
            if (elemento is VideoPlayer player)
                new RenderizadorVideo(player);
        }

        public static Page PaginaAtual => App.MainPage is NavigationPage navegacao ? navegacao.CurrentPage : App.MainPage;

        /// <summary>
        /// Takes one line of the host's input and waits until the app is idle again.
        /// </summary>
        public static void Entrada(string linha)
        {
            linha = linha.Trim();
            if (AlertaPendente != null)
            {
                var alerta = AlertaPendente;
                AlertaPendente = null;
                var sim = linha.Equals(alerta.Accept, StringComparison.OrdinalIgnoreCase)
                    || new[] { "sim", "s", "yes", "y", "ok" }.Contains(linha.ToLowerInvariant());
                Laco.Executar(() => alerta.SetResult(sim));
            }
            else if (linha.StartsWith("wait "))
            {
                System.Threading.Thread.Sleep((int)(double.Parse(linha.Substring(5)) * 1000));
                return;
            }
            else if (linha.StartsWith("key "))
            {
                var tecla = Enum.Parse<KeyboardPage.KeyCommand>(linha.Substring(4), true);
                Laco.Executar(() => (PaginaAtual as KeyboardPage)?.OnKeyCommand(tecla));
            }
            else if (linha == "back")
                Laco.Executar(() => App.MainPage.SendBackButtonPressed());
            else if (linha.Contains('='))
            {
                var nome = linha.Substring(0, linha.IndexOf('='));
                var valor = linha.Substring(linha.IndexOf('=') + 1);
                Laco.Executar(() =>
                {
                    var propriedade = PaginaAtual.BindingContext.GetType().GetProperty(nome);
                    propriedade.SetValue(PaginaAtual.BindingContext, Convert.ChangeType(valor, propriedade.PropertyType));
                });
            }
            else if (linha.Length > 0)
            {
                var partes = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Laco.Executar(() =>
                {
                    var contexto = PaginaAtual.BindingContext;
                    var comando = (ICommand)contexto.GetType().GetProperty(partes[0]).GetValue(contexto);
                    comando.Execute(partes.Length > 1 ? Canal(contexto, int.Parse(partes[1])) : null);
                });
            }
            Laco.Esperar();
        }

        /// <summary>
        /// The shown channel with that Id: an item of a group's Itens in the view model's lists.
        /// </summary>
        public static object Canal(object contexto, int id)
        {
            var grupos = contexto.GetType().GetProperties()
                .Where(p => p.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
                .SelectMany(p => ((IEnumerable)p.GetValue(contexto))?.Cast<object>() ?? Enumerable.Empty<object>());
            return grupos
                .SelectMany(g => (g.GetType().GetProperty("Itens")?.GetValue(g) as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                .FirstOrDefault(c => Equals(c.GetType().GetProperty("Id")?.GetValue(c), id));
        }
    }
}
