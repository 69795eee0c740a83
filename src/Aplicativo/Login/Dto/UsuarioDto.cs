namespace Aplicativo.Login.Dto
{
    /// <summary>
    /// What the server takes to log in, sign up or ask for a password reset.
    /// </summary>
    public class UsuarioDto
    {
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
    }
}
