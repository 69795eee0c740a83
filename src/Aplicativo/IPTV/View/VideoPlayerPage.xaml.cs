/*
 * Hosts the videoPlayer control and wires its playback commands into the bound
 * VideoPlayerViewModel as delegates, so the view model drives the player. Appearing starts the
 * view model's Loop unless InLoop is already set; disappearing or back press clears InLoop, and
 * back press also calls AtualizarPosicaoNoBanco and the dialog service's orientation and status
 * bar methods.
 */
using Aplicativo.IPTV.ViewModels;
using Base.BaseApp;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.IPTV.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPlayerPage : ContentPage
    {

        public VideoPlayerViewModel _vm { get; set; }
        public VideoPlayerPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Delegates are reassigned on every new binding context, not only once at
            // construction.
            BindingContextChanged += VideoPlayerPage_BindingContextChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            IDialogService _dialogService = IoC.Resolve<IDialogService>();

            _dialogService.ChangeOrientation(true);
            _dialogService.RemoverStatusBar(false);

            // The cast throws if BindingContext holds another type; null passes through and is
            // skipped.
            _vm = (VideoPlayerViewModel)BindingContext;
            if (_vm != null)
            {
                _vm.InLoop = false;
                _vm.AtualizarPosicaoNoBanco();
            }
            return base.OnBackButtonPressed();

        }

        protected override void OnDisappearing()
        {
            _vm = (VideoPlayerViewModel)BindingContext;
            if (_vm != null)
            {
                _vm.InLoop = false;
            }
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            _vm = (VideoPlayerViewModel)BindingContext;
            // The InLoop check keeps a repeated OnAppearing from starting a second loop.
            if (_vm != null && !_vm.InLoop)
            {
                _vm.Loop();
            }
            base.OnAppearing();
        }

        private void VideoPlayerPage_BindingContextChanged(object sender, EventArgs e)
        {
            _vm = (VideoPlayerViewModel)BindingContext;
            if (_vm != null)
            {

                // Each lambda reads videoPlayer when invoked, not when assigned.
                _vm.Play = () => videoPlayer.PlayExecute();
                _vm.Pause = () => videoPlayer.PauseExecute();
                _vm.Stop = () => videoPlayer.StopExecute();
                _vm.AtualizarPosicao = () => videoPlayer.AtualizarPosicaoExecute();
                _vm.Init = () => videoPlayer.InitExecute();
                _vm.GetIsPlayng = () => videoPlayer.GetIsPlayngExecute();
            }
        }
    }
}
