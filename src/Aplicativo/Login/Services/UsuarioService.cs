/*
 * Login and sign-up both build a UsuarioDto with the fields each needs and post it through Enviar
 * to its own endpoint, reading back a UsuarioModel.
 */
using Aplicativo.Login.Dto;
using Aplicativo.Login.Models;
using Aplicativo.Login.Services.Interfaces;
using Base.Services.Base;
using System;
using System.Threading.Tasks;

namespace Aplicativo.Login.Services
{
    /// <summary>
    /// Calls the web service; a refusal or failure is logged and turned into null.
    /// </summary>
    public class UsuarioService : IUsuarioService
    {
        public Task<UsuarioModel> Login(string email, string senha)
            => Enviar("api/usuario/login", new UsuarioDto { Email = email, Senha = senha });

        public Task<UsuarioModel> Cadastrar(string nome, string email, string senha)
            => Enviar("api/usuario", new UsuarioDto { Nome = nome, Email = email, Senha = senha });

        /// <summary>
        /// Shared by both calls: an error status makes Post throw, and the catch turns that and any
        /// network or parsing failure into null, which the view models treat as a refusal. A JSON
        /// null body also yields null.
        /// </summary>
        private async Task<UsuarioModel> Enviar(string caminho, UsuarioDto usuario)
        {
            try
            {
                return await HttpClientService.Instance.Post<UsuarioModel>(caminho, usuario);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                return null;
            }
        }
    }
}
