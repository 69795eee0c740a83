/*
 * One playable list entry, stored as a SQLite row and bound to views. Posicao and Duracao hold the
 * resume point that VideoPlayerViewModel reads when it opens and writes back when it closes.
 * Members marked Ignore, such as the command and the selection state, are not stored.
 */
using Base.Helpers;
using Base.ViewModels.Base;
using Xamarin.Forms;
using SQLite;

namespace Aplicativo.IPTV.Models
{
    public class M3u : BaseViewModel
    {
        public int Id { get; set; }

        public int IdFK { get; set; }

        public string Nome { get; set; }

        public string Nome2 { get; set; }

        public string Nome3 { get; set; }

        public string Url { get; set; }

        public string Imagem { get; set; }

        public string Grupo { get; set; }

        private bool _isSelected;

        /// <summary>
        /// True when Imagem is null, empty or only whitespace.
        /// </summary>
        [Ignore]
        public bool SemImagem
        {
            get { return string.IsNullOrWhiteSpace(Imagem); }
        }

        [Ignore]
        public Command VerVideoCommand { get; set; }

        [Ignore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public int QuantidadeAssistida { get; set; }

        public int Posicao { get; set; }

        public int Duracao { get; set; }

        [Ignore]
        public bool ContinueAssistindo { get; set; }
    }
}
