using System;
using Xamarin.Forms;

namespace Base.Renderer
{
    /// <summary>
    /// A page that takes the remote control's keys, which the platform hands to OnKeyCommand.
    /// </summary>
    public class KeyboardPage : ContentPage
    {
        public enum KeyCommand
        {
            Up,
            Down,
            Left,
            Right,
            Enter
        }

        public Action FocusPage;

        public virtual void OnKeyCommand(KeyCommand command)
        {
        }
    }
}
