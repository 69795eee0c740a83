/*
 * Formats a millisecond count for display, clamping negatives to zero: 59000 gives "00:59" and
 * 3725000 gives "1:02:05".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Base.Converters
{
    /// <summary>
    /// Milliseconds as time: "mm:ss", or "h:mm:ss" from one hour on.
    /// </summary>
    public class MilissegundosConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToInt32 accepts any convertible value; a null value converts to 0 and shows "00:00".
            var tempo = TimeSpan.FromMilliseconds(Math.Max(0, System.Convert.ToInt32(value)));
            return tempo.TotalHours >= 1 ? tempo.ToString(@"h\:mm\:ss") : tempo.ToString(@"mm\:ss");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
