/*
 * Maps the device's UI language to one of two sets of interface texts. The constructor reads
 * CultureInfo.CurrentUICulture once and stores the result in a private flag and in the shared
 * Culture field. Every string property then returns its Portuguese or English literal based on
 * that flag each time it is read. The static Current instance is built when the type is first
 * used, and any later instance re-runs the same check and overwrites Culture.
 */
using Aplicativo.IPTV.ViewModels;
using System.Globalization;

namespace Aplicativo.IPTV.Tradutor
{
    /// <summary>
    /// Picks Portuguese when the device UI language is "pt", otherwise English; every string
    /// property follows that choice.
    /// </summary>
    public class TradutorModel
    {
        /// <summary>
        /// Static, so each new instance overwrites the culture for all callers.
        /// </summary>
        public static CultureInfo Culture;

        /// <summary>
        /// Set only in the constructor, so one instance never switches language during its
        /// lifetime.
        /// </summary>
        private bool _pt { get; set; }

        public TradutorModel()
        {
            // Only the two-letter code is compared, so pt-BR and pt-PT both give Portuguese.
            var deviceLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            // Plain string equality, so any other code, including "iv" from the invariant culture,
            // falls to English.
            _pt = deviceLanguage == "pt";

            // Neutral cultures, not regional ones; the value is only stored here and is not
            // applied to the current thread.
            Culture = _pt ? new CultureInfo("pt") : new CultureInfo("en");
        }

        public string Sincronizacao
        {
            // Each getter tests _pt on every read and caches nothing; a new text needs a new
            // property with both literals in the same true-then-false order.
            get { return _pt ? "Sincronização concluída" : "Sync complete"; }
        }

        public string Sincronizar
        {
            get { return _pt ? "Sincronizar" : "Synchronize"; }
        }

        public string AvalieNos
        {
            get { return _pt ? "Avalie-nos" : "Rate us"; }
        }

        public string Sair
        {
            get { return _pt ? "Sair" : "Exit"; }
        }

        public string DesejaRealmenteSair
        {
            get { return _pt ? "Deseja realmente sair?" : "Do you really want to leave?"; }
        }

        public string Sim
        {
            get { return _pt ? "Sim" : "Yes"; }
        }

        public string Nao
        {
            get { return _pt ? "Não" : "No"; }
        }

        public string UrlIptv
        {
            get { return _pt ? "Adicionar URL" : "Add URL"; }
        }

        public string PesquisarCanais
        {
            get { return _pt ? "Pesquisar canais" : "Search channels"; }
        }

        public string RemoverAnuncios
        {
            get { return _pt ? "Remover anúncios" : "Remove ads"; }
        }

        public string LoadingDisplayText
        {
            get { return _pt ? "Carregando anúncio..." : "Loading ad..."; }
        }

        public string TituloPasso1
        {
            get { return _pt ? "Não encontramos nenhuma lista de reprodução ainda!" : "We haven't found any playlists yet!"; }
        }

        public string TituloPasso2
        {
            get { return _pt ? "Adicione a URL da lista de reprodução" : "Add new playlist URL"; }
        }

        public string TituloPasso3
        {
            get { return _pt ? "Como assistir tv?" : "How to watch TV?"; }
        }

        public string Passo1
        {
            // The sample link stays inside each sentence, so only the surrounding words change
            // with the language.
            get { return _pt ? "Encontre o link do seu provedor para a lista de reprodução no seguinte formato 'http://exemplo.com/file.m3u'." : "Find your provider's link to a playlist in the following format 'http://example.com/file.m3u'."; }
        }

        public string UrlLink
        {
            get { return _pt ? "Link da lista ('http://example.com/file.m3u')." : "Playlist link ('http://example.com/file.m3u')."; }
        }

        public string Passo2
        {
            // Quotes the same words that UrlIptv returns in each language; changing one without
            // the other leaves this step naming a different label.
            get { return _pt ? "No aplicativo, pressione na barra de ferramentas 'Adicionar URL'." : "In the app, press on the 'Add URL' toolbar."; }
        }

        public string Passo3
        {
            get { return _pt ? "Em seguida, adicione a URL e clique em 'OK'." : "Then, link the URL and click 'OK'."; }
        }

        public string Passo4
        {
            // Passo1 to Passo4 and TituloPasso1 to TituloPasso3 share no code; their order lives
            // only in the numbers in their names.
            get { return _pt ? "Após o download, clique na lista de reprodução adicionada e aproveite!" : "After download click on the added playlist. Have a good watching!"; }
        }

        public string ContinueAssistindo
        {
            get { return _pt ? "Continue Assistindo" : "Continue Watching"; }
        }

        public string URLInvalida
        {
            get { return _pt ? "A URL não é válida, tente novamente." : "The URL is not valid, please try again."; }
        }

        public string Nome
        {
            get { return _pt ? "Nome" : "Name"; }
        }

        public string Email
        {
            // Both branches return the same text, so this value does not depend on the device
            // language.
            get { return _pt ? "E-mail" : "E-mail"; }
        }

        public string Senha
        {
            get { return _pt ? "Senha" : "Password"; }
        }

        public string Entrar
        {
            get { return _pt ? "Entrar" : "Log in"; }
        }

        public string Cadastrar
        {
            get { return _pt ? "Cadastrar" : "Sign up"; }
        }

        public string EsqueciSenha
        {
            get { return _pt ? "Esqueci minha senha" : "Forgot my password"; }
        }

        public string Enviar
        {
            get { return _pt ? "Enviar" : "Send"; }
        }

        public string PreenchaOsCampos
        {
            get { return _pt ? "Preencha todos os campos." : "Please fill in every field."; }
        }

        public string LoginInvalido
        {
            // One message covers both a wrong e-mail and a wrong password, in either language.
            get { return _pt ? "E-mail ou senha inválidos." : "Invalid e-mail or password."; }
        }

        public string EmailJaCadastrado
        {
            get { return _pt ? "Não foi possível cadastrar: o e-mail já está em uso." : "Could not sign up: the e-mail is already in use."; }
        }

        public string EmailEnviado
        {
            get { return _pt ? "Enviamos as instruções para o seu e-mail." : "We have sent the instructions to your e-mail."; }
        }

        public string EmailNaoEncontrado
        {
            // Last of the texts; Current, declared after it, is the shared instance callers can
            // read instead of building their own.
            get { return _pt ? "E-mail não encontrado." : "E-mail not found."; }
        }


        /// <summary>
        /// Created on first use of the type, fixing the language from the device culture at that
        /// time; a later language change needs a new instance.
        /// </summary>
        public static TradutorModel Current = new TradutorModel();
    }
}
