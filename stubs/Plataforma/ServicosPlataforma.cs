// Stand-in for Xamarin.Forms' Android platform services: the main thread, timers, sizes, opening
// an address (printed) and the device's screen. Nothing is drawn.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Plataforma
{
    public class ServicosPlataforma : IPlatformServices
    {
        private readonly LacoPrincipal _laco;

        public ServicosPlataforma(LacoPrincipal laco)
        {
            _laco = laco;
        }

        /// <summary>
        /// The last address the app asked the platform to open.
        /// </summary>
        public static Uri EnderecoAberto { get; private set; }

        public bool IsInvokeRequired => !_laco.NaThreadPrincipal;

        /// <summary>
        /// Always Light here; Android reports the theme the system's UI mode asks for.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _laco.Post(_ => action(), null);

        public Ticker CreateTicker() => new Relogio(_laco);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small or NamedSize.Caption => 12,
            NamedSize.Medium or NamedSize.Body => 16,
            NamedSize.Large => 20,
            NamedSize.Title or NamedSize.Header => 24,
            _ => 14
        };

        /// <summary>
        /// Every view measures 0 by 0 here, unlike Android, which asks the view's renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new ArmazenamentoApp();

        /// <summary>
        /// Only records and prints the address, where Android starts an activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            EnderecoAberto = uri;
            Console.WriteLine($"[abrir] {uri}");
        }

        public void QuitApplication() => Console.WriteLine("[sair do aplicativo]");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _laco.Post(__ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null), null, interval, interval);
        }

        private class Relogio : Ticker
        {
            private readonly LacoPrincipal _laco;
            private Timer _timer;

            public Relogio(LacoPrincipal laco) => _laco = laco;

            protected override void EnableTimer() => _timer = new Timer(_ => _laco.Post(__ => SendSignals(), null), null, 0, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }
    }

    /// <summary>
    /// The app's private storage (Xamarin.Forms keeps its image cache there): a folder in the
    /// app's files folder.
    /// </summary>
    public class ArmazenamentoApp : IIsolatedStorageFile
    {
        private static string Caminho(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ".armazenamento", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Caminho(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Caminho(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
    }

    /// <summary>
    /// A fixed 1080 by 1920 pixel screen at scale 3; Android reads the display's metrics.
    /// </summary>
    public class InfoDispositivo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public class RecursosSistema : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here; Android fills it with the device's text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
