// Stand-in for the app's web server, on 127.0.0.1 only: users (log in, sign up, password reset)
// and each user's playlist link are kept in memory; playlists are downloaded from their address
// and parsed for real; Arquivo/1 is the small default playlist that ships with it.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace Servidor
{
    public record Usuario(int Codigo, string Nome, string Email, string Senha);
    public record UsuarioParametro(string Nome, string Email, string Senha);
    public record IptvParametro(string Url);
    public record Iptv(int Codigo, int CodigoUsuario, string Url, bool ListaAtualizada);

    public static class Programa
    {
        public static void Main()
        {
            var porta = Environment.GetEnvironmentVariable("IPTV_PORTA") ?? "5080";
            Criar($"http://127.0.0.1:{porta}").Run();
        }

        public static WebApplication Criar(string endereco)
        {
            var app = WebApplication.Create();
            app.Urls.Add(endereco);

            var usuarios = new ConcurrentDictionary<string, Usuario>(StringComparer.OrdinalIgnoreCase);
            var iptvs = new ConcurrentDictionary<int, Iptv>();
            var codigos = 0;
            var http = new HttpClient();

            app.MapPost("/api/usuario", (UsuarioParametro p) =>
            {
                var usuario = new Usuario(Interlocked.Increment(ref codigos), p.Nome, p.Email, p.Senha);
                return usuarios.TryAdd(p.Email, usuario)
                    ? Results.Ok(new { usuario.Codigo, usuario.Nome, usuario.Email })
                    : Results.Conflict();
            });

            app.MapPost("/api/usuario/login", (UsuarioParametro p) =>
                usuarios.TryGetValue(p.Email ?? "", out var usuario) && usuario.Senha == p.Senha
                    ? Results.Ok(new { usuario.Codigo, usuario.Nome, usuario.Email })
                    : Results.Unauthorized());

            app.MapPost("/api/usuario/recuperarsenha", (UsuarioParametro p) =>
            {
                if (!usuarios.ContainsKey(p.Email ?? ""))
                    return Results.NotFound();
                Console.WriteLine($"[e-mail] redefinição de senha enviada para {p.Email}");
                return Results.Ok(true);
            });

            app.MapPost("/api/IPTV", async (IptvParametro p) =>
            {
                try
                {
                    var grupos = ListaM3u.Ler(await http.GetStringAsync(p.Url));
                    return grupos.Count > 0 ? Results.Ok(grupos) : Results.UnprocessableEntity();
                }
                catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is UriFormatException)
                {
                    return Results.BadRequest(e.Message);
                }
            });

            app.MapGet("/api/iptvurl/{codigoUsuario:int}", (int codigoUsuario) =>
                iptvs.TryGetValue(codigoUsuario, out var iptv) ? Results.Ok(iptv) : Results.NoContent());

            app.MapPost("/api/iptvurl", (Iptv iptv) =>
            {
                var salvo = iptvs.AddOrUpdate(iptv.CodigoUsuario,
                    _ => iptv with { Codigo = iptv.CodigoUsuario },
                    (_, atual) => iptv with { Codigo = atual.Codigo });
                return Results.Ok(salvo.Codigo);
            });

            app.MapGet("/Arquivo/{id:int}", (int id) =>
            {
                var arquivo = Path.Combine(AppContext.BaseDirectory, "Arquivos", $"{id}.m3u");
                return File.Exists(arquivo) ? Results.File(arquivo, "audio/x-mpegurl") : Results.NotFound();
            });

            return app;
        }
    }
}
