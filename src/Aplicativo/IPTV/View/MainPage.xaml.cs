/*
 * Drives remote-key navigation over a two-level list held by the view model: groups (IPTVModel)
 * each holding channels (M3u). Up and Down move the view model's Posicao between groups, clearing
 * all selections first and then selecting the new group's first channel. Left and Right move that
 * group's own Posicao between its channels. Enter plays the selected channel through
 * VerVideoCommand. The view model is captured when the binding context changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Aplicativo.IPTV.ViewModels;
using Aplicativo.IPTV.Models;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Aplicativo.IPTV.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : Base.Renderer.KeyboardPage
	{
		MainViewModel MainViewModel;

		public MainPage()
		{
			InitializeComponent();
			// Until the binding context is set, MainViewModel stays null, which OnKeyCommand
			// checks before using it.
			BindingContextChanged += MainPage_BindingContextChanged;
		}

		void MainPage_BindingContextChanged(object sender, EventArgs e)
		{
			MainViewModel = (MainViewModel)BindingContext;
			// Lets the view model move focus back to this page, then chains to the page's own
			// FocusPage hook.
			MainViewModel.FocusPage = () => {
				Focus();
				FocusPage?.Invoke();
			};
		}

		public override void OnKeyCommand(KeyCommand command)
		{
			try
			{
				// With no groups loaded the keys do nothing here, but the base handler at the end
				// still runs.
				if (MainViewModel != null && MainViewModel.Lista != null && MainViewModel.Lista.Count > 0)
				{
					switch (command)
					{
						case KeyCommand.Down:
							LimparSelecao();
							ScrollToPrincipal(false);
							break;
						case KeyCommand.Up:
							LimparSelecao();
							ScrollToPrincipal(true);
							break;
						case KeyCommand.Right:
							// Left and Right keep the group selection and move only within the
							// current group.
							ScrollToInterno(false);
							break;
						case KeyCommand.Left:
							ScrollToInterno(true);
							break;
						case KeyCommand.Enter:

							// Nothing plays unless both a group and one of its channels are
							// flagged as selected.
							IPTVModel resultado = MainViewModel.Lista.Where(a => a.IsSelected).FirstOrDefault();

							if (resultado != null)
							{
								// pegar o atual
								M3u canalSelecionado = resultado.Itens.Where(a => a.IsSelected).FirstOrDefault();

								if (canalSelecionado != null)
								{
									MainViewModel.VerVideoCommand?.Execute(canalSelecionado);
								}
							}
							break;
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged and swallowed so that the base handler still receives the
				// command.
				Console.WriteLine(e.Message);
			}
			base.OnKeyCommand(command);
		}
		private void LimparSelecao()
		{
			MainViewModel.Lista.ForEach(a =>
			{
				a.IsSelected = false;
				// Resetting each group's Posicao makes Left and Right start from channel 0, which
				// is the channel ScrollToPrincipal selects.
				a.Posicao = 0;
				a.Itens.ForEach(b =>
				{
					b.IsSelected = false;
				});
			});
		}

		void ScrollToPrincipal(bool up)
		{
			int posicao = MainViewModel.Posicao;

			// The view model's Posicao is shared by both keys: Up passes up=true and decrements
			// it, moving selection toward index 0; Down increments it.
			if (up)
				posicao--;
			else
				posicao++;

			// Clamped to 0..Count-1, so with 5 groups, Up at 0 stays 0 and Down at 4 stays 4.
			if (posicao <= 0)
				posicao = 0;

			if (posicao >= MainViewModel.Lista.Count)
				posicao = MainViewModel.Lista.Count - 1;

			MainViewModel.Posicao = posicao;

			IPTVModel resultado = MainViewModel.Lista[MainViewModel.Posicao];

			if (resultado != null)
			{
				resultado.IsSelected = true;

				M3u filho = resultado.Itens.FirstOrDefault();

				if (filho != null)
				{
					filho.IsSelected = true;
				}
			}
		}

		void ScrollToInterno(bool left)
		{
			IPTVModel principal = MainViewModel.Lista[MainViewModel.Posicao];
			
			if (principal.Itens != null && principal.Itens.Count > 0)
			{
				// Only channel flags are cleared, in every group, so the group highlight stays.
				MainViewModel.Lista.ForEach(a =>
				{
					a.Itens.ForEach(b =>
					{
						b.IsSelected = false;
					});
				});



				int posicao = principal.Posicao;

				if (left)
					posicao--;
				else
					posicao++;

				// With 3 channels and Posicao 2, Right gives 3, which is clamped back to 2.
				if (posicao <= 0)
					posicao = 0;

				if (posicao >= principal.Itens.Count)
					posicao = principal.Itens.Count - 1;

				M3u resultado = principal.Itens[posicao];

				if (resultado != null)
				{
					principal.Posicao = posicao;
					resultado.IsSelected = true;
				}
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// The first Back press only hides the visible list and consumes the event. A later
			// press resets AtualizarListaSqlite and falls through to the default handling.
			if(MainViewModel.ListaIsVisible)
            {
				MainViewModel.ListaIsVisible = false;
				return true;
            }
			MainViewModel.AtualizarListaSqlite = false;
			return base.OnBackButtonPressed();
		}
	}
}
