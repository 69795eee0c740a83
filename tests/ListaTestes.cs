/*
 * Covers the main list from start to finish. Each test signs up, may load a playlist from Listas,
 * drives commands, and reads Main.Lista or the repository. The tests cover the default list and
 * how it survives a restart, replacing and rejecting URLs, search, paging by groups and by
 * channels, the watched-most group, sync, remote-control keys, store and purchase,
 * language-dependent texts, and the card templates.
 */
using Aplicativo.IPTV.Models;
using Aplicativo.IPTV.Tradutor;
using Aplicativo.IPTV.View;
using Base.BaseApp;
using Base.Interfaces;
using IPTV.Componente;
using IPTV.Dto;
using Newtonsoft.Json;
using Plataforma;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xunit;

namespace Testes
{
    public class ListaTestes : Ambiente
    {
        /// <summary>
        /// Formats each group as "Title:count", for example "G1:3".
        /// </summary>
        private static string[] Grupos => Na(() => Main.Lista.Select(g => $"{g.Titulo}:{g.Itens.Count}").ToArray());

        [Fact]
        public void PrimeiraCargaMostraAListaPadraoEOProximoInicioLeDoSQLite()
        {
            Cadastrar();
            // The list a new user gets when no URL has been added.
            var esperado = new[] { "Notícias:3", "Esportes:5", "Filmes:3", "Séries:2", "Infantil:2", "Música:3" };
            Assert.Equal(esperado, Grupos);

            // Restarts the app against a different address from the test server, so the same
            // groups must now come from local storage.
            Abrir(servidor: "http://127.0.0.1:9");

            Assert.Equal(esperado, Grupos);
            // The stored group with Id 2 holds 12 channels, more than any count shown, so storage
            // keeps channels beyond those displayed.
            Assert.Equal(12, new Aplicativo.Repository.IPTV.IPTVRepository().FindAll().Result.Single(g => g.Id == 2).Itens.Count);
        }

        [Fact]
        public void AdicionarUrlTrocaAListaEGuardaOLinkNoServidor()
        {
            Cadastrar();
            var url = Playlist("nova.m3u", 2, 3);

            Entrada("MostrarUrlCommand", $"Url={url}", "UrlCommand");

            Assert.Equal(new[] { "G1:3", "G2:3" }, Grupos);
            // The link is stored on the server under the signed-up user's code, which is read
            // here.
            var codigo = Na(() => IoC.Resolve<IConfiguracaoBase>().UsuarioModel.Codigo);
            var salvo = JsonConvert.DeserializeObject<Iptv>(new HttpClient().GetStringAsync($"{Servidor}/api/iptvurl/{codigo}").Result);
            Assert.Equal(url, salvo.Url);
        }

        [Fact]
        public void UrlInvalidaOuIlegivelMantemALista()
        {
            Cadastrar();
            var antes = Grupos;

            // A malformed URL gets the URLInvalida toast, and the list stays as it was.
            Entrada("Url=abc", "UrlCommand");
            Assert.Equal(TradutorModel.Current.URLInvalida, UltimoToast);
            Assert.Equal(antes, Grupos);

            // A well-formed URL that returns 404 also leaves the list unchanged.
            Entrada($"Url={Listas}/nao-existe.m3u", "UrlCommand");
            Assert.Equal(antes, Grupos);
        }

        [Fact]
        public void PesquisaPorGrupoOuCanalELimparRestaura()
        {
            Cadastrar();
            // Three groups of seven channels each.
            Entrada($"Url={Playlist("busca.m3u", 3, 7)}", "UrlCommand");

            // Groups longer than a page: the search covers the channels not yet shown.
            Entrada("Canal=g2", "PesquisarCommand");
            Assert.Equal(new[] { "G2:7" }, Grupos);

            // The search ignores case: "CANAL 3.7" matches only the channel "Canal 3.7" in G3.
            Entrada("Canal=CANAL 3.7", "PesquisarCommand");
            Assert.Equal(new[] { "G3:1" }, Grupos);

            // Clearing the text restores the paged view without a search command, with five
            // channels per group.
            Entrada("Canal=");
            Assert.Equal(new[] { "G1:5", "G2:5", "G3:5" }, Grupos);
        }

        [Fact]
        public void PaginacaoMostraCadaPaginaUmaVezEmOrdem()
        {
            Cadastrar(TargetIdiom.Tablet);
            // Twelve groups of twelve channels on a tablet. The first load shows five groups of
            // ten.
            Entrada($"Url={Playlist("paginas.m3u", 12, 12)}", "UrlCommand");
            Assert.Equal(Enumerable.Range(1, 5).Select(g => $"G{g}:10"), Grupos);

            Entrada("RefreshCommand");
            // One RefreshCommand adds the next five groups, giving ten.
            Assert.Equal(Enumerable.Range(1, 10).Select(g => $"G{g}"), Na(() => Main.Lista.Select(g => g.Titulo).ToArray()));
            Entrada("RefreshCommand", "RefreshCommand");
            // Two more calls reach all twelve groups with no repeats. ItemRefresh then reads -1.
            Assert.Equal(Enumerable.Range(1, 12).Select(g => $"G{g}"), Na(() => Main.Lista.Select(g => g.Titulo).ToArray()));
            Assert.Equal(-1, Na(() => Main.ItemRefresh));

            // A group's own RefreshCommand loads its remaining channels, taking G1 from 10 to 12.
            Na(() => { Main.Lista[0].RefreshCommand.Execute(null); return 0; });
            Assert.Equal(12, Na(() => Main.Lista[0].Itens.Count));
        }

