using Aplicativo.Login.Models;
using System.Threading.Tasks;

namespace Aplicativo.Login.Services.Interfaces
{
    /// <summary>
    /// Server-side user contract; null when the server refuses.
    /// </summary>
    public interface IUsuarioService
    {
        Task<UsuarioModel> Login(string email, string senha);
        Task<UsuarioModel> Cadastrar(string nome, string email, string senha);
    }
}
