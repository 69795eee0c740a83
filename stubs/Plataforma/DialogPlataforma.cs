// Stand-in for the Android side of the app's dialogs: toasts are printed and kept, the keyboard
// and the screen's orientation and status bar are a state, the interstitial ad is a plain
// placeholder and the billing service always answers unpaid (only a test's own call may set Pago).
using Base.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plataforma
{
    public class DialogPlataforma : IDialogPlataforma
    {
        public static List<string> Toasts { get; } = new List<string>();
        public static int AnunciosMostrados { get; private set; }
        public static bool Pago { get; set; }
        public static bool Retrato { get; private set; } = true;
        public static bool SemStatusBar { get; private set; }

        public void MostrarToast(string mensagem)
        {
            lock (Toasts)
                Toasts.Add(mensagem);
            Console.WriteLine($"[toast] {mensagem}");
        }

        public void HideKeyboard()
        {
        }

        public Task MostrarAnuncioIntential()
        {
            AnunciosMostrados++;
            Console.WriteLine("[anúncio intersticial]");
            return Task.CompletedTask;
        }

        public Task<bool> Comprar()
        {
            Console.WriteLine(Pago ? "[compra] paga" : "[compra] não paga");
            return Task.FromResult(Pago);
        }

        public void ChangeOrientation(bool portrait) => Retrato = portrait;

        public void RemoverStatusBar(bool remover) => SemStatusBar = remover;

        public void ChangeInitScreenOrientation()
        {
        }

        public void SetDefaltScreenOrientation() => Retrato = true;

        public bool PortraitOrientation() => Retrato;
    }
}
