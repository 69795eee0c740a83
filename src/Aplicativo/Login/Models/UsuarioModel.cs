using Base.Interfaces;
using SQLite;

namespace Aplicativo.Login.Models
{
    /// <summary>
    /// The logged-in user as stored here; Id 0 means not stored yet, Codigo is the server's.
    /// </summary>
    [Table("Usuario")]
    public class UsuarioModel : IUsuario
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
    }
}
