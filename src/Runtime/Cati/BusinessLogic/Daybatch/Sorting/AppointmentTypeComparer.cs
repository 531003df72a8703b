/*
 * Orders appointment types by a fixed rank, from NoAppoint as 1 to DateAndTime as 7, held in a
 * static table that the first constructor call fills. Compare returns the difference of the ranks,
 * so Compare(OnlyDaypart, DateAndTime) is 2 - 7 = -5 and NoAppoint sorts first. A type missing
 * from the table makes Compare throw KeyNotFoundException.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Sorting
{
    public class AppointmentTypeComparer : IComparer<AppointmentType>
    {
        private static readonly Dictionary<AppointmentType, int> AppointmentSortOrder = new Dictionary<AppointmentType, int>();

        public AppointmentTypeComparer()
        {
            if (AppointmentSortOrder.Count == 0)
            {
                AppointmentSortOrder[AppointmentType.NoAppoint] = 1;
                AppointmentSortOrder[AppointmentType.OnlyDaypart] = 2;
                AppointmentSortOrder[AppointmentType.OnlyWeekday] = 3;
                AppointmentSortOrder[AppointmentType.OnlyPeriod] = 4;
                AppointmentSortOrder[AppointmentType.WeekdayAndDaypart] = 5;
                AppointmentSortOrder[AppointmentType.PeriodAndDaypart] = 6;
                AppointmentSortOrder[AppointmentType.DateAndTime] = 7;
            }
        }

        public int Compare(AppointmentType x, AppointmentType y)
        {
            return (AppointmentSortOrder[x] - AppointmentSortOrder[y]);
        }
    }
}
