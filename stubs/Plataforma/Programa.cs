// The start (stand-in for the Android head's MainActivity): reads its settings from the
// environment, starts the app, prints the page shown, then takes the host's input from standard
// input, a line each, and prints the page again after each one.
using System;
using Xamarin.Forms;

namespace Plataforma
{
    public static class Programa
    {
        public static void Main()
        {
            var servidor = Environment.GetEnvironmentVariable("IPTV_SERVIDOR") ?? "http://127.0.0.1:5080";
            var idioma = Enum.Parse<TargetIdiom>(Environment.GetEnvironmentVariable("IPTV_DISPOSITIVO") ?? "Phone", true);

            Anfitriao.Iniciar(servidor, idioma);
            Console.Write(Anfitriao.Laco.Executar(() => Tela.Descrever(Anfitriao.PaginaAtual)));

            string linha;
            while ((linha = Console.ReadLine()) != null)
            {
                Console.WriteLine($"> {linha}");
                try
                {
                    Anfitriao.Entrada(linha);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[erro] {e.Message}");
                }
                Console.Write(Anfitriao.Laco.Executar(() => Tela.Descrever(Anfitriao.PaginaAtual)));
            }
        }
    }
}
