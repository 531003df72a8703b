/*
 * Implements an expression function that builds a Time from three integers, read as hour, minute
 * and second. Failure is reported through a message rather than an exception.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Controls.Functions
{
    public class TimeFunction : FunctionBase
    {
        /// <summary>
        /// Reuses DateFunction's argument type list, which is three ints.
        /// </summary>
        public TimeFunction()
            : base(typeof(Time), DateFunction._argumentTypes)
        {
        }

        #region FunctionBase

        public override bool TryEval(IList<object> arguments, out object result, out string message)
        {
            message = null;

            List<int> intArguments;
            if (GetIntArgs(arguments, out intArguments) && arguments.Count == 3)
            {
                try
                {
                    // The date is fixed at day 1 of month 1 of year 1, so only the time part
                    // carries data; an hour of 24 or a minute of 60 throws and is reported as the
                    // message.
                    result = new Time(new DateTime(1, 1, 1, intArguments[0], intArguments[1], intArguments[2]));
                    return true;
                }
                catch (Exception exception)
                {
                    message = exception.Message;
                }
            }
            else
            {
                message = "Invalid arguments";
            }

            result = null;
            return false;
        }

        #endregion
    }
}
