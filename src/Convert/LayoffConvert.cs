/*
 * Turns a saler's layoff flag into display text for one-way binding: the value is parsed as an
 * integer, 1 gives the second label and anything else the first.
 */
using System;
using System.Windows.Data;

namespace SimpleCRM.Convert
{
    public class LayoffConvert: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string reValue = "在职";
            if (int.Parse(value.ToString()) == 1)
            {
                reValue = "离职";
            }

            return reValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
