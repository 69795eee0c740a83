/*
 * Builds in code the templates for the main page's group rows. Each row is a card with a title and
 * a horizontal, single-row list of items, plus a loading spinner beside the list. Page resources
 * are looked up before application ones. Bindings expect the group object to expose Id, Titulo,
 * Itens, ItemRefresh, RefreshCommand, Refresh and Posicao. The category and continue-watching
 * loaders differ only in whether the Id appears in the title.
 */
using Base.Behaviors;
using Base.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.IPTV.View
{
    public partial class MainPage : Base.Renderer.KeyboardPage
    {
        /// <summary>
        /// Backed by PosicaoProperty, so it starts at 0 and can take part in bindings like any
        /// bindable property.
        /// </summary>
        private int Posicao
        {
            get => (int)GetValue(PosicaoProperty);
            set => SetValue(PosicaoProperty, value);
        }

        public static readonly BindableProperty PosicaoProperty =
            BindableProperty.Create(nameof(Posicao), typeof(int), typeof(MainPage), 0);

        private object ObterRecurso(string chave)
        {
            // A page-level key overrides an application-level one; a key found in neither makes
            // the application dictionary's indexer throw KeyNotFoundException.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }

        /// <summary>
        /// CreateContent runs the factory once, giving a fresh tree whose bindings resolve only
        /// after a BindingContext is set on it.
        /// </summary>
        private object CarregarCategoriaTemplate() => CriarTemplateGrupo().CreateContent();

        private object CarregarContinueAssistindoTemplate() => CriarTemplateGrupo(false).CreateContent();

        private DataTemplate CriarTemplateItem() => new DataTemplate(LoadVideoItemTemplate);

        /// <summary>
        /// Each call returns a new DataTemplate, and its factory builds a new, unshared tree every
        /// time content is created from it.
        /// </summary>
        private DataTemplate CriarTemplateGrupo(bool mostrarId = true)
        {
            return new DataTemplate(() =>
            {
                var raiz = new StackLayout
                {
                    Style = (Style)ObterRecurso("StackLayoutStyle")
                };

                var frame = new Frame
                {
                    Padding = new Thickness(0, 20, 0, 10),
                    BackgroundColor = (Color)ObterRecurso("CorFundo"),
                    BorderColor = (Color)ObterRecurso("BorderColorGrupo"),
                    Style = (Style)ObterRecurso("FrameCardStyle"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var conteudo = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 10
                };

                var titulo = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = (Style)ObterRecurso("LabelBoldStyle"),
                    TextColor = (Color)ObterRecurso("TextColorTexto")
                };

                // The title reads "Id - Titulo"; a group with Id 3 and title "News" shows "3 -
                // News". The continue-watching row shows its title alone.
                var textoFormatado = new FormattedString();
                var spanId = new Span();
                spanId.SetBinding(Span.TextProperty, "Id");
                // spanId is bound in both cases but added to the spans only when the Id is shown.
                if (mostrarId)
                {
                    textoFormatado.Spans.Add(spanId);
                    textoFormatado.Spans.Add(new Span { Text = " - " });
                }
                var spanTitulo = new Span();
                spanTitulo.SetBinding(Span.TextProperty, "Titulo");
                textoFormatado.Spans.Add(spanTitulo);
                titulo.FormattedText = textoFormatado;
                conteudo.Children.Add(titulo);

                var linha = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal
                };

                // With Span 1 and horizontal orientation, items form one row that scrolls sideways
                // inside a fixed 145-unit height; MeasureAllItems sizes each item separately.
                var collectionViewInterna = new CollectionView
                {
                    HeightRequest = 145,
                    ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                    SelectionMode = SelectionMode.None,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                    ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
                    {
                        Span = 1,
                        VerticalItemSpacing = 4
                    },
                    ItemTemplate = CriarTemplateItem()
                };
                collectionViewInterna.SetBinding(ItemsView.ItemsSourceProperty, "Itens");
                // When the number of items left to scroll past reaches ItemRefresh, RefreshCommand
                // is invoked, letting the group load more items into Itens.
                collectionViewInterna.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemRefresh");
                collectionViewInterna.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "RefreshCommand");

                // A new behavior is made per row, so each row's Position is bound to its own
                // group's Posicao.
                var rolagem = new CollectionViewScrollBehavior();
                rolagem.SetBinding(CollectionViewScrollBehavior.PositionProperty, "Posicao");
                collectionViewInterna.Behaviors.Add(rolagem);
                linha.Children.Add(collectionViewInterna);

                var carregando = new ActivityIndicator
                {
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 30,
                    Color = (Color)ObterRecurso("BorderColorSelected")
                };
                // Refresh drives both properties, so the spinner spins only while it is visible
                // and is hidden otherwise.
                carregando.SetBinding(ActivityIndicator.IsRunningProperty, "Refresh");
                carregando.SetBinding(VisualElement.IsVisibleProperty, "Refresh");
                linha.Children.Add(carregando);

                // Assembled bottom-up into raiz, frame, conteudo, then the title and the list row;
                // raiz is what the template returns.
                conteudo.Children.Add(linha);
                frame.Content = conteudo;
                raiz.Children.Add(frame);
                return raiz;
            });
        }
    }
}
