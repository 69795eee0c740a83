/*
 * Keeps the user row in SQLite through the connection that BaseRepository shares.
 */
using Aplicativo.Login.Models;
using Aplicativo.Login.Repository.Interfaces;

namespace Aplicativo.Login.Repository
{
    public class UsuarioRepository : Base.Repository.BaseRepository, IUsuarioRepository
    {
        /// <summary>
        /// Replaces the base CreateTable without calling it, so constructing this repository
        /// creates only the Usuario table, not the Configuracao table.
        /// </summary>
        public override void CreateTable()
        {
            Conn.CreateTable<UsuarioModel>();
        }

        public UsuarioModel FirstOrDefault() => Conn.Table<UsuarioModel>().FirstOrDefault();

        public void Insert(UsuarioModel item) => Conn.Insert(item);

        public void Update(UsuarioModel item) => Conn.Update(item);

        public void DeleteAll() => Conn.DeleteAll<UsuarioModel>();
    }
}
