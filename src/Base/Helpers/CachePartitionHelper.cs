using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Base.Helpers
{
    /// <summary>
    /// Hands a source out in pages of a fixed size; SourceCurrent holds what was handed out so far.
    /// </summary>
    public class CachePartitionHelper<T>
    {
        private readonly int _quantidade;
        private int _pagina;

        public List<T> Source { get; private set; }
        public List<T> SourceCurrent { get; private set; } = new List<T>();

        public CachePartitionHelper(IEnumerable<T> source, int quantidade, int pagina)
        {
            Source = source?.ToList() ?? new List<T>();
            _quantidade = quantidade;
            _pagina = pagina;
        }

        /// <summary>
        /// The next page, or null when none remains.
        /// </summary>
        public List<T> GetNext()
        {
            var proximos = Source.Skip(_pagina * _quantidade).Take(_quantidade).ToList();
            if (proximos.Count == 0)
                return null;

            _pagina++;
            SourceCurrent.AddRange(proximos);
            return proximos;
        }

        /// <summary>
        /// Puts the next page into the collection; false when none remains.
        /// </summary>
        public bool AddNext(ObservableCollection<T> colecao)
        {
            var proximos = GetNext();
            if (proximos == null)
                return false;

            foreach (var item in proximos)
                colecao.Add(item);
            return true;
        }

        /// <summary>
        /// A new full source; paging goes on from the same page.
        /// </summary>
        public void UpdateSource(List<T> source)
        {
            Source = source ?? new List<T>();
        }
    }
}
