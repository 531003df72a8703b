/*
 * Finds the first match of a regular expression in a string and returns its 1-based position. It
 * returns 0 when nothing matches or the pattern fails to build. An optional third argument is
 * either a case flag or a 1-based start position, told apart by its expression type. A fourth
 * argument always sets the case flag.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using System.Text.RegularExpressions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class RegexPositionFunction : ValueFunction
    {
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.RegexPosition;
            }
        }

        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            int index = 0;
            // Every backslash is doubled, so a backslash in the pattern matches a literal
            // backslash instead of starting an escape such as \d.
            string pattern = Convert.ToString(arguments[0]).Replace("\\", @"\\");
            string value = Convert.ToString(arguments[1]);

            int startPosition = 0;
            bool matchcase = false;

            if (arguments.Count >= 3)
            {
                if (arguments[2].ExpressionType == ExpressionType.Boolean)
                {
                    matchcase = Convert.ToBoolean(arguments[2]);
                }

                if (arguments[2].ExpressionType == ExpressionType.Integer)
                {
                    startPosition = Convert.ToInt(arguments[2]) - 1;
                    
                    // A start past the end searches an empty string; a start of 0 or less finds
                    // nothing.
                    if (startPosition < 0)
                        return new IntegerExpressionValue(0);
                    if (startPosition < value.Length)
                        value = value.Substring(startPosition, value.Length - startPosition);
                    else
                        value = "";
            }
            }

            // A fourth argument overrides any Boolean given third, so a start position and a case
            // flag can be combined.
            if (arguments.Count >= 4)
            {
                matchcase = Convert.ToBoolean(arguments[3]);
            }

            // Any exception, such as one from an invalid pattern, is swallowed and leaves the
            // result at 0.
            try
            {
                Regex regex;
                if (matchcase)
                    regex = new Regex(pattern, RegexOptions.IgnoreCase);
                else
                    regex = new Regex(pattern);

                Match m = regex.Match(value);
                // The match index is relative to the shortened string, so the offset is added
                // back. For example, pattern "b" in "abcb" from position 3 searches "cb", matches
                // at 1, and returns 2 + 1 + 1 = 4.
                if (m.Success)
                    index = startPosition + m.Index + 1;
            }
            catch (Exception)
            {
            }            

            return new IntegerExpressionValue(index);
        }
    }
}
