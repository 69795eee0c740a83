/*
 * Builds a video tile in code: a Frame around a one-column grid with a 90-high thumbnail area over
 * a 35-high caption. Data triggers bound to the item's IsSelected and SemImagem properties switch
 * the border colour, caption colour and the faded no-image look. Tapping the grid runs
 * VerVideoCommand from the page's binding context, with the tapped item as parameter. Every colour
 * and style is fetched through GetResource.
 */
using System;
using Base.Renderer;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Aplicativo.IPTV.View
{
    public partial class MainPage : KeyboardPage
	{
		/// <summary>
		/// Looks in the page's own Resources first, so a page-level key hides an application-level
		/// key with the same name; otherwise the application's dictionary is read.
		/// </summary>
		private object GetResource (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			return Application.Current.Resources[key];
		}

		private Frame LoadVideoItemTemplate ()
		{
			var frame = new Frame ();
			frame.BackgroundColor = (Color)GetResource ("CorFundo");
			frame.Style = (Style)GetResource ("FrameStyle");

			// Each state has its own trigger, so the border colour is set explicitly for both
			// selected and unselected items.
			var frameSelectedTrigger = new DataTrigger (typeof (Frame))
			{
				Binding = new Binding ("IsSelected", BindingMode.TwoWay),
				Value = "True"
			};
			frameSelectedTrigger.Setters.Add (new Setter { Property = Frame.BorderColorProperty, Value = GetResource ("BorderColorSelected") });
			frame.Triggers.Add (frameSelectedTrigger);

			var frameNotSelectedTrigger = new DataTrigger (typeof (Frame))
			{
				Binding = new Binding ("IsSelected", BindingMode.TwoWay),
				Value = "False"
			};
			frameNotSelectedTrigger.Setters.Add (new Setter { Property = Frame.BorderColorProperty, Value = Color.Transparent });
			frame.Triggers.Add (frameNotSelectedTrigger);

			var grid = new Grid ();
			grid.Padding = new Thickness (10, 10, 10, 10);
			grid.Style = (Style)GetResource ("GridStyle");
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (90) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (35) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (80) });

			var tap = new TapGestureRecognizer ();
			// The source is the page, so the path reaches the page's BindingContext rather than
			// the item bound to this tile; "." then passes the item itself as the parameter.
			tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.VerVideoCommand", source: this));
			tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			tap.NumberOfTapsRequired = 1;
			grid.GestureRecognizers.Add (tap);

			var imageLayout = new AbsoluteLayout ();
			Grid.SetRow (imageLayout, 0);
			Grid.SetColumn (imageLayout, 0);

			var noImageTrigger = new DataTrigger (typeof (AbsoluteLayout))
			{
				Binding = new Binding ("SemImagem"),
				Value = "True"
			};
			noImageTrigger.Setters.Add (new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex ("#f2f2f2") });
			noImageTrigger.Setters.Add (new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
			imageLayout.Triggers.Add (noImageTrigger);

			var image = new CachedImage ();
			image.StyleId = "image";

			var loading = new ActivityIndicator ();
			// Position is proportional and size absolute, so the 25x25 spinner stays centred
			// whatever the cell size.
			AbsoluteLayout.SetLayoutBounds (loading, new Rectangle (0.5, 0.5, 25, 25));
			AbsoluteLayout.SetLayoutFlags (loading, AbsoluteLayoutFlags.PositionProportional);
			// The spinner runs only while the CachedImage reports it is loading.
			loading.SetBinding (ActivityIndicator.IsRunningProperty, new Binding ("IsLoading", source: image));
			loading.Color = (Color)GetResource ("BorderColorSelected");
			// Added before the image, so the image is drawn over the spinner once it fills the
			// layout.
			imageLayout.Children.Add (loading);

			AbsoluteLayout.SetLayoutBounds (image, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (image, AbsoluteLayoutFlags.All);
			image.Aspect = Aspect.AspectFill;
			// Downloaded thumbnails are kept in FFImageLoading's cache for seven days.
			image.CacheDuration = TimeSpan.FromDays (7);
			image.HeightRequest = 90;
			image.SetBinding (CachedImage.SourceProperty, new Binding ("Imagem"));
			imageLayout.Children.Add (image);

			grid.Children.Add (imageLayout);

			var label = new Label ();
			Grid.SetRow (label, 1);
			Grid.SetColumn (label, 0);
			label.LineBreakMode = LineBreakMode.CharacterWrap;
			label.MaxLines = 3;
			label.Style = (Style)GetResource ("LabelStyle");
			label.TextColor = (Color)GetResource ("TextColorTexto");

			// The caption reads as Id, a dash, then Nome; for Id 12 and Nome "News" it shows "12 -
			// News".
			var text = new FormattedString ();
			var idSpan = new Span ();
			idSpan.SetBinding (Span.TextProperty, new Binding ("Id"));
			text.Spans.Add (idSpan);
			text.Spans.Add (new Span { Text = " - " });
			var nameSpan = new Span ();
			nameSpan.SetBinding (Span.TextProperty, new Binding ("Nome"));
			text.Spans.Add (nameSpan);
			label.FormattedText = text;

			// Unlike the frame triggers, these bindings use the default mode.
			var labelSelectedTrigger = new DataTrigger (typeof (Label))
			{
				Binding = new Binding ("IsSelected"),
				Value = "True"
			};
			labelSelectedTrigger.Setters.Add (new Setter { Property = Label.TextColorProperty, Value = GetResource ("BorderColorSelected") });
			label.Triggers.Add (labelSelectedTrigger);

			var labelNotSelectedTrigger = new DataTrigger (typeof (Label))
			{
				Binding = new Binding ("IsSelected"),
				Value = "False"
			};
			labelNotSelectedTrigger.Setters.Add (new Setter { Property = Label.TextColorProperty, Value = Color.White });
			label.Triggers.Add (labelNotSelectedTrigger);

			grid.Children.Add (label);

			frame.Content = grid;
			return frame;
		}
	}
}
