using Base.Used;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Base.Renderer;
using System.Linq;
using Base.Helper;
using Aplicativo.Login.Model;
using Base.Model;

namespace Aplicativo.IPTV.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : KeyboardPage
    {
        public MainPage()
        {
            RController();
            InitializeComponent();
            Initial();
            collectionView.SelectionChanged += ClickChannelAsync;
        }

        IPTVController CONTROLLER;

        void RController()
        {
            CONTROLLER = new IPTVController(@"C:\Users\user\Desktop\api-iv.xml");
            CONTROLLER.PropertyChanged += OnUpdateKeyboardRequest;
        }

        void Initial()
        {
            collectionView.ItemsSource = CONTROLLER.EntryList.ToObservable();

            searchBar.TextChanged += (x,y) => {
                SearchEntries();
            };
        }

        void SearchEntries()
        {
            string value = searchBar.Text;
            collectionView.ItemsSource = CONTROLLER.getEntries(value).ToObservable();
        }

        void OnUpdateKeyboardRequest(object sender, System.ComponentModel.PropertyChangedEventArgs eargs)
        {
            int rowCount = collectionView.ItemsSource.OfType<object>().Count();
            // Scroll only for "ACTION" changes and only when the list has rows, since there is
            // nothing to scroll to in an empty list. The object that raised the event is the
            // scroll target.
            if (eargs.PropertyName == "ACTION" && !(rowCount == 0)) collectionView.ScrollTo(sender, animate: true);
        }

        async void ClickChannelAsync(object sender, EventArgs args)
        {
            var selectedEntry = ((CollectionView)sender).SelectedItem as Entry;
            // SelectedItem is null when the selection is cleared or is not an Entry, so there is
            // nothing to open.
            if (selectedEntry is null) return;
            try
            {
                // Values are escaped so that spaces or '&' cannot split the query. A null becomes
                // an empty parameter.
                Device.OpenUri(new Uri("app://iptv/channelplayer?url=" + Uri.EscapeDataString(selectedEntry.VideoURL ?? string.Empty) + "&title=" + Uri.EscapeDataString(selectedEntry.Title ?? string.Empty)));
            }
            catch (Exception ex)
            {
                // This is an async void handler, so failures must be caught here.
                await DisplayAlert("Oooops!", ex.Message, "OK");
            }
        }
    }
}
