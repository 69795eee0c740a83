/*
 * Builds in code the visual tree for one list item: a bordered frame holding a grid with an image
 * area above a caption label, all bound to the item's properties. Resources come first from the
 * parent elements in parentValues and then from the application dictionary. The tap command is
 * found by name through those parents' name scopes. Paired triggers on IsSelected switch the
 * border and text colours.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Aplicativo.IPTV.View
{
	public partial class MainPage : global::Base.Renderer.KeyboardPage
	{
		private sealed partial class ItemTemplateScope
		{
			internal sealed partial class ItemTemplateLoader
			{
				/// <summary>
				/// Starts empty, so until it is filled, Recurso reads only application resources
				/// and Referencia returns null.
				/// </summary>
				private object[] parentValues = new object[0];

				internal object LoadDataTemplate()
				{
					var frame = new Frame();
					var grid = new Grid();
					var imageOverlay = new AbsoluteLayout();
					var loadingIndicator = new ActivityIndicator();
					var image = new CachedImage();
					var label = new Label();

					var namescope = new NameScope();
					// Each call creates a fresh name scope on the new frame, so the name "image"
					// is registered once per built item.
					NameScope.SetNameScope(frame, namescope);
					((INameScope)namescope).RegisterName("image", image);
					if (image.StyleId == null)
						image.StyleId = "image";

					frame.BackgroundColor = (Color)Recurso("CorFundo");
					frame.Style = (Style)Recurso("FrameStyle");

					// One trigger sets the highlight for True and its partner below sets
					// Transparent for False, so a deselected item loses its border colour.
					var frameSelecionado = new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("IsSelected"),
						Value = "True"
					};
					frameSelecionado.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Recurso("BorderColorSelected") });
					frame.Triggers.Add(frameSelecionado);

					var frameNaoSelecionado = new DataTrigger(typeof(Frame))
					{
						Binding = new Binding("IsSelected"),
						Value = "False"
					};
					frameNaoSelecionado.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.Transparent });
					frame.Triggers.Add(frameNaoSelecionado);

					grid.Padding = new Thickness(10, 10, 10, 10);
					grid.Style = (Style)Recurso("GridStyle");
					grid.RowDefinitions.Add(new RowDefinition { Height = 90 });
					grid.RowDefinitions.Add(new RowDefinition { Height = 35 });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });

					var tapGestureRecognizer = new TapGestureRecognizer();
					// The command is read from the BindingContext of the element named "page", and
					// the parameter is the item itself ("."), so the page's VerVideoCommand
					// receives the tapped item.
					tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.VerVideoCommand", source: Referencia("page")));
					tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
					tapGestureRecognizer.NumberOfTapsRequired = 1;
					grid.GestureRecognizers.Add(tapGestureRecognizer);

					Grid.SetRow(imageOverlay, 0);
					Grid.SetColumn(imageOverlay, 0);
					// When SemImagem is True, the image area gets a light grey background at half
					// opacity.
					var semImagem = new DataTrigger(typeof(AbsoluteLayout))
					{
						Binding = new Binding("SemImagem"),
						Value = "True"
					};
					semImagem.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#f2f2f2") });
					semImagem.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
					imageOverlay.Triggers.Add(semImagem);

					// The position is proportional and the size absolute, so 0.5, 0.5 centres a 25
					// by 25 indicator in the overlay.
					AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.5, 0.5, 25, 25));
					AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.PositionProportional);
					// Bound to the CachedImage's own IsLoading, so the spinner runs only while
					// that image loads.
					loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading", source: image));
					loadingIndicator.Color = (Color)Recurso("BorderColorSelected");
					imageOverlay.Children.Add(loadingIndicator);

					// With AbsoluteLayoutFlags.All, the bounds 0, 0, 1, 1 stretch the image over
					// the whole overlay.
					AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));
					AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
					image.Aspect = Aspect.AspectFill;
					image.CacheDuration = TimeSpan.FromDays(7);
					image.HeightRequest = 90;
					image.SetBinding(CachedImage.SourceProperty, new Binding("Imagem"));
					imageOverlay.Children.Add(image);
					grid.Children.Add(imageOverlay);

					Grid.SetRow(label, 1);
					Grid.SetColumn(label, 0);
					label.LineBreakMode = LineBreakMode.CharacterWrap;
					label.MaxLines = 3;
					label.Style = (Style)Recurso("LabelStyle");
					label.TextColor = (Color)Recurso("TextColorTexto");

					// The caption reads Id, a dash, then Nome; for example, Id 12 and Nome "News"
					// show "12 - News", wrapped by character up to three lines.
					var formattedString = new FormattedString();
					var spanId = new Span();
					spanId.SetBinding(Span.TextProperty, new Binding("Id"));
					formattedString.Spans.Add(spanId);
					formattedString.Spans.Add(new Span { Text = " - " });
					var spanNome = new Span();
					spanNome.SetBinding(Span.TextProperty, new Binding("Nome"));
					formattedString.Spans.Add(spanNome);
					label.FormattedText = formattedString;

					var labelSelecionado = new DataTrigger(typeof(Label))
					{
						Binding = new Binding("IsSelected"),
						Value = "True"
					};
					labelSelecionado.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Recurso("BorderColorSelected") });
					label.Triggers.Add(labelSelecionado);

					var labelNaoSelecionado = new DataTrigger(typeof(Label))
					{
						Binding = new Binding("IsSelected"),
						Value = "False"
					};
					labelNaoSelecionado.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
					label.Triggers.Add(labelNaoSelecionado);

					grid.Children.Add(label);
					frame.Content = grid;
					return frame;
				}

				/// <summary>
				/// Returns the value from the first parent in array order whose Resources hold the
				/// key; otherwise it falls back to the application dictionary's indexer without
				/// checking for the key.
				/// </summary>
				private object Recurso(string chave)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(chave, out var valor))
							return valor;
					}
					return Application.Current.Resources[chave];
				}

				/// <summary>
				/// Checks each parent's name scope in array order and returns the first element
				/// found under that name, or null if none match.
				/// </summary>
				private object Referencia(string nome)
				{
					foreach (var parent in parentValues)
					{
						var escopo = parent is BindableObject bindable ? NameScope.GetNameScope(bindable) : null;
						var encontrado = escopo?.FindByName(nome);
						if (encontrado != null)
							return encontrado;
					}
					return null;
				}
			}
		}
	}
}
