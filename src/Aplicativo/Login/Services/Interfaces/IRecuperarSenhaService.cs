using System.Threading.Tasks;

namespace Aplicativo.Login.Services.Interfaces
{
    public interface IRecuperarSenhaService
    {
        /// <summary>
        /// False when the server knows no such e-mail.
        /// </summary>
        Task<bool> Recuperar(string email);
    }
}
