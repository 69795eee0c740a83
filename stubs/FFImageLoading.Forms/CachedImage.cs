// Stand-in for FFImageLoading.Forms.CachedImage, the image package's cached image view, which no
// registry serves here: an Image with the members the app uses. Nothing is downloaded or cached.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(
            nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage), null);

        /// <summary>
        /// In XAML a number of days.
        /// </summary>
        [TypeConverter(typeof(DiasConverter))]
        public TimeSpan? CacheDuration
        {
            get => (TimeSpan?)GetValue(CacheDurationProperty);
            set => SetValue(CacheDurationProperty, value);
        }

        public class DiasConverter : TypeConverter
        {
            public override object ConvertFromInvariantString(string value)
                => TimeSpan.FromDays(double.Parse(value, CultureInfo.InvariantCulture));
        }
    }
}
