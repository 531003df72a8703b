/*
 * Replaces every regex match in a string with a replacement text and returns the result as a
 * string value. The arguments are the input, the pattern and the replacement, with an optional
 * fourth case flag.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using System.Text.RegularExpressions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class RegexReplaceFunction : ValueFunction
    {
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.RegexReplace;
            }
        }

        public  override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Stays empty if the pattern fails to compile or the replacement throws, so a failure
            // gives an empty string rather than the original input.
            string result = string.Empty;

            string value = Convert.ToString(arguments[0]);
            // Backslashes are doubled, so they match literally and cannot start regex escapes.
            string pattern = Convert.ToString(arguments[1]).Replace("\\", @"\\");
            string replacement = Convert.ToString(arguments[2]);
            bool matchcase = false;

            // With only three arguments the match is case-sensitive; for example, pattern a leaves
            // A unchanged.
            if (arguments.Count >= 4)
            {
                // A true flag turns on IgnoreCase despite the name.
                matchcase = Convert.ToBoolean(arguments[3]);
            }

            try
            {
                Regex regex;
                if (matchcase)
                    regex = new Regex(pattern, RegexOptions.IgnoreCase);
                else
                    regex = new Regex(pattern);
                // The replacement still treats $ substitutions such as $1 specially.
                result = regex.Replace(value, replacement);                
            }
            catch (Exception)
            {
            }   

            return new StringExpressionValue(result);            
        }
    }
}
