/*
 * Storage contract for the user row: read the first, insert, update, delete all.
 */
using Aplicativo.Login.Models;

namespace Aplicativo.Login.Repository.Interfaces
{
    public interface IUsuarioRepository
    {
        UsuarioModel FirstOrDefault();
        void Insert(UsuarioModel item);
        void Update(UsuarioModel item);
        void DeleteAll();
    }
}
