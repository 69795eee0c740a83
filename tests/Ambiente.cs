/*
 * Gives every xUnit test a fresh HOME directory and an empty toast list. Once per process, it also
 * starts two in-process web apps on free loopback ports: one built by Servidor.Programa.Criar, and
 * one that serves the texts in Playlists by name. Tests start the app with Abrir, drive it with
 * Entrada, and read its state through Na, which runs code on Anfitriao.Laco. Parallelization is
 * disabled because HOME, Playlists and the toast list are shared by the whole process.
 */
using Aplicativo.IPTV.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Plataforma;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testes
{
    /// <summary>
    /// Each test: a new device store, the app started as its start does, against the server
    /// stand-in on 127.0.0.1; playlists the tests make are served from 127.0.0.1 too.
    /// </summary>
    public abstract class Ambiente
    {
        public static readonly string Servidor = Iniciar(a => global::Servidor.Programa.Criar(a));
        public static readonly ConcurrentDictionary<string, string> Playlists = new();
        public static readonly string Listas = Iniciar(a =>
        {
            var app = WebApplication.Create();
            app.Urls.Add(a);
            // The dictionary is read on each request, so a test can add or replace a playlist
            // after the server is running. Unknown names get a 404.
            app.MapGet("/{nome}", (string nome) => Playlists.TryGetValue(nome, out var texto) ? Results.Text(texto) : Results.NotFound());
            return app;
        });

        /// <summary>
        /// Returns the base address only after the app is listening, because Wait blocks on
        /// StartAsync.
        /// </summary>
        private static string Iniciar(Func<string, WebApplication> criar)
        {
            // Port 0 makes the OS pick a free port. The listener is stopped right away so the web
            // app can bind to that port.
            var ouvinte = new TcpListener(IPAddress.Loopback, 0);
            ouvinte.Start();
            var endereco = $"http://127.0.0.1:{((IPEndPoint)ouvinte.LocalEndpoint).Port}";
            ouvinte.Stop();
            criar(endereco).StartAsync().Wait();
            return endereco;
        }

        protected Ambiente()
        {
            // xUnit builds a new instance for every test, so each test gets its own directory.
            var casa = Path.Combine(Path.GetTempPath(), "iptv-testes", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(casa);
            Environment.SetEnvironmentVariable("HOME", casa);
            // Takes the same lock as UltimoToast, which reads this list.
            lock (DialogPlataforma.Toasts)
                DialogPlataforma.Toasts.Clear();
        }

        /// <summary>
        /// When servidor is null, the app talks to the shared Servidor.
        /// </summary>
        protected static void Abrir(TargetIdiom idioma = TargetIdiom.Phone, string servidor = null)
            => Anfitriao.Iniciar(servidor ?? Servidor, idioma);

        protected static void Entrada(params string[] linhas)
        {
            foreach (var linha in linhas)
                Anfitriao.Entrada(linha);
        }

        /// <summary>
        /// Reads of app objects go through here so that they run on the app's loop and return its
        /// result.
        /// </summary>
        protected static T Na<T>(Func<T> funcao) => Anfitriao.Laco.Executar(funcao);

        protected static Page Pagina => Na(() => Anfitriao.PaginaAtual);

        protected static MainViewModel Main => Na(() => (MainViewModel)Anfitriao.PaginaAtual.BindingContext);

        protected static string UltimoToast
        {
            // Null when no toast has been shown since this test's constructor ran.
            get { lock (DialogPlataforma.Toasts) return DialogPlataforma.Toasts.LastOrDefault(); }
        }

        /// <summary>
        /// Starts the app and signs a new user up; the main page then shows.
        /// </summary>
        protected static string Cadastrar(TargetIdiom idioma = TargetIdiom.Phone)
        {
            // A random address keeps sign-ups from colliding on the shared server across tests.
            var email = $"{Guid.NewGuid():N}@teste.com";
            Abrir(idioma);
            Entrada("CadastroCommand", "Nome=Teste", $"Email={email}", "Senha=123", "CadastrarCommand");
            return email;
        }

        /// <summary>
        /// A playlist served at Listas/nome: groups G1..Gn, each with canais channels.
        /// </summary>
        protected static string Playlist(string nome, int grupos, int canais)
        {
            // Playlist("x", 2, 3) gives six entries: C1.1 to C1.3 in group G1 and C2.1 to C2.3 in
            // group G2.
            var linhas = Enumerable.Range(1, grupos).SelectMany(g => Enumerable.Range(1, canais).Select(c =>
                $"#EXTINF:-1 tvg-name=\"C{g}.{c}\" group-title=\"G{g}\",Canal {g}.{c}\nhttp://canais.invalid/{g}/{c}"));
            // Overwrites any earlier text, so the same URL can serve new content.
            Playlists[nome] = "#EXTM3U\n" + string.Join("\n", linhas) + "\n";
            return $"{Listas}/{nome}";
        }
    }
}
