/*
 * Posts the e-mail to the reset endpoint and returns the server's boolean answer. Any failure,
 * including an error status that makes Post throw, is written to the console and reported as
 * false.
 */
using Aplicativo.Login.Dto;
using Aplicativo.Login.Services.Interfaces;
using Base.Services.Base;
using System;
using System.Threading.Tasks;

namespace Aplicativo.Login.Services
{
    public class RecuperarSenhaService : IRecuperarSenhaService
    {
        public async Task<bool> Recuperar(string email)
        {
            try
            {
                return await HttpClientService.Instance.Post<bool>("api/usuario/recuperarsenha", new UsuarioDto { Email = email });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                return false;
            }
        }
    }
}
