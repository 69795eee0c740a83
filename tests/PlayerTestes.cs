/*
 * Covers the video player page. Tests open a channel with VerVideoCommand, advance time with
 * "wait", and read VideoPlayerViewModel state. They count restarts through the VideoPlayer Init
 * event, check the stored watched record, and check the orientation and status-bar flags on
 * DialogPlataforma.
 */
using Aplicativo.IPTV.View;
using Aplicativo.IPTV.ViewModels;
using Aplicativo.Repository.IPTV;
using IPTV.Componente;
using Plataforma;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Testes
{
    public class PlayerTestes : Ambiente
    {
        private static VideoPlayerViewModel Player => Na(() => (VideoPlayerViewModel)Anfitriao.PaginaAtual.BindingContext);

        /// <summary>
        /// Reads a channel back from the watched-channels records in the repository.
        /// </summary>
        private static Aplicativo.IPTV.Models.M3u Salvo(int id) => new IPTVRepository().FindCanaisContinueAssitindo().First(c => c.Id == id);

        [Fact]
        public void AbrirCanalContaAVistaMostraOCanalETocaDepoisDe3s()
        {
            Cadastrar();

            Entrada("VerVideoCommand 4");

            Assert.IsType<VideoPlayerPage>(Pagina);
            // A single open counts one view.
            Assert.Equal(1, Salvo(4).QuantidadeAssistida);
            Assert.Equal(("Esporte Total", "Esportes"), (Player.M3u.Nome, Player.M3u.Grupo));
            // Waiting four seconds passes the three-second delay before playback starts.
            Entrada("wait 4");
            Assert.True(Player.IsPlaying);
            Assert.True(Player.Posicao > 0);
            Entrada("back");
        }

        [Fact]
        public void PausaParaORelogioPlayRetomaEStopPassaPeloInit()
        {
            Cadastrar();
            Entrada("VerVideoCommand 4", "wait 3.5", "PauseCommand");
            var pausado = Player.Posicao;
            Entrada("wait 1.2");
            // The position holds still while paused.
            Assert.Equal(pausado, Player.Posicao);

            // The shown position follows the player while the controls show (about 10 s).
            Entrada("PlayCommand", "wait 1.2");
            Assert.True(Player.Posicao > pausado);

            var inits = 0;
            // Counts restarts from this point on.
            Na(() => { Pagina.FindByName<VideoPlayer>("videoPlayer").Init += (s, e) => inits++; return 0; });
            Entrada("StopCommand", "PlayCommand", "wait 1.5");
            // Stop followed by play goes through Init exactly once.
            Assert.Equal(1, inits);
            Assert.True(Player.IsPlaying);

            // A pause or a stop is the user's choice, not a stall: no restart after 11 ticks.
            Entrada("PauseCommand", "wait 12");
            Assert.Equal((1, false), (inits, Player.IsPlaying));
            Entrada("PlayCommand", "StopCommand", "wait 12");
            Assert.Equal((1, false), (inits, Player.IsPlaying));
            Entrada("back");
        }

        [Fact]
        public void ControlesSomemDepoisDe10sEUmToqueOsMostra()
        {
            Cadastrar();
            Entrada("VerVideoCommand 4", "wait 11");
            // After eleven seconds the controls are hidden. A PlayerVisibleCommand shows them
            // again.
            Assert.False(Player.IsVisiblePlayer);

            Entrada("PlayerVisibleCommand");
            Assert.True(Player.IsVisiblePlayer);
            Entrada("back");
        }

        [Fact]
        public void TelaCheiaTrocaOrientacaoEFecharRestaura()
        {
            Cadastrar();
            Entrada("VerVideoCommand 4", "FullScreenCommand");
            // Full screen turns the screen to landscape and hides the status bar. Closing returns
            // to MainPage and restores both.
            Assert.False(DialogPlataforma.Retrato);
            Assert.True(DialogPlataforma.SemStatusBar);

            Entrada("FecharCommand");

            Assert.IsType<MainPage>(Pagina);
            Assert.True(DialogPlataforma.Retrato);
            Assert.False(DialogPlataforma.SemStatusBar);
        }

        [Fact]
        public void VoltarGuardaAPosicaoEReabrirContinuaDali()
        {
            Cadastrar();
            Entrada("VerVideoCommand 4", "wait 5", "back");

            var salvo = Salvo(4);
            // After five seconds the saved position is above 1000, and the duration is the
            // renderer's default.
            Assert.True(salvo.Posicao > 1000);
            Assert.Equal(RenderizadorVideo.DuracaoPadrao, salvo.Duracao);

            Entrada("VerVideoCommand 4");
            // Reopening starts at the saved position.
            Assert.Equal(salvo.Posicao, Player.Posicao);
            Entrada("back");
        }

        [Fact]
        public void SemTocarPor11TicksOPlayerReinicia()
        {
            Cadastrar();
            // An rtsp address on an .invalid host never plays, so the player stalls.
            Playlists["quebrado.m3u"] = "#EXTM3U\n#EXTINF:-1 group-title=\"G\",Quebrado\nrtsp://canais.invalid/1\n";
            Entrada($"Url={Listas}/quebrado.m3u", "UrlCommand", "VerVideoCommand 1");
            var inits = 0;
            Na(() => { Pagina.FindByName<VideoPlayer>("videoPlayer").Init += (s, e) => inits++; return 0; });

            Entrada("wait 7");
            // There is no restart by seven seconds. By thirteen seconds exactly one has happened,
            // and the player is not playing.
            Assert.Equal(0, inits);
            Entrada("wait 6");
            Assert.Equal(1, inits);
            Assert.False(Player.IsPlaying);
            Entrada("back");
        }
    }
}
