/*
 * Plays one stored M3u entry and keeps its position and duration in sync between the view and the
 * repository. The view supplies the Play, Pause, Stop, Init, AtualizarPosicao and GetIsPlayng
 * actions; the commands call these and set the pause or stop flags that the loop reads. The
 * constructor seeds position and duration from the M3u, sets the initial orientation and starts
 * the loop. The loop runs until FecharCommand saves the position through IIPTVRepository, clears
 * InLoop and pops the page.
 */
using Aplicativo.IPTV.Models;
using Aplicativo.IPTV.Repository.Interfaces;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Aplicativo.IPTV.ViewModels
{
    /// <summary>
    /// Drives playback for one M3u item: a once-a-second loop refreshes the shown position, hides
    /// the controls after idle ticks and restarts playback when the player reports it is not
    /// playing and the user has not paused or stopped it.
    /// </summary>
    public class VideoPlayerViewModel : BaseViewModel
    {
        private DateTime _data;
        private int _posicao;
        private int _duracao;
        private double _progresso;
        private bool _isVisiblePlayer;
        private bool _isVisibleAnuncio;
        private bool _isVisibleData;
        private bool _isPlaying;
        /// <summary>
        /// _stop and _pause are set by the stop and pause commands and are cleared together by
        /// executePlay; while either is set, the loop never treats a player that is not playing as
        /// stalled.
        /// </summary>
        private bool _stop ;
        private bool _pause;

        private INavigationService _navigationService;
        private IDialogService _dialogService;
        private IIPTVRepository _iptvRepository;
        /// <summary>
        /// Counts the ticks during which the controls have been visible; the loop hides them when
        /// it reaches 10, and executePlayerVisible resets it to 0.
        /// </summary>
        private int tempo;
        private int countExecuteAction;
        /// <summary>
        /// Evaluated once per instance. On a tablet or TV the ad follows the visibility of the
        /// controls; on other devices it stays shown in portrait.
        /// </summary>
        private bool tablet = (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.TV);

        public M3u M3u { get; set; }

        public DateTime Data
        {
            get { return _data; }
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        public int Posicao
        {
            get { return _posicao; }
            set
            {
                _posicao = value;
                OnPropertyChanged("Posicao");
            }
        }

        public int Duracao
        {
            get { return _duracao; }
            set
            {
                _duracao = value;
                OnPropertyChanged("Duracao");
            }
        }
        public double Progresso
        {
            get { return _progresso; }
            set
            {
                _progresso = value;
                OnPropertyChanged("Progresso");
            }
        }

        public Command PlayCommand { get; set; }
        public Command PauseCommand { get; set; }
        public Command StopCommand { get; set; }
        public Command FullScreenCommand { get; set; }
        public Command PlayerVisibleCommand { get; set; }
        public Command FecharCommand { get; set; }
        public Action Play { get; set; }
        public Action Pause { get; set; }
        public Action Stop { get; set; }
        public Action AtualizarPosicao { get; set; }
        public Action Init { get; set; }

        /// <summary>
        /// The loop invokes this hook on every tick before it reads IsPlaying, so the view can
        /// update IsPlaying first.
        /// </summary>
        public Action GetIsPlayng { get; set; }

        public bool IsVisiblePlayer
        {
            get { return _isVisiblePlayer; }
            set
            {
                _isVisiblePlayer = value;
                OnPropertyChanged("IsVisiblePlayer");
            }
        }

        public bool IsVisibleAnuncio
        {
            get { return _isVisibleAnuncio; }
            set
            {
                _isVisibleAnuncio = value;
                OnPropertyChanged("IsVisibleAnuncio");
            }
        }

        public bool IsVisibleData
        {
            get { return _isVisibleData; }
            set
            {
                _isVisibleData = value;
                OnPropertyChanged("IsVisibleData");
            }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                _isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }
        /// <summary>
        /// Cleared by executeFechar; the loop checks it only at the top of each iteration, so it
        /// stops once its current one-second delay ends.
        /// </summary>
        public bool InLoop = true;

        public VideoPlayerViewModel(
            M3u m3u
            , INavigationService navigationService
            , IDialogService dialogService
            , IIPTVRepository iptvRepository)
        {
            M3u = m3u;
            _navigationService = navigationService;
            _dialogService = dialogService;
            _iptvRepository = iptvRepository ;
            Data = DateTime.Now;

            #region Command

            PlayCommand = new Command(executePlay);
            PauseCommand = new Command(executePause);
            StopCommand = new Command(executeStop);
            FullScreenCommand = new Command(executeFullScreen);
            PlayerVisibleCommand = new Command(executePlayerVisible);
            FecharCommand = new Command(executeFechar);

            #endregion

            IsVisiblePlayer = true;

            IsVisibleAnuncio = true;

            _dialogService.ChangeInitScreenOrientation();

            // Playback resumes from the saved M3u values, and a duration of zero or less shows the
            // date instead. IsPlaying starts true so that early ticks do not count as a stall
            // before the view reports.
            Duracao = M3u.Duracao;
            Posicao = M3u.Posicao;
            Progresso = 0;
            IsVisibleData = Duracao <= 0;

            IsPlaying = true;

            Loop();
        }

        /// <summary>
        /// Toggles the controls and restarts the hide countdown, so once shown they stay up for
        /// about ten more ticks.
        /// </summary>
        private void executePlayerVisible(object obj)
        {
            tempo = 0;
            PlayerVisible(!IsVisiblePlayer);
        }

        /// <summary>
        /// Switches away from the current orientation. From portrait it calls
        /// ChangeOrientation(false) and RemoverStatusBar(true); otherwise it passes the opposite
        /// values. Errors are only logged.
        /// </summary>
        private void executeFullScreen(object obj)
        {
            try
            {
                if (_dialogService.PortraitOrientation())
                {
                    _dialogService.ChangeOrientation(false);
                    _dialogService.RemoverStatusBar(true);
                }
                else
                {
                    _dialogService.ChangeOrientation(true);
                    _dialogService.RemoverStatusBar(false);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void executeStop(object obj)
        {
            Stop?.Invoke();

            _stop = true;
        }

        private void executePause(object obj)
        {
            Pause?.Invoke();

            _pause = true;
        }

        /// <summary>
        /// After a stop, Init runs before Play so the player is set up again. Clearing both flags
        /// afterwards makes a stall eligible for automatic restart again.
        /// </summary>
        private void executePlay()
        {
            if (_stop)
            {
                Init?.Invoke();
            }

            Play?.Invoke();

            _stop = false;
            _pause = false;
        }

        /// <summary>
        /// Stopping first sets _stop, which forces executePlay to call Init before Play, so this
        /// reinitialises the player rather than resuming it.
        /// </summary>
        private void Restart()
        {
            executeStop(null);
            executePlay();
        }


        /// <summary>
        /// The ad follows the player's visibility, except on phones in portrait, where it is forced
        /// visible. If the orientation lookup fails, both values stay as they were just set.
        /// </summary>
        private void PlayerVisible(bool isVisible)
        {
            IsVisiblePlayer = isVisible;
            IsVisibleAnuncio = isVisible;

            try
            {
                if (!tablet && _dialogService.PortraitOrientation())
                {
                    IsVisibleAnuncio = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The screen refresh runs before the save so that the AtualizarPosicao hook can update
        /// Posicao and Duracao first. Orientation and the status bar are restored only after the
        /// page has been popped.
        /// </summary>
        private async void executeFechar(object obj)
        {
            AtualizarPosicaoNaTela();
            AtualizarPosicaoNoBanco();
            InLoop = false;
            await _navigationService.PopAsync();
            _dialogService.SetDefaltScreenOrientation();
            _dialogService.RemoverStatusBar(false);
        }

        /// <summary>
        /// Copies the current position and duration into the M3u and updates its row. Failures are
        /// only logged, so the stored row keeps its earlier values.
        /// </summary>
        public void AtualizarPosicaoNoBanco() {
            try
            {
                M3u.Posicao = Posicao;
                M3u.Duracao = Duracao;

                _iptvRepository.Update(M3u);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void AtualizarPosicaoNaTela()
        {
            AtualizarPosicao?.Invoke();
            IsVisibleData = Duracao <= 0;
            Data = DateTime.Now;
        }

        public void Loop()
        {
            try
            {
                // The loop runs on the main thread so it can call the view hooks and set bound
                // properties; awaiting Task.Delay yields between ticks instead of blocking the UI.
                Device.BeginInvokeOnMainThread(async () => {
                    while (InLoop)
                    {
                        if (IsVisiblePlayer)
                        {
                            // The refresh is skipped only when Duracao is -1 and differs from the
                            // stored duration. For example, Duracao -1 with M3u.Duracao 0 skips
                            // the refresh, while Duracao 0, or -1 with M3u.Duracao -1, refreshes.
                            if (Duracao == M3u.Duracao || Duracao != -1)
                            {
                                AtualizarPosicaoNaTela();
                            }

                            // Starting from 0, the tenth visible tick raises tempo to 10 and hides
                            // the controls. While they are hidden the counter does not advance, so
                            // it holds 10 until executePlayerVisible resets it.
                            if (tempo <= 10)
                            {
                                tempo++;
                            }
                            else
                            {
                                tempo = 0;
                            }

                            if (tempo == 10)
                            {
                                PlayerVisible(false);
                            }
                        }

                        GetIsPlayng?.Invoke();

                        // A pause or stop by the user is not a stall, so it never restarts.
                        if (!IsPlaying && !_stop && !_pause)
                        {
                            ExecuteActionDelay(() =>
                            {
                                Restart();
                            }, 10);
                        }

                        await Task.Delay(1000);
                    }
                });
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
        }

        /// <summary>
        /// Counts calls and runs the action on the first call after the count has reached delay,
        /// then resets the count; with delay 10 the action fires on the eleventh call. The count is
        /// not reset when playback recovers, so the counted stalled ticks need not be consecutive.
        /// </summary>
        private void ExecuteActionDelay(Action action, int delay)
        {
            if (countExecuteAction == delay)
            {
                action?.Invoke();
                countExecuteAction = 0;
                return;
            }

            countExecuteAction++;
        }
    }
}
