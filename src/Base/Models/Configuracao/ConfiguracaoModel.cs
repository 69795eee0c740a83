/*
 * Configuration row in SQLite: a serialized text object and whether ads are shown.
 */
using SQLite;

namespace Base.Models.Configuracao
{
    [Table("Configuracao")]
    public class ConfiguracaoModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Objeto { get; set; }
        public bool MostrarAnuncio { get; set; }
    }
}
