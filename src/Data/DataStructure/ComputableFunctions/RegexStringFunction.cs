/*
 * Returns the text of the first match of a regular expression in a string, or an empty string when
 * nothing matches or the pattern fails to build. An optional third argument is a case flag or a
 * 1-based start position, chosen by its expression type. A fourth argument always sets the flag.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using System.Text.RegularExpressions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class RegexStringFunction : ValueFunction
    {
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.RegexString;
            }
        }

        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            string result = string.Empty;

            // Each backslash becomes two, so a backslash in the given pattern matches a literal
            // backslash instead of beginning an escape.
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
                    startPosition = System.Math.Max(0, Convert.ToInt(arguments[2]) - 1);
                    
                    // A start past the end searches an empty string; a start of 0 or less
                    // searches the whole string.
                    if (startPosition < value.Length)
                        value = value.Substring(startPosition, value.Length - startPosition);
                    else
                        value = "";
                }
            }

            // A fourth argument overrides any Boolean passed third, so a start position and a case
            // flag can be used together.
            if (arguments.Count >= 4)
            {
                matchcase = Convert.ToBoolean(arguments[3]);
            }
            
            // Exceptions such as those from an invalid pattern are swallowed, leaving the empty
            // result.
            try
            {
                Regex regex;
                if (matchcase)
                    regex = new Regex(pattern, RegexOptions.IgnoreCase);
                else
                    regex = new Regex(pattern);
                Match m = regex.Match(value);
                if (m.Success)
                    result = m.Value; 
            }
            catch (Exception)
            {
            }  

            return new StringExpressionValue(result);            
        }
    }
}
