/*
 * Excludes a case whose call at index 0 ended in no answer or reached an answering service, while
 * too few preference days have passed since that call. The no-answer check runs first, so a case
 * failing both checks reports DaysBetweenNoAnswer. Each check counts the preference days from that
 * call to the chosen day. It compares that count with the configured wait, capped by the
 * preference days left until the case end date.
 */
using System;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
 
    public class NoAnswerFilter : DaybatchFilter
    {
        public NoAnswerFilter(IDaybatchCreator daybatch) : base(daybatch) { }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            if (!DaysBetweenNoAnswerOk(catiCase))
            {
                return DaybatchFilterResult.DaysBetweenNoAnswer;
            }

            if (!DaysBetweenNoAnswerServiceOk(catiCase))
            {
                return DaybatchFilterResult.DaysBetweenAnswerService;
            }

            return DaybatchFilterResult.Inclusion;
        }

        /// <summary>
        /// Returns false only when the case has calls and the call at index 0 was NoAnswer. A case
        /// without calls passes.
        /// </summary>
        public bool DaysBetweenNoAnswerOk(ICatiCase catiCase)
        {
            var daysBetweenNoAnswer = Daybatch.Specification.DaybatchParameters.DaysBetweenNoAnswer;

            var numberOfPreferenceDaysTillEndDate = Daybatch.Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(Daybatch.DayChoice, catiCase.GetEndDate().JulianNumber, null);
            
            if (catiCase.CatiMana.CallMana.NrOfCall > 0)
            {
                // The call day is FirstDay plus DayNumber minus one days, with the offset clamped
                // at zero. So DayNumber 0 and DayNumber 1 both give FirstDay.
                var firstCalldate = new JulianDate(catiCase.CatiMana.CallMana.FirstDay.AddDays(Math.Max(0, catiCase.CatiMana.CallMana.RegsCalls[0].DayNumber - 1)));
                int numberOfPreferenceDaysFromFirstCall = Daybatch.Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(firstCalldate.JulianNumber, Daybatch.DayChoice, null);

                // The cap shortens the wait near the end date. With a wait of 3 but only 2
                // preference days left, the limit is 2, so 2 days since the call exclude the case
                // and 3 let it through.
                if (catiCase.CatiMana.CallMana.RegsCalls[0].DialResult == CallResult.NoAnswer 
                    && Math.Min(daysBetweenNoAnswer, numberOfPreferenceDaysTillEndDate) >= numberOfPreferenceDaysFromFirstCall)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Works like DaysBetweenNoAnswerOk, but uses DaysBetweenAnsweringMachine and applies only
        /// to an AnswerService result.
        /// </summary>
        public bool DaysBetweenNoAnswerServiceOk(ICatiCase catiCase)
        {
            var daysBetweenService = Daybatch.Specification.DaybatchParameters.DaysBetweenAnsweringMachine;

            int numberOfPreferenceDaysTillEndDate = Daybatch.Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(Daybatch.DayChoice, catiCase.GetEndDate().JulianNumber, null);

            if (catiCase.CatiMana.CallMana.NrOfCall > 0)
            {
                var firstCalldate = new JulianDate(catiCase.CatiMana.CallMana.FirstDay.AddDays(Math.Max(0, catiCase.CatiMana.CallMana.RegsCalls[0].DayNumber - 1)));

                int numberOfPreferenceDaysFromFirstCall = Daybatch.Specification.SurveyDaysCollection.NumberOfPreferenceDaysFrom(firstCalldate.JulianNumber, Daybatch.DayChoice, null);

                if (catiCase.CatiMana.CallMana.RegsCalls[0].DialResult == CallResult.AnswerService
                    && Math.Min(daysBetweenService, numberOfPreferenceDaysTillEndDate) >= numberOfPreferenceDaysFromFirstCall)
                {
                    return false;
                }
            }
            return true;
        }

    }

}
