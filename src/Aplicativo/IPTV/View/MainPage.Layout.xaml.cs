using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IPTV.Componente;
using Base.Renderer;

namespace Aplicativo.IPTV.View
{
    public partial class MainPage : KeyboardPage
    {
        private MainPage page;
        private SearchBar searchBar;
        private CollectionView collectionView;

        /// <summary>
        /// Resources are added first because views built later read them back by key.
        /// </summary>
        private void InitializeComponent()
        {
            page = this;
            collectionView = new CollectionView();
            searchBar = new SearchBar();
            var recursosApp = Application.Current.Resources;

            #region 1-Style
            page.BackgroundColor = Color.FromRgb(72, 103, 132);
            page.Resources.Add("TextColorTexto", Color.White);
            page.Resources.Add("TextColorTextoPopUp", Color.Black);
            page.Resources.Add("BorderColorSelected", Color.FromRgb(230, 138, 0));
            page.Resources.Add("BorderColorGrupo", Color.FromRgb(81, 116, 148));
            page.Resources.Add("CorFundo", Color.FromRgb(72, 103, 132));
            page.Resources.Add("ImagemConverter", new Base.Converters.ImagemConverter());
            page.Resources.Add("ImagemUriConverter", new Base.Converters.ImagemUriConverter());
            page.Resources.Add("ImageSourceConverter", new Base.Converters.ImageSourceConverter());
            var inverterConverter = new Base.Converters.NegateBooleanConverter();
            page.Resources.Add("Inverter", inverterConverter);

            #region frame-style

            var frameStyle = new Style(typeof(Frame))
            {
                Setters =
                    {
                        new Setter { Property = Frame.CornerRadiusProperty, Value = 1f },
                        new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0) },
                        new Setter { Property = Frame.BorderColorProperty, Value = Color.Transparent },
                        new Setter { Property = Frame.HasShadowProperty, Value = true },
                        new Setter { Property = Frame.PaddingProperty, Value = new Thickness(1) },
                        new Setter { Property = Frame.IsClippedToBoundsProperty, Value = true },
                    }
            };
            page.Resources.Add("FrameStyle", frameStyle);
            #endregion

            #region grid-style

