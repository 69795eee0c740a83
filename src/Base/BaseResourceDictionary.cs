/*
 * Builds the shared resources in code: font size values, the icon font family name, named styles
 * for labels, frames, layouts, entries, buttons and search bars, and a control template for the ad
 * area. Pages look these up by key, so a page asking for a renamed key no longer finds it.
 */
using Xamarin.Forms;

namespace Base
{
    /// <summary>
    /// Styles and values that the pages read. The icon font is named only; missing icon art
    /// stays blank, and the ad banner is a blank placeholder.
    /// </summary>
    public class BaseResourceDictionary : ResourceDictionary
    {
        public BaseResourceDictionary()
        {
            // Stored as double values, such as 18d, to match the double type of font size
            // properties.
            Add("FontSizeLargeValue", 18d);
            Add("FontSizeMedium", 16d);
            Add("MaterialFontFamily", "MaterialIcons-Regular");

            Add("LabelStyle", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14d } }
            });
            Add("LabelBoldStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            });
            Add("FrameCardStyle", new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 4f },
                    new Setter { Property = Frame.HasShadowProperty, Value = true }
                }
            });
            // Targets Layout, so any layout type that derives from it, such as StackLayout, can
            // use the style; a Padding of 0 removes all inner spacing.
            Add("StackLayoutStyle", new Style(typeof(Layout))
            {
                Setters = { new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) } }
            });
            Add("EntryStyle", new Style(typeof(Entry))
            {
                Setters = { new Setter { Property = Entry.FontSizeProperty, Value = 16d } }
            });
            Add("ButtonStyle", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#5B81A4") }
                }
            });
            Add("SearchBarStyle", new Style(typeof(SearchBar))
            {
                Setters = { new Setter { Property = SearchBar.FontSizeProperty, Value = 16d } }
            });
            // The template builds an empty ContentView 50 units tall, so the ad area keeps its
            // height with nothing inside.
            Add("AdControlTemplate", new ControlTemplate(() => new ContentView { HeightRequest = 50 }));
        }
    }
}
