/*
 * Checks which page the app opens with and without a saved user, and that FileHelper appends,
 * reads and deletes a file.
 */
using Aplicativo.Droid.Renderers;
using Aplicativo.IPTV.View;
using Aplicativo.Login.View;
using Xunit;

namespace Testes
{
    public class InicioTestes : Ambiente
    {
        [Fact]
        public void SemUsuarioSalvoAbreOLogin()
        {
            Abrir();

            Assert.IsType<LoginPage>(Pagina);
        }

        [Fact]
        public void ComUsuarioSalvoAbreAPaginaPrincipal()
        {
            Cadastrar();

            // A second start over the same HOME finds the user that Cadastrar saved.
            Abrir();

            Assert.IsType<MainPage>(Pagina);
        }

        [Fact]
        public void FileHelperGravaLeEApaga()
        {
            Plataforma.Anfitriao.Preparar(Xamarin.Forms.TargetIdiom.Phone);
            var arquivo = new FileHelper();

            Assert.True(arquivo.Gravar("notas.txt", "um"));
            Assert.True(arquivo.Gravar("notas.txt", "dois"));
            // Each Gravar call appends a line. Removing carriage returns makes the check
            // independent of line endings.
            Assert.Equal("um\ndois\n", arquivo.Ler("notas.txt").Replace("\r", ""));

            Assert.True(arquivo.Deletar("notas.txt"));
            // A deleted file reads back as an empty string.
            Assert.Equal("", arquivo.Ler("notas.txt"));
        }
    }
}
