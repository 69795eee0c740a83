/*
 * SQLite entity that holds an image's bytes, keyed by the image's Url, so each URL maps to one
 * row.
 */
using Base.Helpers;
using Base.ViewModels.Base;
using Xamarin.Forms;
using SQLite;

namespace Aplicativo.IPTV.Models
{
    public class ImagemCachModel
    {
        [PrimaryKey]
        public string Url { get; set; }
        public byte[] Imagem { get; set; }

        public ImagemCachModel()
        {

        }
    }
}
