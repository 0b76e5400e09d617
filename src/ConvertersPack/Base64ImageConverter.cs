/*
 * Converts a Base64 string from a binding into a WPF BitmapImage for display. It works one way
 * only: ConvertBack throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ConvertersPack
{    
    public class Base64ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-string values give null, so no image is shown.
            string source = value as string;
            if (source == null)
                return null;

            try
            {
                var img = new BitmapImage();
                img.BeginInit();
                img.StreamSource = new System.IO.MemoryStream(System.Convert.FromBase64String(source));
                img.EndInit();

                return img;
            }
            catch (Exception)
            {
                // Text that is not valid Base64 (FormatException) or bytes that are not an image
                // give null instead of an exception surfacing in the binding.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
