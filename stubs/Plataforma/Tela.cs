// Stand-in for the Android screen: writes the page shown as text, with what its view model holds.
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Plataforma
{
    public static class Tela
    {
        public static string Descrever(Page pagina)
        {
            var texto = new StringBuilder();
            texto.AppendLine($"== {pagina.GetType().Name} ==");
            if (pagina.ToolbarItems.Count > 0)
                texto.AppendLine("menu: " + string.Join(" | ", pagina.ToolbarItems.Select(t => t.Text)));
            if (NavigationPage.GetTitleView(pagina) is SearchBar busca)
                texto.AppendLine($"[{busca.Placeholder}] {busca.Text}");
            if (pagina is ContentPage conteudo)
                Elemento(conteudo.Content, texto);

            var contexto = pagina.BindingContext;
            if (contexto != null)
            {
                texto.AppendLine($"-- {contexto.GetType().Name} --");
                foreach (var propriedade in contexto.GetType().GetProperties())
                {
                    var valor = propriedade.GetValue(contexto);
                    if (propriedade.PropertyType == typeof(string) || valor is ValueType)
                        texto.AppendLine($"{propriedade.Name}={valor}");
                    else if (valor is IEnumerable lista)
                    {
                        if (propriedade.PropertyType.Name.StartsWith("ObservableCollection"))
                            Lista(propriedade.Name, lista, "", texto);
                    }
                    else if (valor != null && !(valor is Delegate) && !(valor is System.Windows.Input.ICommand))
                        texto.AppendLine($"{propriedade.Name}: {Item(valor)}");
                }
            }
            return texto.ToString();
        }

        private static void Elemento(Element elemento, StringBuilder texto)
        {
            if (elemento == null || elemento is VisualElement visual && !visual.IsVisible)
                return;
            switch (elemento)
            {
                case Label label:
                    var valor = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(valor))
                        texto.AppendLine(valor);
                    break;
                case Entry entry:
                    texto.AppendLine($"[{entry.Placeholder}] {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}");
                    break;
                case Button button:
                    texto.AppendLine($"<{button.Text}>");
                    break;
            }
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                Elemento(filho, texto);
        }

        private static void Lista(string nome, IEnumerable lista, string recuo, StringBuilder texto)
        {
            var itens = lista.Cast<object>().ToList();
            texto.AppendLine($"{recuo}{nome} ({itens.Count}):");
            foreach (var item in itens)
            {
                texto.AppendLine($"{recuo}  {Item(item)}");
                if (item.GetType().GetProperty("Itens")?.GetValue(item) is IEnumerable filhos)
                    Lista("Itens", filhos, recuo + "    ", texto);
            }
        }

        private static string Item(object item)
        {
            string Valor(string nome) => item.GetType().GetProperty(nome)?.GetValue(item)?.ToString();
            var selecionado = Valor("IsSelected") == "True" ? "> " : "";
            return $"{selecionado}{Valor("Id")} - {Valor("Titulo") ?? Valor("Nome") ?? item.ToString()}";
        }
    }
}
