/*
 * SQLite entity and bindable view model for one IPTV list. Only Id and Titulo are stored in the
 * IPTV table; every other member is marked Ignore and lives only in memory. The setters raise
 * change notifications by literal property name so bound views update, and TipoDataTemplate
 * decides which row template ListaDataTemplateSelector applies.
 */
using Base.Helpers;
using Base.ViewModels.Base;
using IPTV.Enum;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using SQLite;

namespace Aplicativo.IPTV.Models
{
    [Table("IPTV")]
    public class IPTVModel : BaseViewModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Titulo { get; set; }
        /// <summary>
        /// Items are not loaded with this row; M3u entries are created in their own table.
        /// </summary>
        [Ignore]
        public ObservableCollection<M3u> Itens { get; set; }
        private int _itemRefresh;
        private bool _refresh;
        private bool _isSelected;
        private int _posicao;

        [Ignore]
        public int ItemRefresh
        {
            get { return _itemRefresh; }
            set
            {
                _itemRefresh = value;
                OnPropertyChanged("ItemRefresh");
            }
        }
        [Ignore]
        public bool Refresh
        {
            get { return _refresh; }
            set
            {
                _refresh = value;
                OnPropertyChanged("Refresh");
            }
        }
        [Ignore]
        public Command RefreshCommand { get; set; }
        [Ignore]
        public TipoDataTemplate TipoDataTemplate { get; set; }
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
        [Ignore]
        public int Posicao
        {
            get { return _posicao; }
            set
            {
                _posicao = value;
                OnPropertyChanged("Posicao");
            }
        }
    }
}
