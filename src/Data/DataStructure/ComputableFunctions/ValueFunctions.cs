/*
 * Implements several built-in value functions. Each class converts its arguments with the Convert
 * helpers, computes one result, wraps it in the matching expression value type, and reports
 * through ID which function it is. ToTime builds a time either from a count of seconds or from
 * hour, minute and second, and turns out-of-range input into an erroneous time value. Val parses
 * text as a decimal and falls back to zero. The others trim, upper-case, truncate or pass a number
 * through.
 */
using System;
using System.Globalization;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class ToTimeFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // The single-argument path runs outside the try block, so an exception from converting
            // its argument is not caught here.
            if(arguments.Count == 1)
            {
                // A single argument is a count of seconds, e.g. 3725 gives 1 hour, 2 minutes and 5
                // seconds. A count of 86400 or more, or a negative count, gives an erroneous time
                // value, as the three-argument path below does.
                int totalSeconds = Convert.ToInt(arguments[0]);
                if(totalSeconds < 0 || totalSeconds >= 86400)
                    return ExpressionContext.GetDefaultValue(ExpressionType.Time,ExpressionStatus.Erroneous);
                int hours = totalSeconds / 3600;
                int minutes = (totalSeconds % 3600) / 60;
                int seconds = (totalSeconds % 3600) % 60;
                return new TimeExpressionValue(new DateTime(1,1,1,hours,minutes,seconds));
            }
            // Three arguments give hour, minute and second on day 1 of year 1. The DateTime
            // constructor throws for values such as hour 24 or minute 60, and the catch turns any
            // exception raised in this block into an erroneous time value.
            try
            {
                return new TimeExpressionValue(new DateTime(1,1,1,
                    Convert.ToInt(arguments[0])
                    ,Convert.ToInt(arguments[1])
                    ,Convert.ToInt(arguments[2])));
            }
            catch
            {
                return ExpressionContext.GetDefaultValue(ExpressionType.Time,ExpressionStatus.Erroneous);
            }
        }
        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.ToTime; }
        }
    }


    internal class TrimFunction : ValueFunction
    {
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.Trim; }
        }

        public override IExpressionValue Evaluate( IExpressionValueCollection arguments )
        {
            // String.Trim removes all leading and trailing white space, not just spaces.
            return new StringExpressionValue(Convert.ToString(arguments[0]).Trim());
        }
    }


    internal class TruncFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Math.Truncate drops the fraction toward zero, so 2.7 gives 2 and -2.7 gives -2.
            return new IntegerExpressionValue(Math.Truncate(Convert.ToReal(arguments[0])));
        }

        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.Trunc; }
        }
    }

    internal class UnaryPlusIntFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            return new IntegerExpressionValue(Convert.ToInt(arguments[0]));
        }
        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.UnaryPlusInt; }
        }
    }

    internal class UnaryPlusRealFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            return new RealExpressionValue(Convert.ToReal(arguments[0]));
        }
        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.UnaryPlusReal; }
        }
    }

    internal class UpperCaseFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // ToUpper with no culture argument follows the current culture's casing rules, while
            // Val below parses with the invariant culture.
            return new StringExpressionValue(Convert.ToString(arguments[0]).ToUpper());
        }
        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.UpperCase; }
        }
    }

    internal class ValFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            string value=Convert.ToString(arguments[0]);
            decimal d=0;
            

            if (!String.IsNullOrEmpty(value))
            {
                NumberStyles style = NumberStyles.Any;
                
                // NumberStyles.Any with the invariant culture accepts a sign, thousands
                // separators, a point as the decimal separator, an exponent and currency symbols,
                // so "1,234.5" gives 1234.5. The return value of TryParse is not used. On failure
                // TryParse sets d to 0, so "abc" yields 0, just as null or empty text does.
                decimal.TryParse(value, style, CultureInfo.InvariantCulture, out d);
                
                return new RealExpressionValue(d);
            }
                return new RealExpressionValue(d);
            
        }
        /// <see cref="ComputableFunction.ID"/>
        public override FunctionIdentifier ID
        {
            get { return FunctionIdentifier.Val; }
        }
    }
}
