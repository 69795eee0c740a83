/*
 * Three one-way converters for image bindings: raw bytes, a web address and a file name each
 * become an ImageSource. Anything else, including null or blank text, becomes null, and
 * ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace Base.Converters
{
    /// <summary>
    /// Image bytes as an ImageSource.
    /// </summary>
    public class ImagemConverter : IValueConverter
    {
        /// <summary>
        /// The factory wraps the same byte array in a new MemoryStream each time it runs, so each
        /// read starts at the first byte.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is byte[] bytes ? ImageSource.FromStream(() => new MemoryStream(bytes)) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    /// <summary>
    /// An image address as a cached UriImageSource.
    /// </summary>
    public class ImagemUriConverter : IValueConverter
    {
        /// <summary>
        /// The text must be an absolute URI, since the Uri constructor throws on a relative one;
        /// CachingEnabled lets a loaded image be reused instead of fetched again.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => string.IsNullOrWhiteSpace(value as string) ? null : new UriImageSource { Uri = new Uri((string)value), CachingEnabled = true };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    /// <summary>
    /// A file name or address as an ImageSource.
    /// </summary>
    public class ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => string.IsNullOrWhiteSpace(value as string) ? null : ImageSource.FromFile((string)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