            var gridStyle = new Style(typeof(Grid))
            {
                Setters =
                    {
                        new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
                        new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                        new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0) },
                        new Setter { Property = Frame.IsClippedToBoundsProperty, Value = true },
                    }
            };
            page.Resources.Add("GridStyle", gridStyle);
            #endregion

            #region template
            var continueAssistindoTemplate = new DataTemplate(CarregarContinueAssistindoTemplate);
            page.Resources.Add("ContinueAssistindoDataTemplate", continueAssistindoTemplate);
            var categoriaTemplate = new DataTemplate(CarregarCategoriaTemplate);
            page.Resources.Add("CategoriaDataTemplate", categoriaTemplate);
            var listaSelector = new ListaDataTemplateSelector
            {
                CategoriaDataTemplate = categoriaTemplate,
                ContinueAssistindoDataTemplate = continueAssistindoTemplate
            };
            page.Resources.Add("ListaDataTemplateSelector", listaSelector);
            #endregion
            #endregion
            #region AnuncioOverlay
            var conteudo = new AbsoluteLayout();
            var stackPrincipal = new StackLayout();
            stackPrincipal.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            stackPrincipal.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            var AnuncioView = new StackLayout();
            AnuncioView.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleAnuncioHeader");
            AnuncioView.SetValue(StackLayout.SpacingProperty, 0d);
            var anuncio = new ContentView
            {
                ControlTemplate = (ControlTemplate)recursosApp["AdControlTemplate"]
            };
            AnuncioView.Children.Add(anuncio);
            stackPrincipal.Children.Add(AnuncioView);
            #endregion

            #region ListaiTv
            var RefreshView = new RefreshView();
            RefreshView.SetBinding(RefreshView.CommandProperty, "RefreshingCommand");
            RefreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            RefreshView.SetBinding(VisualElement.IsVisibleProperty, new Binding() { Path = "ListaIsVisible", Converter = inverterConverter });
            RefreshView.RefreshColor = (Color)page.Resources["BorderColorSelected"];

            var stackIptv = new StackLayout();
            stackIptv.SetValue(StackLayout.SpacingProperty, 0d);

            collectionView.SetValue(StructuredItemsView.ItemSizingStrategyProperty, ItemSizingStrategy.MeasureAllItems);
            collectionView.ItemTemplate = listaSelector;
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, "Lista");
            collectionView.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemRefresh");
            collectionView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "RefreshCommand");

            collectionView.SelectionMode = SelectionMode.None;
            collectionView.VerticalOptions = LayoutOptions.StartAndExpand;
            collectionView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;

            var layoutLista = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 1, VerticalItemSpacing = 4 };
            collectionView.SetValue(StructuredItemsView.ItemsLayoutProperty, layoutLista);
            var rolagem = new Base.Behaviors.CollectionViewScrollBehavior();
            rolagem.SetBinding(Base.Behaviors.CollectionViewScrollBehavior.PositionProperty, new Binding { Path = "Posicao" });
            collectionView.Behaviors.Add(rolagem);
            stackIptv.Children.Add(collectionView);

            var ActivityIndicator = new ActivityIndicator
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            ActivityIndicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, "Refresh");
            ActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, "Refresh");
            ActivityIndicator.WidthRequest = 30d;
            ActivityIndicator.Color = (Color)page.Resources["BorderColorSelected"];

            stackIptv.Children.Add(ActivityIndicator);

            RefreshView.Content = stackIptv;
            stackPrincipal.Children.Add(RefreshView);
            conteudo.Children.Add(stackPrincipal);
            #endregion

            #region PopupUrl
            var urlOverlay = new ContentView();
            urlOverlay.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(20, 80, 20, 80));
            urlOverlay.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            urlOverlay.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
            urlOverlay.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            urlOverlay.SetBinding(VisualElement.IsVisibleProperty, "ListaIsVisible");

            var tapImagem = new TapGestureRecognizer();
            tapImagem.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "BindingContext.FecharUrlCommand", Source = page, Mode = BindingMode.Default });
            urlOverlay.GestureRecognizers.Add(tapImagem);

            var layoutOuter = new Xamarin.Forms.Grid
            {
                Padding = new Thickness(20, 20, 20, 10),
                BackgroundColor = Color.White,
                RowSpacing = 10,
                RowDefinitions =
                                        {
                                            new RowDefinition { Height = GridLength.Auto },
                                            new RowDefinition { Height = GridLength.Auto },
                                            new RowDefinition { Height = GridLength.Star },
                                            new RowDefinition { Height = GridLength.Auto }
                                        }
            };


            var tapPopup = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            layoutOuter.GestureRecognizers.Add(tapPopup);

            var tituloUrl = new Label
            {
                Margin = new Thickness(0, 0, 0, -5),
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)recursosApp["LabelBoldStyle"],
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start,
            };
            tituloUrl.SetBinding(Label.TextProperty, new Binding { Path = "UrlIptv", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });

            layoutOuter.Children.Add(tituloUrl, 0, 0);

            var separador = new BoxView { BackgroundColor = (Color)recursosApp["CorPrincipal"], HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, };
            separador.SetValue(Grid.RowProperty, 1);
            layoutOuter.Children.Add(separador, 0, 1);

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 10,
                Style = (Style)recursosApp["StackLayoutStyle"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var urlEntry = new EntryTransparente
            {
                Margin = new Thickness(15, 0, 15, 0),
                ReturnType = ReturnType.Done,
                Style = (Style)recursosApp["EntryStyle"],
            };
            urlEntry.SetBinding(Entry.PlaceholderProperty, new Binding { Path = "UrlLink", Source = Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
            urlEntry.SetBinding(Entry.TextProperty, new Binding { Path = "Url" });

            var passoBackground = new Frame()
            {
                BackgroundColor = Color.FromRgb(239, 242, 246),
                Style = frameStyle,
                Content = urlEntry,
            };
            stack.Children.Add(passoBackground);

            var passosScroll = new ScrollView
            {
                Style = (Style)recursosApp["StackLayoutStyle"],
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            };

            var passosStack = new Grid()
            {
                Style = gridStyle,
                RowDefinitions =
                                        {
                                            new RowDefinition { Height = GridLength.Star },
                                            new RowDefinition { Height = GridLength.Auto },
                                            new RowDefinition { Height = GridLength.Auto }
                                        }
            };

            Span SpanTraduzido(string caminho)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, new Binding { Path = caminho, Source = Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
                return span;
            }

            var semUrl = new Label();
            semUrl.SetValue(Grid.RowProperty, 0);
            semUrl.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(0, 10, 0, 10));
            semUrl.SetBinding(Label.IsVisibleProperty, new Binding { Path = "SemUrlIsVisible", Converter = inverterConverter, Mode = BindingMode.Default });
            passosStack.Children.Add(semUrl);

            var TituloPassos = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = (double)recursosApp["FontSizeLargeValue"],
                TextColor = (Color)page.Resources["TextColorTextoPopUp"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            TituloPassos.SetBinding(Label.IsVisibleProperty, new Binding { Path = "SemUrlIsVisible", Mode = BindingMode.Default });

            TituloPassos.SetValue(Grid.RowProperty, 0);
            TituloPassos.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(0, 0, 0, 10));
            var tituloFormatado = new FormattedString();
            tituloFormatado.Spans.Add(SpanTraduzido("TituloPasso1"));
            tituloFormatado.Spans.Add(new Span { Text = " " });
            tituloFormatado.Spans.Add(SpanTraduzido("TituloPasso2"));

            TituloPassos.FormattedText = tituloFormatado;
            passosStack.Children.Add(TituloPassos);

            var Texto = new Label
            {
                Style = (Style)recursosApp["LabelBoldStyle"],
                FontSize = (double)recursosApp["FontSizeLargeValue"],
                TextColor = (Color)page.Resources["TextColorTextoPopUp"],
                LineBreakMode = LineBreakMode.WordWrap,
            };
            Texto.SetBinding(Label.TextProperty, new Binding { Path = "TituloPasso3", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });

            Texto.SetValue(Grid.RowProperty, 1);
            passosStack.Children.Add(Texto);
            var Detalhes = new Label
            {
                Style = (Style)recursosApp["LabelBoldStyle"],
                FontSize = (double)recursosApp["FontSizeLargeValue"],
                TextColor = (Color)page.Resources["TextColorTextoPopUp"],
                LineBreakMode = LineBreakMode.WordWrap,
            };
            var passosFormatados = new FormattedString();
            passosFormatados.Spans.Add(new Span { Text = "1.  ", FontAttributes = FontAttributes.Bold });
            passosFormatados.Spans.Add(SpanTraduzido("Passo1"));
            passosFormatados.Spans.Add(new Span { Text = Environment.NewLine });
            passosFormatados.Spans.Add(new Span { Text = Environment.NewLine });
            passosFormatados.Spans.Add(new Span { Text = "2.  ", FontAttributes = FontAttributes.Bold });
            passosFormatados.Spans.Add(SpanTraduzido("Passo3"));
            passosFormatados.Spans.Add(new Span { Text = Environment.NewLine });
            passosFormatados.Spans.Add(new Span { Text = Environment.NewLine });
            passosFormatados.Spans.Add(new Span { Text = "3.  ", FontAttributes = FontAttributes.Bold });
            passosFormatados.Spans.Add(SpanTraduzido("Passo4"));
            Detalhes.FormattedText = passosFormatados;

            Detalhes.SetValue(Grid.RowProperty, 2);
            passosStack.Children.Add(Detalhes);

            passosScroll.Content = passosStack;

            stack.Children.Add(passosScroll);

            layoutOuter.Children.Add(stack, 0, 2);

            var fecharurl = new Button
            {
                Style = (Style)recursosApp["ButtonStyle"],
                Text = "OK",
                VerticalOptions = LayoutOptions.End,
            };
            fecharurl.SetBinding(Button.CommandProperty, new Binding { Path = "UrlCommand", Mode = BindingMode.Default });
            fecharurl.HorizontalOptions = LayoutOptions.FillAndExpand;

            layoutOuter.Children.Add(fecharurl, 0, 3);

            urlOverlay.Content = layoutOuter;
            conteudo.Children.Add(urlOverlay);
            page.Content = conteudo;
            #endregion
            #region Localizar
            searchBar.Margin = new Thickness(0, 0, 5, 0);
            searchBar.BackgroundColor = Color.Transparent;
            searchBar.CancelButtonColor = Color.White;
            searchBar.SetBinding(SearchBar.PlaceholderProperty, new Binding { Path = "PesquisarCanais", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
            searchBar.PlaceholderColor = Color.White;
            searchBar.SetBinding(SearchBar.SearchCommandProperty, "PesquisarCommand");
            searchBar.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding { Path = "Text", Source = searchBar });

            searchBar.Style = (Style)recursosApp["SearchBarStyle"];
            searchBar.SetBinding(SearchBar.TextProperty, "Canal");
            searchBar.TextColor = Color.White;
            NavigationPage.SetTitleView(page, searchBar);
            #endregion
            #region OpcoesMenu
            var urlMenu = new ToolbarItem();
            urlMenu.SetBinding(ToolbarItem.CommandProperty, "MostrarUrlCommand");
            urlMenu.Order = ToolbarItemOrder.Secondary;
            urlMenu.SetBinding(ToolbarItem.TextProperty, new Binding { Path = "UrlIptv", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
            page.ToolbarItems.Add(urlMenu);
            
            var Sincronizar = new ToolbarItem();
            Sincronizar.SetBinding(ToolbarItem.CommandProperty, "SincronizarCommand");
            Sincronizar.Order = ToolbarItemOrder.Secondary;
            Sincronizar.SetBinding(ToolbarItem.TextProperty, new Binding { Path = "Sincronizar", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
            page.ToolbarItems.Add(Sincronizar);
            var Avaliar = new ToolbarItem();
            Avaliar.SetBinding(ToolbarItem.CommandProperty, "AvaliarCommand");
            Avaliar.Order = ToolbarItemOrder.Secondary;
            Avaliar.SetBinding(ToolbarItem.TextProperty, new Binding { Path = "AvalieNos", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
            page.ToolbarItems.Add(Avaliar);
            var sairMenu = new ToolbarItem();
            sairMenu.SetBinding(ToolbarItem.CommandProperty, "SairCommand");
            sairMenu.Order = ToolbarItemOrder.Secondary;
            sairMenu.SetBinding(ToolbarItem.TextProperty, new Binding { Path = "Sair", Source = Aplicativo.IPTV.Tradutor.TradutorModel.Current, Mode = BindingMode.Default });
            page.ToolbarItems.Add(sairMenu);
            #endregion
        }
    }
}
