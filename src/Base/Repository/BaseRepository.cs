/*
 * Opens the SQLite file at the path from the platform file helper, shares one static connection
 * among all repositories, then creates tables through the overridable CreateTable.
 */
using Base.BaseApp;
using Base.Interfaces;
using Base.Models.Configuracao;
using SQLite;

namespace Base.Repository
{
    /// <summary>
    /// One connection to the local database file, shared by every repository.
    /// </summary>
    public class BaseRepository
    {
        public const string NomeBanco = "IPTV.db3";

        private static SQLiteConnection _conn;
        private static readonly object _lock = new object();

        public SQLiteConnection Conn { get; }

        public BaseRepository()
        {
            var caminho = IoC.Resolve<IFileHelper>().GetLocalFilePath(NomeBanco);
            lock (_lock)
            {
                // A new connection is made only on first use or when the path differs; the lock
                // keeps two constructors from both creating one.
                if (_conn == null || _conn.DatabasePath != caminho)
                    _conn = new SQLiteConnection(caminho);
                Conn = _conn;
            }
            // Called from the base constructor, so an override runs before the subclass
            // constructor body.
            CreateTable();
        }

        public virtual void CreateTable()
        {
            Conn.CreateTable<ConfiguracaoModel>();
        }
    }
}
