/*
 * Drives the main screen of an IPTV player: it fetches a channel list from a URL, shows it as
 * pages of groups each holding pages of channels, and keeps a local SQLite copy in sync. The
 * constructor restores the saved URL from configuration and calls Init, which loads the first page
 * from SQLite or fetches the list again. A fetch maps the service result into ListaApi, saves the
 * configuration, and starts a background save to SQLite. It then builds a CachePartitionHelper
 * that hands out group pages, while each group gets its own helper for channel pages. The search
 * and refresh commands rebuild Lista from that helper's full source or from its currently shown
 * groups.
 */
using Aplicativo.IPTV.Models;
using Aplicativo.IPTV.Repository.Interfaces;
using Aplicativo.IPTV.Services.Interfaces;
using Aplicativo.Login.Repository.Interfaces;
using Base.Helpers;
using Base.Interfaces;
using Base.Services.Base;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Aplicativo.IPTV.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Groups mapped from the latest service fetch. Paging reads from them until the background
        /// SQLite save has finished and set ListaAtualizada.
        /// </summary>
        public List<IPTVModel> ListaApi { get; set; }
        private ObservableCollection<IPTVModel> _lista;
        public ObservableCollection<IPTVModel> Lista
        {
            get => _lista;
            set
            {
                _lista = value;
                OnPropertyChanged(nameof(Lista));
            }
        }

        /// <summary>
        /// On tablet and TV, clears every group and channel selection flag, then marks the first
        /// group and its first channel as selected. On phone the flags are left as they are. A null
        /// list gives an empty collection, so the view is never bound to null.
        /// </summary>
        private ObservableCollection<IPTVModel> SelectFirst(List<IPTVModel> lst)
        {
            if (lst != null)
            {
                if (tablet)
                {
                    lst.ForEach(a =>
                    {
                        a.IsSelected = false;
                        a.Itens.ForEach(b =>
                        {
                            b.IsSelected = false;
                        });
                    });
                    var primeiro = lst.FirstOrDefault();
                    if (primeiro != null)
                    {
                        primeiro.IsSelected = true;
                        var item = primeiro.Itens.FirstOrDefault();
                        if (item != null)
                        {
                            item.IsSelected = true;
                        }
                    }
                }

                return new ObservableCollection<IPTVModel>(lst);
            }
            return new ObservableCollection<IPTVModel>();
        }

        private int _posicao;
        public int Posicao
        {
            get => _posicao;
            set
            {
                _posicao = value;
                OnPropertyChanged(nameof(Posicao));
            }
        }

        /// <summary>
        /// Paging flag for the vertical list: 0 lets the view ask for another page through
        /// RefreshCommand, and -1 means there is nothing more to load, either because the source is
        /// exhausted or because a search result is shown.
        /// </summary>
        private int _itemRefresh;
        public int ItemRefresh
        {
            get => _itemRefresh;
            set
            {
                _itemRefresh = value;
                OnPropertyChanged(nameof(ItemRefresh));
            }
        }

        private bool _refresh;
        public bool Refresh
        {
            get => _refresh;
            set
            {
                _refresh = value;
                OnPropertyChanged(nameof(Refresh));
            }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private string _url;
        public string Url
        {
            get => _url;
            set
            {
                _url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        private string _canal;
        public string Canal
        {
            get => _canal;
            set
            {
                _canal = value;
                // _canal already holds value at this point, so the check comes down to the new
                // text being null, empty or whitespace. Clearing the search box therefore always
                // restores the unfiltered list through executeRefreshing.
                if ((_canal != value && string.IsNullOrWhiteSpace(_canal))
                    || (string.IsNullOrWhiteSpace(_canal)))
                    executeRefreshing(null);
                OnPropertyChanged(nameof(Canal));
            }
        }

        private bool _listaIsVisible;
        public bool ListaIsVisible
        {
            get => _listaIsVisible;
            set
            {
                _listaIsVisible = value;
                OnPropertyChanged(nameof(ListaIsVisible));
            }
        }

        private bool _semUrlIsVisible;
        public bool SemUrlIsVisible
        {
            get => _semUrlIsVisible;
            set
            {
                _semUrlIsVisible = value;
                OnPropertyChanged(nameof(SemUrlIsVisible));
            }
        }

        private bool _isVisibleAnuncioHeader;
        public bool IsVisibleAnuncioHeader
        {
            get => _isVisibleAnuncioHeader;
            set
            {
                _isVisibleAnuncioHeader = value;
                OnPropertyChanged(nameof(IsVisibleAnuncioHeader));
            }
        }


        public Command UrlCommand { get; set; }
        public Command MostrarUrlCommand { get; set; }
        public Command FecharUrlCommand { get; set; }

        public Command RefreshCommand { get; set; }
        public Command VerVideoCommand { get; set; }
        public Command SairCommand { get; set; }
        public Command SincronizarCommand { get; set; }
        public Command AvaliarCommand { get; set; }
        public Command ComprarCommand { get; set; }
        public Command PesquisarCommand { get; set; }
        public Command RefreshingCommand { get; set; }

        /// <summary>
        /// Set by the page so the view model can hand focus back to it after a search or refresh.
        /// It may be null, so callers invoke it with ?. .
        /// </summary>
        public Action FocusPage;

        private IIPTVRepository _iptvRepository;
        /// <summary>
        /// Pages over the full group list, and each page is rebuilt as copies by GetNext. It is
        /// null until a non-empty list has been loaded, so every use checks for null first.
        /// </summary>
        private CachePartitionHelper<IPTVModel> _cachePartitionHelper;
        private IDialogService _dialogService;
        private INavigationService _navigationService;
        private IConfiguracaoBase _configuracaoBase;
        private global::IPTV.Dto.Iptv _iptv;
        /// <summary>
        /// Fallback list address used by Init when no URL has been saved.
        /// </summary>
        string urlPadrao = $"{HttpClientService.Url}/Arquivo/1";
        private IIPTVService _IPTVService;
        private IUsuarioRepository _usuarioRepository;
        /// <summary>
        /// TV counts as tablet, so it gets the tablet page sizes and the automatic first-item
        /// selection.
        /// </summary>
        bool tablet = Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.TV;
        public MainViewModel(IDialogService dialogService,
                             IIPTVService IPTVService,
                             IIPTVRepository iptvRepository,
                             INavigationService navigationService,
                             IConfiguracaoBase configuracaoBase,
                             IUsuarioRepository usuarioRepository)
        {
            _dialogService = dialogService;
            // Dismisses any loading overlay still shown by the screen that navigated here.
            _dialogService.RemoverLoading();
            _IPTVService = IPTVService;
            _iptvRepository = iptvRepository;
            _usuarioRepository = usuarioRepository;
            _configuracaoBase = configuracaoBase;
            UrlCommand = new Command(executeUrl);
            MostrarUrlCommand = new Command(executeMostrarUrl);
            FecharUrlCommand = new Command(executeFecharUrl);
            RefreshCommand = new Command(executeGetMoreItens);
            VerVideoCommand = new Command(executeVerVideo);
            AvaliarCommand = new Command(executeAvaliar);
            ComprarCommand = new Command(executeComprar);
            PesquisarCommand = new Command(executePesquisar);
            RefreshingCommand = new Command(executeRefreshing);
            _navigationService = navigationService;
            Lista = new ObservableCollection<IPTVModel>();
            ItemRefresh = 0;
            ListaIsVisible = false;
            SemUrlIsVisible = true;
            SairCommand = new Command(executeSair);
            // A sync while a load is running is ignored. Clearing ListaAtualizada makes the
            // following page load use the fresh ListaApi instead of SQLite. Clearing
            // AtualizarListaSqlite stops a save loop that is still running before a new fetch
            // starts its own.
            SincronizarCommand = new Command(async () =>
            {
                if (IsRefreshing)
                    return;
                await _dialogService.MostrarAnuncioIntential();
                _iptv.ListaAtualizada = false;
                AtualizarListaSqlite = false;
                await GetListaAPIGetSQLiteSincronizar(Url);
            });

            // Restores the saved settings. Seeding _urlInterna with the saved URL lets executeUrl
            // skip a refetch when the same URL is confirmed again and a list is already shown.
            // Without saved settings a new object is created that only carries the user's code.
            if (_configuracaoBase.ConfiguracaoModel != null
                && !string.IsNullOrWhiteSpace(_configuracaoBase.ConfiguracaoModel.Objeto))
            {
                _iptv = new ObjetoHelper<global::IPTV.Dto.Iptv>().DeserializeObject(_configuracaoBase.ConfiguracaoModel.Objeto);
                if (_iptv != null)
                {
                    Url = _iptv.Url;
                    if (!string.IsNullOrWhiteSpace(Url))
                        _urlInterna = Url;
                }
            }
            else
            {
                _iptv = new global::IPTV.Dto.Iptv
                {
                    CodigoUsuario = _configuracaoBase.UsuarioModel.Codigo
                };
            }

            // Init is async void, so the constructor returns before any list has loaded.
            Init();
        }

        /// <summary>
        /// Shows the header ad five seconds after the first load. The property is set from a
        /// Task.Run thread.
        /// </summary>
        private async void AnuncioVisivel()
        {
            await Task.Run(async () =>
            {
                await Task.Delay(5000);
                IsVisibleAnuncioHeader = true;
            });
        }

        private void executeFecharUrl(object obj)
        {
            ListaIsVisible = false;
        }

        private void executeMostrarUrl(object obj)
        {
            ListaIsVisible = true;
            IsRefreshing = false;
        }

        /// <summary>
        /// With no search text, rebuilds Lista from the groups currently shown and re-enables
        /// paging. With search text, it reruns the search instead. In both cases it hides the
        /// keyboard, clears channel selection and turns off the refreshing indicator.
        /// </summary>
        private void executeRefreshing(object obj)
        {
            if (string.IsNullOrWhiteSpace(Canal))
            {
                if (_cachePartitionHelper != null && _cachePartitionHelper.SourceCurrent != null)
                {
                    var lst = new List<IPTVModel>(_cachePartitionHelper.SourceCurrent);
                    if (lst != null
                        && lst.Count > 0)
                    {
                        // The continue-watching entry uses Id 0. It is added when no group has Id
                        // 0, and sorting by Id then puts it ahead of any group with a higher Id.
                        // If the first group already has Id 0, that group is replaced with the
                        // fresh entry.
                        var iptv = _iptvRepository.FindContinueAssitindo();
                        if (iptv != null
                            && lst != null)
                        {
                            if (lst.Where(a => a.Id == 0).FirstOrDefault() == null)
                            {
                                lst.Add(iptv);
                                lst = new List<IPTVModel>(lst.OrderBy(a => a.Id));
                            }
                            else if (lst[0].Id == 0)
                                lst[0] = iptv;
                        }
                    }
                    Lista = SelectFirst(lst);
                }
                ItemRefresh = 0;
            }
            else
            {
                executePesquisar();
            }

            try
            {
                // Failures of the keyboard or focus calls are only logged, so the list reset below
                // still runs.
                _dialogService.HideKeyboard();
                FocusPage?.Invoke();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            LimparSelecaoDosItens();
            MostrarLoading(false);
        }

        private void MostrarLoading(bool isRefreshing)
        {
            IsRefreshing = isRefreshing;
        }

        /// <summary>
        /// Searches the helper's full Source, not only the loaded pages, so channels on pages not
        /// yet shown can still be found. Paging is turned off (ItemRefresh -1) while results are
        /// shown. If nothing matches, Lista keeps its current content. Any exception, such as a
        /// missing helper, leaves Lista unchanged.
        /// </summary>
        private void executePesquisar()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Canal))
                {
                    var newList = new List<IPTVModel>();
                    var lst = GetCanaisPesquisado(_cachePartitionHelper.Source);

                    newList.AddRange(lst);

                    if (newList != null
                        && newList.Count > 0)
                    {
                        ItemRefresh = -1;
                        Lista = SelectFirst(newList);
                    }
                }
                FocusPage?.Invoke();
            }
            catch { }
        }

        /// <summary>
        /// Copies every group so filtering never changes the source. A group whose title contains
        /// the search text keeps all of its channels. Otherwise only the channels whose Nome
        /// contains the text are kept, and the group is dropped when none match. Matching ignores
        /// case through ToLower. For example, the search "news" keeps the whole group "World News",
        /// but only "CNN News" from a group called "USA".
        /// </summary>
        private List<IPTVModel> GetCanaisPesquisado(IEnumerable<IPTVModel> dados)
        {
            var newList = new List<IPTVModel>();
            foreach (var itemOrigem in dados)
            {
                var item = new IPTVModel();
                item.Id = itemOrigem.Id;
                item.ItemRefresh = itemOrigem.ItemRefresh;
                item.Refresh = itemOrigem.Refresh;
                item.RefreshCommand = itemOrigem.RefreshCommand;
                item.Titulo = itemOrigem.Titulo;

                var lst = new List<M3u>();
                if (itemOrigem.Itens != null)
                {
                    foreach (var canal in itemOrigem.Itens)
                    {
                        lst.Add(canal);
                    }

                    item.Itens = new ObservableCollection<M3u>(lst);
                }

                if (item.Titulo.ToLower().Contains(Canal.ToLower()))
                    newList.Add(item);
                else
                {
                    var lstCanais = item.Itens.Where(a => a.Nome.ToLower().Contains(Canal.ToLower())).ToList();
                    if (lstCanais != null
                        && lstCanais.Count > 0)
                    {
                        item.Itens = new ObservableCollection<M3u>(lstCanais);
                        newList.Add(item);
                    }
                }
            }

            return newList;
        }

        private async void executeComprar(object obj)
        {
            await _dialogService.Comprar();
        }

        /// <summary>
        /// Tries local data first. When that gives no groups, it fetches the saved URL, or the
        /// default list address when none is saved. The "no URL" notice follows whether a URL is
        /// stored. Errors are shown as a toast.
        /// </summary>
        private async void Init()
        {
            try
            {
                if (IsRefreshing)
                    return;

                await GetListaTakeQuantidadeVertical();

                if (Lista == null
                    || Lista.Count == 0)
                {
                    if (string.IsNullOrWhiteSpace(Url))
                        await GetListaAPIGetSQLiteSincronizar(urlPadrao);
                    else
                        await GetListaAPIGetSQLiteSincronizar(Url);
                }

                SemUrlIsVisible = string.IsNullOrWhiteSpace(Url);

                AnuncioVisivel();
            }
            catch (Exception ex)
            {
                await _dialogService.MostrarToast(ex.Message);
            }
        }

        private string _urlInterna;
        /// <summary>
        /// Loads the entered URL unless a load is running, the field is empty, or the URL is
        /// already loaded and shown. In those cases it only closes the URL panel.
        /// </summary>
        private async void executeUrl(object obj)
        {
            try
            {
                if (IsRefreshing
                    || string.IsNullOrWhiteSpace(Url)
                    || (!string.IsNullOrWhiteSpace(Url)
                    && Url == _urlInterna
                    && Lista != null
                    && Lista.Count > 0))
                {
                    ListaIsVisible = false;
                    SemUrlIsVisible = string.IsNullOrWhiteSpace(Url);
                    return;
                }

                await GetListaAPIGetSQLiteSincronizar(Url);

                // Recorded only when the fetch saved this URL, so a failed load can be retried
                // with the same URL.
                if (_iptv.Url == Url)
                    _urlInterna = Url;

                // The "no URL" notice is hidden once a fetch has been tried.
                SemUrlIsVisible = false;
            }
            catch (Exception ex)
            {
                await _dialogService.MostrarToast(ex.Message);
            }
        }
        /// <summary>
        /// Opens the app's store page. A failure to open it is reported as a toast that is not
        /// awaited.
        /// </summary>
        private void executeAvaliar(object obj)
        {
            try
            {
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.iptvplayereasy"));
            }
            catch (Exception ex)
            {
                _dialogService.MostrarToast(ex.Message);
            }
        }

        /// <summary>
        /// Set once the complete list has been read from SQLite into the paging helper.
        /// </summary>
        private bool _sourceCompleteListaSqlite;
        /// <summary>
        /// Counts a view and saves it, moves the selection highlight to this channel, shows an
        /// interstitial ad, and then opens the player with the same repository so the player can
        /// work with the same store.
        /// </summary>
        private async void executeVerVideo(object obj)
        {
            try
            {
                var iptv = (M3u)obj;
                if (iptv == null)
                    return;

                iptv.QuantidadeAssistida += 1;

                _iptvRepository.Update(iptv);
                LimparSelecaoDosItens();

                iptv.IsSelected = true;

                await _dialogService.MostrarAnuncioIntential();
                await _navigationService.PushAsync<VideoPlayerViewModel>(iptv, _navigationService, _dialogService, _iptvRepository);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Only groups that contain a selected channel are visited. The group flags set by
        /// SelectFirst are not cleared here.
        /// </summary>
        private void LimparSelecaoDosItens()
        {
            if (Lista != null)
            {
                Lista.Where(a => a.Itens != null && a.Itens.Any(b => b.IsSelected))
                     .ForEach(a =>
                     {
                         a.Itens.ForEach(b =>
                         {
                             b.IsSelected = false;
                         });
                     });
            }
        }

        /// <summary>
        /// Appends the next vertical page of groups. No next page means the source is exhausted,
        /// so ItemRefresh stays -1 and paging stops.
        /// </summary>
        private async void executeGetMoreItens(object obj)
        {
            ItemRefresh = -1;
            Refresh = true;
            var next = await GetNext();

            if (next != null)
            {
                ItemRefresh = 0;

                foreach (var item in next)
                {
                    // Items are added to the existing collection rather than by assigning a new
                    // one, so the view appends the page and keeps its scroll position.
                    Lista.Add(item);
                }
            }

            Refresh = false;
        }

        /// <summary>
        /// Takes the next page of groups, then splits each group's channels into horizontal pages.
        /// Each group shown is a copy that starts with only its first page, and its RefreshCommand
        /// captures its own helper to add further pages on demand. Returns null when there is no
        /// helper or no further page.
        /// </summary>
        private async Task<List<IPTVModel>> GetNext()
        {
            List<IPTVModel> lst = null;
            if (_cachePartitionHelper != null)
            {
                var lstPart = _cachePartitionHelper.GetNext();
                if (lstPart != null)
                {
                    lst = new List<IPTVModel>();
                    foreach (var itemOrigem in lstPart)
                    {
                        // Each group pages its channels separately, starting at offset 0, with
                        // QuantidadeHorizontal channels per page.
                        var part = new CachePartitionHelper<M3u>(itemOrigem.Itens, QuantidadeHorizontal(), 0);

                        // The view gets a copy of the group whose Itens the helper fills, so the
                        // source keeps every channel for the search and the save while the view
                        // sees only the loaded pages. SourceCurrent holds the copy shown.
                        var item = new IPTVModel { Id = itemOrigem.Id, Titulo = itemOrigem.Titulo, TipoDataTemplate = itemOrigem.TipoDataTemplate, Itens = new ObservableCollection<M3u>() };
                        _cachePartitionHelper.SourceCurrent[_cachePartitionHelper.SourceCurrent.IndexOf(itemOrigem)] = item;

                        // When even the first channel page reports nothing to add, the group gets
                        // no RefreshCommand and is marked as exhausted.
                        if (!part.AddNext(item.Itens))
                        {
                            item.ItemRefresh = -1;
                        }
                        else
                        {
                            // The command captures this group's own part and item. Scrolling
                            // within one group therefore pulls only that group's next channel
                            // page, and a false result from AddNext ends paging for that group
                            // alone.
                            item.RefreshCommand = new Command(async () =>
                            {
                                item.ItemRefresh = 0;
                                item.Refresh = true;

                                if (!part.AddNext(item.Itens))
                                    item.ItemRefresh = -1;

                                item.Refresh = false;
                            });
                        }

                        lst.Add(item);
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// Channels per horizontal page: 5 on phone and 10 on tablet or TV.
        /// </summary>
        private int QuantidadeHorizontal()
        {
            if (!tablet)
                return 5;
            else
                return 10;
        }

        /// <summary>
        /// Groups per vertical page: 40 on phone, where groups are listed down the screen, and 5 on
        /// tablet or TV.
        /// </summary>
        private int QuantidadeVertical()
        {
            if (!tablet)
                return 40;
            else
                return 5;
        }

        /// <summary>
        /// Reads the first page of groups from SQLite once a save has completed. Before that it
        /// uses the in-memory ListaApi. It then builds the paging helper and shows its first page.
        /// For example, on a phone with a finished save, FindAll(40) returns up to 40 groups and
        /// GetNext turns them into copies that hold 5 channels each.
        /// </summary>
        private async Task GetListaTakeQuantidadeVertical()
        {
            var lst = new List<IPTVModel>();
            if (_iptv.ListaAtualizada)
                lst = await _iptvRepository.FindAll(QuantidadeVertical());
            else
                lst = ListaApi;

            if (lst != null
                && lst.Count > 0)
            {
                _cachePartitionHelper = new CachePartitionHelper<IPTVModel>(lst, QuantidadeVertical(), 0);
                var next = await GetNext();
                Lista = SelectFirst(next);
            }

            // Runs even when nothing was loaded, so the URL panel opens on an empty result.
            MostrarListaSeTiverRegistros();

            // Starts without waiting, so the first page is visible before the longer read below
            // finishes.
            GetListaCompleta(lst);
        }

        /// <summary>
        /// Only after a SQLite-backed first page does this replace the helper's source with the
        /// result of FindAll(0). Later searches and pages then work on that result instead of the
        /// first partial read.
        /// </summary>
        private async void GetListaCompleta(List<IPTVModel> lst)
        {
            if (lst != null
                && lst.Count > 0
                && _iptv.ListaAtualizada)
            {
                lst = await _iptvRepository.FindAll(0);
                _cachePartitionHelper.UpdateSource(lst);
                _sourceCompleteListaSqlite = true;
            }
        }

        /// <summary>
        /// Keeps the background SQLite save running. Clearing it makes the save loop stop before
        /// its next insert.
        /// </summary>
        public bool AtualizarListaSqlite;

        /// <summary>
        /// ListaIsVisible is the same flag that MostrarUrlCommand and FecharUrlCommand toggle. It
        /// is set to true exactly when Lista is null or empty, and to false otherwise.
        /// </summary>
        private void MostrarListaSeTiverRegistros()
        {
            ListaIsVisible = (Lista == null || Lista.Count == 0);
        }
        /// <summary>
        /// Validates the URL, fetches the list and maps it into ListaApi, marking every group as a
        /// Categoria template. It saves the URL with ListaAtualizada false, starts the background
        /// SQLite save, and shows the first page from ListaApi. The finally block removes the
        /// loading state on every path, including the early return on an invalid URL.
        /// </summary>
        private async Task GetListaAPIGetSQLiteSincronizar(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                    return;

                ListaIsVisible = false;

                await _dialogService.MostrarLoading();
                MostrarLoading(true);

                // The invalid-URL toast is shown while loading is still on, and the finally block
                // then clears it.
                if (!CheckURLValid(url))
                {
                    await _dialogService.MostrarToast(Tradutor.TradutorModel.Current.URLInvalida);
                    return;
                }

                var list = await _IPTVService.Get(url);
                if (list != null)
                {
                    ListaApi = new List<IPTVModel>();
                    foreach (var itemOrigen in list)
                    {
                        var lstM3u = new List<M3u>();
                        if (itemOrigen.Itens != null)
                        {
                            foreach (var itemCanal in itemOrigen.Itens)
                            {
                                var m3u = new M3u
                                {
                                    Id = itemCanal.Id,
                                    Grupo = itemCanal.Grupo,
                                    Nome = itemCanal.Nome,
                                    Nome2 = itemCanal.Nome2,
                                    Nome3 = itemCanal.Nome3,
                                    Imagem = itemCanal.Imagem,
                                    Url = itemCanal.Url
                                };
                                lstM3u.Add(m3u);
                            }
                        }

                        var item = new IPTVModel
                        {
                            Id = itemOrigen.Id,
                            Titulo = itemOrigen.Titulo,
                            Itens = new ObservableCollection<M3u>(lstM3u),
                            TipoDataTemplate = global::IPTV.Enum.TipoDataTemplate.Categoria
                        };
                        ListaApi.Add(item);

                    }

                    if (ListaApi != null)
                    {
                        // ListaAtualizada is saved as false first, so if the app stops during the
                        // save, the next start does not read a half-filled SQLite table.
                        _iptv.Url = url;
                        _iptv.ListaAtualizada = false;
                        _configuracaoBase.ConfiguracaoModel.Objeto = new ObjetoHelper<global::IPTV.Dto.Iptv>().SerializeObject(_iptv);
                        _configuracaoBase.AtualizarConfiguracao(true);

                        AtualizarListaSqlite = true;
                        SalvarListaSql();
                    }
                    // Because ListaAtualizada is false at this point, this shows the first page
                    // from ListaApi and does not wait for the save to finish.
                    await GetListaTakeQuantidadeVertical();
                }
                else
                    MostrarListaSeTiverRegistros();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                await _dialogService.MostrarToast(ex.Message);
            }
            finally
            {
                await _dialogService.RemoverLoading();
                MostrarLoading(false);
                MostrarListaSeTiverRegistros();
            }
        }

        /// <summary>
        /// Runs on a background thread without being awaited. It deletes all stored groups and
        /// inserts ListaApi again one group at a time, checking AtualizarListaSqlite before each
        /// insert so that a sync or logout can stop it. Only a save that completes marks the list
        /// as up to date, saves the configuration, and sends it to the service for users with a
        /// code above zero. Errors are only logged.
        /// </summary>
        private async void SalvarListaSql()
        {
            await Task.Run(async () =>
            {
                try
                {
                    _iptvRepository.DeleteAll();
                    foreach (var item in ListaApi)
                    {
                        if (!AtualizarListaSqlite)
                            return;
                        _iptvRepository.Insert(item);
                    }

                    // This records the Url property at the moment the save finishes, not the URL
                    // passed to the fetch.
                    _iptv.Url = Url;
                    _iptv.ListaAtualizada = true;
                    _configuracaoBase.ConfiguracaoModel.Objeto = new ObjetoHelper<global::IPTV.Dto.Iptv>().SerializeObject(_iptv);
                    _configuracaoBase.AtualizarConfiguracao(true);

                    if (_iptv.CodigoUsuario > 0)
                        await _IPTVService.Insert(_iptv);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            });
        }

        public bool CheckURLValid(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri result)
                && (result.Scheme == Uri.UriSchemeHttp || result.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Asks for confirmation, then stops any running SQLite save and clears the stored user,
        /// the saved settings and the stored channels. It then returns to the root and opens the
        /// login screen. The finally block removes the loading overlay even when the user cancels
        /// or a step throws.
        /// </summary>
        private async void executeSair()
        {
            try
            {
                if (await _dialogService.DisplayAlert(Tradutor.TradutorModel.Current.Sair, Tradutor.TradutorModel.Current.DesejaRealmenteSair, Tradutor.TradutorModel.Current.Sim, Tradutor.TradutorModel.Current.Nao))
                {

                    AtualizarListaSqlite = false;
                    await _dialogService.MostrarLoading();
                    _usuarioRepository.DeleteAll();
                    _configuracaoBase.ConfiguracaoModel.Objeto = "";
                    _configuracaoBase.AtualizarConfiguracao(true);
                    _iptvRepository.DeleteAll();
                    await _navigationService.PopToRootAsync();

                    _navigationService.PushMain<Login.ViewModels.LoginViewModel>();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                await _dialogService.RemoverLoading();
            }
        }
    }
}
