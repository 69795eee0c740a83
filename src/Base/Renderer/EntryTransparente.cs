using Xamarin.Forms;

namespace Base.Renderer
{
    /// <summary>
    /// An Entry that the platform draws without its underline.
    /// </summary>
    public class EntryTransparente : Entry
    {
    }
}
