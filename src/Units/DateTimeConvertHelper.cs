/*
 * Formats a date as yyyyMMdd, the date key used in codes.
 */
using System;

namespace SimpleCRM.Units
{
    public class DateTimeConvertHelper
    {
        public static string GetFormatDate(DateTime dt)
        {
            return dt.ToString("yyyyMMdd");
        }
    }
}
