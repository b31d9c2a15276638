/*
 * Calendar helpers that return month and quarter boundaries for a given DateTime. The month
 * helpers keep the input's time of day exactly; the quarter helpers keep it to the second.
 */
using System;

namespace SimpleCRM.Units
{
    public class DateTimeHelper
    {
        public static DateTime FirstDayOfMonth(DateTime datetime)
        {
            return datetime.AddDays(1 - datetime.Day);
        }
        public static DateTime LastDayOfMonth(DateTime datetime)
        {
            // Day 1, forward one month, back one day: for the 15th of a 30-day month, this gives
            // the 1st of the next month minus one day, which is the 30th.
            DateTime firstDayOfMonth = datetime.AddDays(1 - datetime.Day);
            firstDayOfMonth = firstDayOfMonth.AddMonths(1);
            return firstDayOfMonth.AddDays(-1);
        }
        public static DateTime FirstDayOfPreviousMonth(DateTime datetime)
        {
            return datetime.AddDays(1 - datetime.Day).AddMonths(-1);
        }
        public static DateTime LastDayOfPreviousMonth(DateTime datetime)
        {
            // The day before the first of the input's month.
            return datetime.AddDays(1 - datetime.Day).AddDays(-1);
        }

        public static DateTime FirstDayOfNextMonth(DateTime datetime)
        {
            return DateTimeHelper.FirstDayOfMonth(datetime.AddMonths(1));
        }

        /// <summary>
        /// 获取指定时期所处的季度第一天
        /// </summary>
        /// <param name="target">指定时间</param>
        /// <returns></returns>
        public static DateTime ToFirstDayOfSeason(DateTime target)
        {
            int month = target.Month;
            // Month 5: 5%3 is 2, so srt is 5-2+1 = 4 (April). Month 6: 6%3 is 0, so srt is 6-3+1 =
            // 4.
            int srt = month - ((month % 3 == 0) ? 3 : month % 3) + 1;
            target = target.AddMonths(srt - month);
            // Round-tripping through text sets the day to 1 and keeps hours, minutes and seconds,
            // but drops fractions of a second.
            return DateTime.Parse(target.ToString("yyyy-MM-01\u00A0HH:mm:ss"));
        }

        /// <summary>
        /// 获取指定时期所处的季度最后一天
        /// </summary>
        /// <param name="target">指定时间</param>
        /// <returns></returns>
        public static DateTime ToLastDayOfSeason(DateTime target)
        {
            int month = target.Month;
            // Month 5: srt is 5-2+3 = 6 (June). The result is the 1st of July minus one day, which
            // is June 30.
            int srt = month - ((month % 3 == 0) ? 3 : month % 3) + 3;
            target = target.AddMonths(srt - month);
            DateTime dateTime = target.AddMonths(1);
            dateTime = DateTime.Parse(dateTime.ToString("yyyy-MM-01\u00A0HH:mm:ss"));
            return dateTime.AddDays(-1);
        }
    }
}
