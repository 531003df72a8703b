/*
 * Implements an expression function that builds a Date from three integers, read in order as year,
 * month and day. It reports success, or failure with an error message, instead of throwing.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls.Functions
{
    public class DateFunction : FunctionBase
    {
        internal static readonly Type[] _argumentTypes = new[] { typeof(int), typeof(int), typeof(int) };

        public DateFunction()
            : base(typeof(Date), _argumentTypes)
        {
        }

        #region FunctionBase

        public override bool TryEval(IList<object> arguments, out object result, out string message)
        {
            message = null;

            List<int> intArguments;
            // Both tests must pass: the argument conversion must succeed and there must be exactly
            // three arguments.
            if (GetIntArgs(arguments, out intArguments) && arguments.Count == 3)
            {
                try
                {
                    // Out-of-range parts, such as a month of 13, make DateTime throw; the
                    // exception text becomes the message and the call returns false.
                    result = new Date(new DateTime(intArguments[0], intArguments[1], intArguments[2]));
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
