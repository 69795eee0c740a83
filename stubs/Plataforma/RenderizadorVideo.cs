// Stand-in for the Android VideoPlayer renderer (no video is decoded or drawn): it keeps a
// playback clock from the bound Posicao and answers the player's events as a player would. A
// stream that is not an http(s) address cannot be opened and reports not playing; a stream's
// length is unknown to it, so one without a stored Duracao is taken to last an hour.
using IPTV.Componente;
using System;
using System.Diagnostics;

namespace Plataforma
{
    public class RenderizadorVideo
    {
        public const int DuracaoPadrao = 60 * 60 * 1000;

        private readonly VideoPlayer _player;
        private readonly Stopwatch _relogio = new Stopwatch();
        private bool _aberto;
        private int _posicaoInicial;

        public RenderizadorVideo(VideoPlayer player)
        {
            _player = player;
            player.AutoPlay += (s, e) => { Abrir(); Tocar(); };
            player.Init += (s, e) => Abrir();
            player.Play += (s, e) => Tocar();
            player.Pause += (s, e) => Parar();
            player.Stop += (s, e) => { Parar(); _aberto = false; };
            player.AtualizarPosicao += (s, e) => Publicar();
            player.GetIsPlayng += (s, e) => _player.IsPlaying = _relogio.IsRunning;
        }

        private void Abrir()
        {
            _aberto = Uri.TryCreate(_player.Url, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            if (_aberto && _player.Duracao <= 0)
                _player.Duracao = DuracaoPadrao;
        }

        private void Tocar()
        {
            if (!_aberto || _relogio.IsRunning)
                return;
            _posicaoInicial = _player.Posicao;
            _relogio.Restart();
        }

        private void Parar()
        {
            Publicar();
            _relogio.Reset();
        }

        private void Publicar()
        {
            if (!_relogio.IsRunning)
                return;
            var posicao = (int)Math.Min(_player.Duracao, _posicaoInicial + _relogio.ElapsedMilliseconds);
            _player.Posicao = posicao;
            _player.Progresso = (double)posicao / _player.Duracao;
        }
    }
}
