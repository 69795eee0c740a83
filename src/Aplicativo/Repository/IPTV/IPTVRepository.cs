/*
 * Stores and loads IPTV playlists (IPTVModel rows) and their channels (M3u rows) through the
 * inherited Conn connection. FindAll loads playlists on a background task, attaches each
 * playlist's channels by matching IdFK to its Id, and appends an in-memory "continue watching"
 * group built from channels whose QuantidadeAssistida is above zero. Insert writes a playlist and
 * then its channels. The two Update overloads rewrite rows, and DeleteAll empties both tables.
 * Every method catches exceptions and writes them to the console, so callers get null or nothing
 * instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Aplicativo.IPTV.Models;
using Aplicativo.IPTV.Repository.Interfaces;

using Xamarin.Forms;
using IPTV.Enum;

using IPTV.Repository;
using System.Threading.Tasks;
using Aplicativo.IPTV.Tradutor;

namespace Aplicativo.Repository.IPTV
{
    public class IPTVRepository : BaseRepository, IIPTVRepository
    {
        /// <summary>
        /// Set once per instance from the device idiom; it only decides Quantidade, the size of the
        /// continue-watching group.
        /// </summary>
        bool tablet = (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.TV);

        public async Task<List<IPTVModel>> FindAll(int limit = 0)
        {
            List<IPTVModel> lst = null;

            await Task.Run(() =>
            {
                try
                {
                    // A limit of zero or less adds no clause. A limit of 3 gives "SELECT * FROM
                    // IPTV LIMIT 3". The limit applies to playlists only, not to their channels or
                    // to the continue-watching group.
                    var clausulaLimit = limit > 0 ? string.Format(" LIMIT {0}", limit) : string.Empty;

                    lst = Conn.Query<IPTVModel>("SELECT * FROM IPTV" + clausulaLimit);

                    if (lst != null)
                    {
                        if (lst.Count > 0)
                        {
                            foreach (var item in lst)
                            {
                                // Runs one channel query per playlist.
                                item.Itens = new ObservableCollection<M3u>(Conn.Table<M3u>().Where(a => a.IdFK == item.Id).ToList());
                                item.TipoDataTemplate = TipoDataTemplate.Categoria;
                            }
                        }

                        // This sits outside the Count check, so the continue-watching group is
                        // added even when the IPTV table is empty.
                        var continueAssistindo = FindContinueAssitindo();
                        if (continueAssistindo != null)
                        {
                            lst.Add(continueAssistindo);
                        }
                        // The continue-watching group has Id 0, so it sorts ahead of any playlist
                        // with a larger Id.
                        lst = lst.OrderBy(a => a.Id).ToList();
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            });

            // The task is awaited, so lst holds the value assigned inside it. It is null when the
            // IPTV query throws.
            return lst;
        }

        public IPTVModel FindContinueAssitindo()
        {
            var canais = FindCanaisContinueAssitindo();
            if (canais != null)
            {
                return FindContinueAssitindoInternal(canais);
            }
            return null;
        }

        public List<M3u> FindCanaisContinueAssitindo()
        {
            List<M3u> canais = null;
            try
            {
                // When no channel has been watched, this yields an empty list, not null. The
                // caller then gets null from FindContinueAssitindoInternal's count check.
                canais = Conn.Table<M3u>().Where(a => a.QuantidadeAssistida > 0).ToList();
                if (canais != null && canais.Count > 0)
                {
                    canais = canais.OrderByDescending(a => a.QuantidadeAssistida).ToList();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            return canais;
        }

        private IPTVModel FindContinueAssitindoInternal(List<M3u> canais)
        {
            try
            {
                if (canais != null && canais.Count > 0)
                {
                    // The input arrives already sorted by QuantidadeAssistida in descending order,
                    // so Take keeps the most-watched channels. For example, 12 watched channels on
                    // a phone are cut to the top 5.
                    if (canais.Count > Quantidade)
                    {
                        canais = canais.Take(Quantidade).ToList();
                    }
                    canais = canais.OrderByDescending(a => a.QuantidadeAssistida).ToList();

                    var newcanais = new List<M3u>();

                    foreach (var item in canais)
                    {
                        // Each entry is a fresh copy that carries ContinueAssistindo = true, so
                        // flagging it leaves the channel objects in the passed list unchanged.
                        M3u copia = new M3u()
                        {
                            Grupo = item.Grupo,
                            Id = item.Id,
                            IdFK = item.IdFK,
                            Imagem = item.Imagem,
                            IsSelected = item.IsSelected,
                            Nome = item.Nome,
                            Nome2 = item.Nome2,
                            Nome3 = item.Nome3,
                            QuantidadeAssistida = item.QuantidadeAssistida,
                            Url = item.Url,
                            VerVideoCommand = item.VerVideoCommand,
                            Posicao = item.Posicao,
                            Duracao = item.Duracao,
                            ContinueAssistindo = true
                        };
                        newcanais.Add(copia);
                    }

                    // This group exists only in memory; no repository method writes it to the
                    // database. Its title comes from TradutorModel.Current.
                    return new IPTVModel()
                    {
                        Id = 0,
                        Itens = new ObservableCollection<M3u>(newcanais),
                        Titulo = TradutorModel.Current.ContinueAssistindo,
                        TipoDataTemplate = TipoDataTemplate.ContinueAssistindo
                    };
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Tablets and TVs show 10 channels in the continue-watching group; other devices show 5.
        /// </summary>
        private int Quantidade => tablet ? 10 : 5;

        public void Update(IPTVModel item)
        {
            try
            {
                // A single transaction covers every channel update and the playlist update. Any
                // exception rolls all of them back.
                Conn.BeginTransaction();
                foreach (var i in item.Itens)
                {
                    Conn.Update(i);
                }
                Conn.Update(item);
                Conn.Commit();
            }
            catch (Exception ex)
            {

                Conn.Rollback();
                System.Console.WriteLine(ex.Message);
            }
        }
        public void Update(M3u item)
        {
            try
            {
                // Only the three playback columns change, and the row is matched on both IdFK and
                // Id. The table name is formatted into the SQL text, while the values go in as ?
                // parameters.
                Conn.Execute(string.Format(@"UPDATE {0} 
                                SET QuantidadeAssistida = ?, Posicao = ?, Duracao = ?
                                WHERE IdFK = ? AND Id = ?", "M3u"), item.QuantidadeAssistida, item.Posicao, item.Duracao, item.IdFK, item.Id);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        public void Insert(IPTVModel item)
        {
            try
            {
                // Channels are inserted only when the playlist insert reports at least one row.
                // Each channel then gets the playlist's Id, as it stands after that insert, as its
                // IdFK. No transaction is used here, so rows written before an exception stay in
                // place.
                if (Conn.Insert(item) > 0)
                {
                    if (item.Itens == null)
                        return;
                    foreach (var i in item.Itens)
                    {
                        i.IdFK = item.Id;
                        Conn.Insert(i);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Playlists are deleted first, then channels, as two separate calls outside any
        /// transaction.
        /// </summary>
        public void DeleteAll()
        {
            try
            {
                Conn.DeleteAll<IPTVModel>();
                Conn.DeleteAll<M3u>();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
