using SimpleCRM.Service;
using System;
using System.Linq;
using System.Windows.Data;

namespace SimpleCRM.Convert
{
    public class SalerNameConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string reValue = string.Empty;
            // Looks in all salers, so an order keeps its saler's name after the saler is laid off.
            SalerService service = new SalerService();
            // The value must be an int or its text form. An ID with no matching saler row gives an
            // empty string, not null.
            var query = service.GetSalers(string.Empty).Where(item => item.ID == int.Parse(value.ToString()));
            if (query.Any())
            {
                return query.FirstOrDefault().Name;
            }
            return reValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
