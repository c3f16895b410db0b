/*
 * Extension methods that give the first and last second of a date by formatting its short date in
 * the current culture and parsing it back with a fixed time appended.
 */
using System;

namespace SYLERO.CarManager.ServiceHost.Common.Extension
{
    public static class DateTimeEx
    {
        /// <summary>
        /// 日期转化为时间的开始部分
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime ToStartDateTime(this DateTime value)
        {
            return DateTime.Parse(string.Format("{0} 00:00:00", value.ToShortDateString()));
        }

        /// <summary>
        /// 日期转化为时间的结束部分
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime ToEndDateTime(this DateTime value)
        {
            // Milliseconds stay zero, so a time such as 23:59:59.500 on the same day lies after
            // the returned value.
            return DateTime.Parse(string.Format("{0} 23:59:59", value.ToShortDateString()));
        }
    }
}
