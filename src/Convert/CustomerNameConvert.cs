/*
 * Shows a customer's name in place of its ID for one-way binding, looking it up in
 * DictionarysService's cached customer list; ConvertBack always returns null.
 */
using SimpleCRM.Service;
using System;
using System.Linq;
using System.Windows.Data;

namespace SimpleCRM.Convert
{
    public class CustomerNameConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string reValue = string.Empty;
            DictionarysService service = new DictionarysService();
            // The list holds only customers with DELETEFLAG=0, so a deleted customer's ID shows as
            // empty text; a value that is not an integer makes int.Parse throw.
            var query = service.GetAllCustomers().Where(item => item.ID == int.Parse(value.ToString()));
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
