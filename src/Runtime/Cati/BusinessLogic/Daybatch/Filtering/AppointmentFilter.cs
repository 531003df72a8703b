/*
 * Decides whether a case's appointment lets it into the daybatch for the chosen day, returning
 * Inclusion or a reason code. The appointment's start and end times are first placed on the
 * daybatch day. A switch on the appointment type then compares the appointment's weekdays, its
 * dates or the case end date with that day.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    /// <summary>
    /// This daybatch filter function determines whether the appointment is possible for the daybatch day.
    /// </summary>
    public class AppointmentFilter : DaybatchFilter
    {
        public AppointmentFilter(IDaybatchCreator daybatch)
            : base(daybatch)
        {
        }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            var catiAppType = catiCase.GetAppointmentType();
            // Inclusion is the default, so NoAppoint and any type the switch does not list pass.
            var filterResult = DaybatchFilterResult.Inclusion;

            var timeZoneHelper = new TimeZoneHelper(Daybatch.Specification.TimeZoneCollection);

            // Only the time of day is taken from the appointment fields, and the date comes from
            // the daybatch day.
            var tmpDate = Daybatch.Day.Date.ActualDate.Date;
            var appTStart = tmpDate.Add(catiCase.CatiMana.CatiAppoint.TimeStart.TimeOfDay);
            tmpDate = Daybatch.Day.Date.ActualDate.Date;
            var appTEnd = tmpDate.Add(catiCase.CatiMana.CatiAppoint.TimeEnd.TimeOfDay);

            timeZoneHelper.ConvertToCatiTime(appTStart, catiCase.GetTimeZoneCode());
            timeZoneHelper.ConvertToCatiTime(appTEnd, catiCase.GetTimeZoneCode());
            var weekDay = Daybatch.DayChoiceWeekday;

            switch (catiAppType)
            {
                case AppointmentType.NoAppoint:
                    filterResult = DaybatchFilterResult.Inclusion;
                    break;
                case AppointmentType.OnlyDaypart:
                    // Compares day numbers. With DayChoice 100 and a case end date of 98, the
                    // chosen day is past the case's last call date and the case is excluded; on
                    // day 98 it passes.
                    if (Daybatch.DayChoice > catiCase.GetEndDate().JulianNumber){
                        filterResult = DaybatchFilterResult.WrongDayPart;
                    }
                    break;
                case AppointmentType.OnlyWeekday:
                    if (!catiCase.CatiMana.CatiAppoint.WeekDays.Contains(weekDay))
                    {
                        if (!catiCase.CatiMana.CatiAppoint.WeekDays.Contains(weekDay) &&
                            Daybatch.Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(Daybatch.DayChoice, catiCase.GetEndDate().JulianNumber, catiCase.CatiMana.CatiAppoint.WeekDays) == 0)
                        {
                            // No preference day with an allowed weekday remains before the case
                            // end date, so the case stays included instead of waiting.
                            break;
                        }
                        filterResult = DaybatchFilterResult.WrongWeekDay;
                    }
                    break;
                case AppointmentType.WeekdayAndDaypart:
                    if (!catiCase.CatiMana.CatiAppoint.WeekDays.Contains(weekDay))
                    {
                        if (!catiCase.CatiMana.CatiAppoint.WeekDays.Contains(weekDay) &&
                            Daybatch.Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(Daybatch.DayChoice, catiCase.GetEndDate().JulianNumber, catiCase.CatiMana.CatiAppoint.WeekDays) == 0 &&
                            catiCase.CatiMana.CatiAppoint.DateStart.Date <= Daybatch.Day.Date.ActualDate.Date)
                        {
                            // Same rule as OnlyWeekday, but it also requires that the appointment
                            // start date has been reached.
                            break;
                        }
                        filterResult = DaybatchFilterResult.WrongWeekDayOrDayPart;
                    }
                    break;
                case AppointmentType.DateAndTime:
                    // The case is excluded only while the daybatch day is before the appointment
                    // start date.
                    if (!(catiCase.CatiMana.CatiAppoint.DateStart.Date <= Daybatch.Day.Date.ActualDate.Date))
                    {
                        filterResult = DaybatchFilterResult.WrongDay;
                    }
                    break;
                case AppointmentType.OnlyPeriod:
                    if (!(catiCase.CatiMana.CatiAppoint.DateStart.Date <= Daybatch.Day.Date.ActualDate.Date))
                    {
                        filterResult = DaybatchFilterResult.WrongPeriod;
                    }
                    break;
                case AppointmentType.PeriodAndDaypart:
                    // The case passes inside the period and also after DateEnd, so only days
                    // before DateStart exclude it. With a period from day 10 to day 12, day 9 is
                    // excluded while days 10 and 13 pass.
                    if (!((catiCase.CatiMana.CatiAppoint.DateStart.Date <= Daybatch.Day.Date.ActualDate.Date &&
                          catiCase.CatiMana.CatiAppoint.DateEnd.Date >= Daybatch.Day.Date.ActualDate.Date) ||
                         Daybatch.Day.Date.ActualDate.Date > catiCase.CatiMana.CatiAppoint.DateEnd.Date))
                    {
                        filterResult = DaybatchFilterResult.WrongPeriodOrDayPart;
                    }
                    break;
            }
            return filterResult;
        }
    }
}
