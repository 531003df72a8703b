/*
 * Supplies the current time as UTC by converting the local current time, so the result has Kind
 * Utc.
 */
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing
{
    public class UtcClock : IClock
    {
        public DateTime GetCurrent()
        {
            return DateTime.Now.ToUniversalTime();
        }
    }
}
