/*
 * A Xamarin.Forms view that holds playback state in bindable properties and forwards playback
 * commands as events. Each Execute method only raises its matching event, so any real playback
 * depends on what subscribes to these events. Construction starts AutoPlayExecute without awaiting
 * it, and after three seconds that method raises AutoPlay with the current Url as the sender.
 */
using Xamarin.Forms;
using System;
using System.Threading.Tasks;

namespace IPTV.Componente
{
    public class VideoPlayer : View
    {
        #region Components
        #region Events
        /// <summary>
        /// Raised with the Url string as sender rather than the VideoPlayer, so handlers must read
        /// the address from sender.
        /// </summary>
        public event EventHandler AutoPlay;
        public event EventHandler Play;
        public event EventHandler Pause;
        public event EventHandler Stop;
        public event EventHandler AtualizarPosicao;
        public event EventHandler Init;
        public event EventHandler GetIsPlayng;
        #endregion Events

        #region Properts
        /// <summary>
        /// Url defaults to an empty string rather than null, so AutoPlay reports an empty sender if
        /// nothing was bound before the delay ends.
        /// </summary>
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(
           propertyName: "Url",
           returnType: typeof(string),
           declaringType: typeof(VideoPlayer),
           defaultValue: string.Empty);

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public static readonly BindableProperty PosicaoProperty = BindableProperty.Create(
          propertyName: "Posicao",
          returnType: typeof(int),
          declaringType: typeof(VideoPlayer),
          defaultValue: 0);

        public int Posicao
        {
            get => (int)GetValue(PosicaoProperty);
            set => SetValue(PosicaoProperty, value);
        }

        public static readonly BindableProperty DuracaoProperty = BindableProperty.Create(
          propertyName: "Duracao",
          returnType: typeof(int),
          declaringType: typeof(VideoPlayer),
          defaultValue: 0);

        public int Duracao
        {
            get => (int)GetValue(DuracaoProperty);
            set => SetValue(DuracaoProperty, value);
        }

        public static readonly BindableProperty ProgressoProperty = BindableProperty.Create(
         propertyName: "Progresso",
         returnType: typeof(double),
         declaringType: typeof(VideoPlayer),
         defaultValue: 0.0);

        public double Progresso
        {
            get => (double)GetValue(ProgressoProperty);
            set => SetValue(ProgressoProperty, value);
        }

        /// <summary>
        /// Defaults to false; this view only stores the value and nothing here updates it.
        /// </summary>
        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(
        propertyName: "IsPlaying",
        returnType: typeof(bool),
        declaringType: typeof(VideoPlayer),
        defaultValue: false);

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        #endregion Properts
        #endregion Components    

        public VideoPlayer()
        {
            // Not awaited, so the constructor returns at once and the delay runs afterwards;
            // bindings set during that window decide which Url AutoPlay sends.
            AutoPlayExecute();
        }

        public async void AutoPlayExecute()
        {
            // If no handler is attached to AutoPlay when the three seconds end, the
            // null-conditional call skips the invocation and nothing is raised.
            await Task.Delay(3000);
            AutoPlay?.Invoke(Url, EventArgs.Empty);
        }
        /// <summary>
        /// Command events pass a null sender and null args, so handlers cannot tell from sender
        /// which player raised them.
        /// </summary>
        public void PlayExecute() => Play?.Invoke(null, null);
        public void PauseExecute() => Pause?.Invoke(null, null);
        public void StopExecute() => Stop?.Invoke(null, null);
        public void InitExecute() => Init?.Invoke(null, null);
        public void AtualizarPosicaoExecute() => AtualizarPosicao?.Invoke(null, null);
        public void GetIsPlayngExecute() => GetIsPlayng?.Invoke(null, null);
    }
}
