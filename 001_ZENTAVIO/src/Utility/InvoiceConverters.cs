using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ZENTAVIO.Utility
{
    /// <summary>
    /// Row number of the DataGridRow the cell sits in, counting from 1.
    /// </summary>
    public class IndexToRowNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DataGridRow row ? (row.GetIndex() + 1).ToString() : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Binding.DoNothing;
    }

    /// <summary>
    /// IsValid of an invoice read from Excel: "Yes" green, "No" red, not yet validated gray.
    /// </summary>
    public class ValidityToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value as string == "Yes" ? Brushes.Green : value as string == "No" ? Brushes.Red : Brushes.LightGray;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Binding.DoNothing;
    }

    /// <summary>
    /// Insr code shown as text in the invoice list: 1 (the entry form's article 9 checkbox) as its
    /// name, an empty value or 0 as nothing, any other code as it is.
    /// </summary>
    public class InsrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value?.ToString() switch { null or "" or "0" => string.Empty, "1" => "موضوع ماده ۹", var code => code };

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Binding.DoNothing;
    }
}
