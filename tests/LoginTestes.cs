using Aplicativo.IPTV.Tradutor;
using Aplicativo.IPTV.View;
using Aplicativo.Login.Repository;
using Aplicativo.Login.View;
using Base.Repository.Configuracao;
using Aplicativo.Repository.IPTV;
using Xunit;

namespace Testes
{
    public class LoginTestes : Ambiente
    {
        [Fact]
        public void CadastroEntraEGuardaOUsuario()
        {
            var email = Cadastrar();

            Assert.IsType<MainPage>(Pagina);
            Assert.Equal(email, Na(() => new UsuarioRepository().FirstOrDefault().Email));
        }

        [Fact]
        public void CadastroComEmailEmUsoDaToastEFicaNaPagina()
        {
            var email = Cadastrar();
            Abrir();
            // Restarts, signs out with confirmation, then tries to register again with the email
            // already in use.
            Entrada("SairCommand", "sim", "CadastroCommand", "Nome=Outro", $"Email={email}", "Senha=456", "CadastrarCommand");

            Assert.IsType<CadastroPage>(Pagina);
            Assert.Equal(TradutorModel.Current.EmailJaCadastrado, UltimoToast);
        }

        [Fact]
        public void LoginCertoAbreAPrincipalESenhaErradaDaToast()
        {
            var email = Cadastrar();
            // "sim" answers the logout confirmation.
            Entrada("SairCommand", "sim");

            Entrada($"Email={email}", "Senha=errada", "EntrarCommand");
            Assert.IsType<LoginPage>(Pagina);
            Assert.Equal(TradutorModel.Current.LoginInvalido, UltimoToast);

            // The email typed before is still filled in, so only the password is entered again.
            Entrada("Senha=123", "EntrarCommand");
            Assert.IsType<MainPage>(Pagina);
        }

        [Fact]
        public void CampoVazioDaToastSemEntrar()
        {
            Abrir();
            // The password is left empty.
            Entrada("Email=alguem@teste.com", "EntrarCommand");

            Assert.IsType<LoginPage>(Pagina);
            Assert.Equal(TradutorModel.Current.PreenchaOsCampos, UltimoToast);
        }

        [Fact]
        public void RedefinirSenhaAvisaSeOEmailEConhecido()
        {
            var email = Cadastrar();
            Entrada("SairCommand", "sim", "RedefinirSenhaCommand");
            Assert.IsType<RedefinirSenhaPage>(Pagina);

            Entrada($"Email={email}", "EnviarCommand");
            Assert.Equal(TradutorModel.Current.EmailEnviado, UltimoToast);

            Entrada("Email=ninguem@teste.com", "EnviarCommand");
            Assert.Equal(TradutorModel.Current.EmailNaoEncontrado, UltimoToast);
        }

        [Fact]
        public void SairSoComConfirmacaoLimpaUsuarioLinkELista()
        {
            Cadastrar();

            // "não" cancels the logout.
            Entrada("SairCommand", "não");
            Assert.IsType<MainPage>(Pagina);

            Entrada("SairCommand", "sim");
            Assert.IsType<LoginPage>(Pagina);
            Assert.Null(Na(() => new UsuarioRepository().FirstOrDefault()));
            // The stored configuration's Objeto is emptied.
            Assert.Equal("", Na(() => new ConfiguracaoRepository().FirstOrDefault().Objeto));
            Assert.Empty(new IPTVRepository().FindAll().Result);
        }
    }
}
