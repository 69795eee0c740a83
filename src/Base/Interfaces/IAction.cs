/*
 * Wraps a delegate as post-login work: LoginAction stores the given Func<Task>, and Executar calls
 * it and returns its task.
 */
using System;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    /// <summary>
    /// Work that runs after a login.
    /// </summary>
    public interface IAction
    {
        Task Executar();
    }

    public class LoginAction : IAction
    {
        private readonly Func<Task> _acao;

        public LoginAction(Func<Task> acao)
        {
            _acao = acao;
        }

        /// <summary>
        /// Each call runs the delegate again; a null delegate throws here.
        /// </summary>
        public Task Executar() => _acao();
    }
}
