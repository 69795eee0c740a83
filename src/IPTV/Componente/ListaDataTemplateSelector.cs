/*
 * Chooses a list row template from an IPTVModel's TipoDataTemplate. ContinueAssistindo and
 * Categoria map to their template properties, and any other value returns null.
 */
using Aplicativo.IPTV.Models;
using IPTV.Enum;
using Xamarin.Forms;

namespace IPTV.Componente
{
    public class ListaDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ContinueAssistindoDataTemplate { get; set; }

        public DataTemplate CategoriaDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item must be an IPTVModel; any other object makes this cast throw
            // InvalidCastException.
            var tipo = ((IPTVModel)item).TipoDataTemplate;

            switch (tipo)
            {
                case TipoDataTemplate.ContinueAssistindo:
                    return ContinueAssistindoDataTemplate;
                case TipoDataTemplate.Categoria:
                    return CategoriaDataTemplate;
                default:
                    return null;
            }
        }
    }
}
