// Stand-in for Android's main thread: one thread that runs what is posted to it, in order, so
// BeginInvokeOnMainThread and the awaits of code started on it come back to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Plataforma
{
    public class LacoPrincipal : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback acao, object estado)> _fila = new();
        private readonly Thread _thread;
        private volatile bool _executando;
        private int _operacoes;
        private int _requisicoes;

        public LacoPrincipal()
        {
            // HTTP requests under way (the app's own work that runs off this thread).
            DiagnosticListener.AllListeners.Subscribe(new Observador<DiagnosticListener>(ouvinte =>
            {
                if (ouvinte.Name == "HttpHandlerDiagnosticListener")
                    ouvinte.Subscribe(new Observador<KeyValuePair<string, object>>(evento =>
                    {
                        if (evento.Key == "System.Net.Http.HttpRequestOut.Start")
                            Interlocked.Increment(ref _requisicoes);
                        else if (evento.Key == "System.Net.Http.HttpRequestOut.Stop")
                            Interlocked.Decrement(ref _requisicoes);
                    }));
            }));
            // The host's blocking waits (a test runner, Esperar) must not starve the pool the
            // app's requests run on.
            ThreadPool.SetMinThreads(16, 16);
            _thread = new Thread(Rodar) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool NaThreadPrincipal => Thread.CurrentThread == _thread;

        private void Rodar()
        {
            SetSynchronizationContext(this);
            foreach (var (acao, estado) in _fila.GetConsumingEnumerable())
            {
                _executando = true;
                try
                {
                    acao(estado);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                _executando = false;
            }
        }

        public override void Post(SendOrPostCallback d, object state) => _fila.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => Executar(() => { d(state); return 0; });

        public override SynchronizationContext CreateCopy() => this;

        // Async void methods started here count as operations until they end.
        public override void OperationStarted() => Interlocked.Increment(ref _operacoes);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operacoes);

        /// <summary>
        /// Runs the function on the main thread and waits for its result.
        /// </summary>
        public T Executar<T>(Func<T> funcao)
        {
            if (NaThreadPrincipal)
                return funcao();

            T resultado = default;
            Exception erro = null;
            using var feito = new ManualResetEventSlim();
            Post(_ =>
            {
                try { resultado = funcao(); }
                catch (Exception e) { erro = e; }
                finally { feito.Set(); }
            }, null);
            feito.Wait();
            if (erro != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(erro).Throw();
            return resultado;
        }

        public void Executar(Action acao) => Executar(() => { acao(); return 0; });

        /// <summary>
        /// Waits until the main thread is idle, no HTTP request is under way and no operation has
        /// started or ended for a while (long-lived ones, such as a player's loop, do not hold it
        /// up).
        /// </summary>
        public void Esperar(int maximoMs = 15000)
        {
            var relogio = Stopwatch.StartNew();
            var operacoes = _operacoes;
            var mudanca = 0L;
            var atividade = 0L;
            while (relogio.ElapsedMilliseconds < maximoMs)
            {
                Thread.Sleep(50);
                var agora = relogio.ElapsedMilliseconds;
                if (_operacoes != operacoes)
                {
                    operacoes = _operacoes;
                    mudanca = agora;
                }
                // A response is still read for a moment after its request ends.
                if (_fila.Count > 0 || _executando || _requisicoes > 0)
                    atividade = agora;
                if (agora - atividade > 150 && (operacoes == 0 || agora - mudanca > 500 && agora - atividade > 300))
                    return;
            }
        }
    }

    internal class Observador<T> : IObserver<T>
    {
        private readonly Action<T> _acao;

        public Observador(Action<T> acao) => _acao = acao;

        public void OnNext(T valor) => _acao(valor);

        public void OnError(Exception erro)
        {
        }

        public void OnCompleted()
        {
        }
    }
}
