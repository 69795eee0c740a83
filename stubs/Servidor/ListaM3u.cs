// Part of the web server stand-in: reads an M3U playlist into groups of channels.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Servidor
{
    public record M3uDto(int Id, string Nome, string Nome2, string Nome3, string Url, string Imagem, string Grupo);
    public record IPTVDto(int Id, string Titulo, List<M3uDto> Itens);

    public static class ListaM3u
    {
        private static readonly Regex Atributo = new Regex("([\\w-]+)=\"([^\"]*)\"");

        /// <summary>
        /// Each #EXTINF line with the address on the next line is a channel; groups follow
        /// group-title in the order they first appear, numbered from 1, as are the channels.
        /// </summary>
        public static List<IPTVDto> Ler(string texto)
        {
            var grupos = new List<IPTVDto>();
            Dictionary<string, string> info = null;
            string nome = null;
            var canais = 0;
            foreach (var linha in texto.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (linha.StartsWith("#EXTINF"))
                {
                    var virgula = IndiceDaVirgula(linha);
                    info = Atributo.Matches(linha.Substring(0, virgula)).ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                    nome = linha.Substring(virgula + 1).Trim();
                }
                else if (!linha.StartsWith("#") && info != null)
                {
                    var titulo = info.GetValueOrDefault("group-title", "");
                    var grupo = grupos.FirstOrDefault(g => g.Titulo == titulo);
                    if (grupo == null)
                        grupos.Add(grupo = new IPTVDto(grupos.Count + 1, titulo, new List<M3uDto>()));
                    grupo.Itens.Add(new M3uDto(++canais, nome, info.GetValueOrDefault("tvg-name"), info.GetValueOrDefault("tvg-id"),
                        linha, info.GetValueOrDefault("tvg-logo"), titulo));
                    info = null;
                }
            }
            return grupos;
        }

        /// <summary>
        /// The comma before the name: the first one outside quoted attribute values.
        /// </summary>
        private static int IndiceDaVirgula(string linha)
        {
            var aspas = false;
            for (var i = 0; i < linha.Length; i++)
            {
                if (linha[i] == '"')
                    aspas = !aspas;
                else if (linha[i] == ',' && !aspas)
                    return i;
            }
            return linha.Length - 1;
        }
    }
}