        [Fact]
        public void ContinueAssistindoMostraOsMaisVistosEGuardaADuracao()
        {
            Cadastrar();
            // Opens channel 4 twice and channel 1 once, then rebuilds the list.
            Entrada("VerVideoCommand 4", "wait 4", "back", "VerVideoCommand 4", "back", "VerVideoCommand 1", "back", "RefreshingCommand");

            var primeiro = Na(() => Main.Lista[0]);
            Assert.Equal(0, primeiro.Id);
            Assert.Equal(TradutorModel.Current.ContinueAssistindo, primeiro.Titulo);
            // The group with Id 0 is first and orders channels by views: 4, with two views, comes
            // before 1, with one.
            Assert.Equal(new[] { 4, 1 }, primeiro.Itens.Select(c => c.Id));

            Entrada("VerVideoCommand 4", "back");
            var canal = new Aplicativo.Repository.IPTV.IPTVRepository().FindCanaisContinueAssitindo().First(c => c.Id == 4);
            // The stored duration is the renderer's default.
            Assert.Equal(RenderizadorVideo.DuracaoPadrao, canal.Duracao);
        }

        [Fact]
        public void SincronizarMostraOAnuncioEBaixaDeNovo()
        {
            Cadastrar();
            var url = Playlist("sincronizar.m3u", 1, 1);
            Entrada($"Url={url}", "UrlCommand");
            // Changes the content at the same URL after it has loaded. Sync must show one ad and
            // download again to show the new group.
            Playlist("sincronizar.m3u", 2, 1);
            var anuncios = DialogPlataforma.AnunciosMostrados;

            Entrada("SincronizarCommand");

            Assert.Equal(anuncios + 1, DialogPlataforma.AnunciosMostrados);
            Assert.Equal(new[] { "G1:1", "G2:1" }, Grupos);
        }

        [Fact]
        public void TeclasDoControleMovemASelecaoEAbremOCanal()
        {
            Cadastrar();

            // Two downs move to position 2. One up returns to 1 and selects group 1.
            Entrada("key down", "key down");
            Assert.Equal(2, Na(() => Main.Posicao));
            Entrada("key up");
            Assert.Equal(1, Na(() => Main.Posicao));
            Assert.True(Na(() => Main.Lista[1].IsSelected));

            // The horizontal moves and enter open the channel with Id 5.
            Entrada("key right", "key right", "key left", "key enter");
            var player = Assert.IsType<VideoPlayerPage>(Pagina);
            Assert.Equal(5, Na(() => ((Aplicativo.IPTV.ViewModels.VideoPlayerViewModel)player.BindingContext).M3u.Id));
            Entrada("back");
        }

        [Fact]
        public void AvaliarAbreALojaEComprarNaoPagoMantemOsAnuncios()
        {
            Cadastrar();

            Entrada("AvaliarCommand");
            Assert.Equal("play.google.com", ServicosPlataforma.EnderecoAberto.Host);

            Entrada("ComprarCommand");
            // A purchase that is not paid leaves MostrarAnuncio true.
            Assert.True(Na(() => IoC.Resolve<IConfiguracaoBase>().ConfiguracaoModel.MostrarAnuncio));

            // Pago is true only for this purchase. Opening a channel afterwards shows no ad, so
            // the ad counter stays the same.
            DialogPlataforma.Pago = true;
            Entrada("ComprarCommand");
            DialogPlataforma.Pago = false;
            var anuncios = DialogPlataforma.AnunciosMostrados;
            Entrada("VerVideoCommand 1", "back");
            Assert.Equal(anuncios, DialogPlataforma.AnunciosMostrados);
        }

        [Fact]
        public void TextosSeguemOIdiomaDoAparelho()
        {
            // CurrentUICulture is restored in finally so that later tests run under the original
            // culture.
            var cultura = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
                Assert.Equal("Pesquisar canais", new TradutorModel().PesquisarCanais);
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Search channels", new TradutorModel().PesquisarCanais);
            }
            finally
            {
                CultureInfo.CurrentUICulture = cultura;
            }
        }

        [Fact]
        public void CartoesDeGrupoDeContinueAssistindoEDeCanal()
        {
            Cadastrar();

            // Builds cards from the templates chosen by the page's ListaDataTemplateSelector. The
            // channel card comes from the ItemTemplate of the group card's CollectionView, and the
            // first Label of each card is read.
            var textos = Na(() =>
            {
                var seletor = (ListaDataTemplateSelector)Pagina.Resources["ListaDataTemplateSelector"];
                Xamarin.Forms.View Cartao(DataTemplate template, object contexto)
                {
                    var cartao = (Xamarin.Forms.View)template.CreateContent();
                    cartao.BindingContext = contexto;
                    return cartao;
                }
                string Texto(Element cartao) => cartao.Descendants().OfType<Label>().First().FormattedText.ToString();
                string Titulo(IPTVModel grupo) => Texto(Cartao(seletor.SelectTemplate(grupo, null), grupo));
                var categoria = Main.Lista[0];
                var linha = Cartao(seletor.SelectTemplate(categoria, null), categoria).Descendants().OfType<CollectionView>().First();
                var canal = Cartao(linha.ItemTemplate, categoria.Itens[0]);
                return new[]
                {
                    Titulo(categoria),
                    Titulo(new IPTVModel { Id = 0, Titulo = "Continue", TipoDataTemplate = global::IPTV.Enum.TipoDataTemplate.ContinueAssistindo }),
                    Texto(canal)
                };
            });

            // Group and channel cards put "1 - " before the title. The card for Id 0 does not.
            Assert.Equal(new[] { "1 - Notícias", "Continue", "1 - Jornal 24h" }, textos);
        }
    }
}
