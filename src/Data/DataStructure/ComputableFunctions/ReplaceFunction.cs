using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// the replacement function for strings.
    /// </summary>
    internal class ReplaceFunction : ValueFunction
    {
        /// <summary>
        /// Gets the function ID.
        /// </summary>
        /// <value>The ID.</value>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.Replace;
            }
        }

        /// <summary>
        /// Replaces an exsiting string with another string.
        /// </summary>
        /// <param name="original">The original string.</param>
        /// <param name="pattern">pattern to find in original string.</param>
        /// <param name="replacement">string to replace pattern in original.</param>
        /// <returns>the new string.</returns>
        private static String ReplaceEx(String original, String pattern, String replacement)
        {
            // count is the read position in original, and outpos is the write position in chars.
            int count = 0; 
            int position; 
            int outpos = 0; 
            // Both strings are upper-cased so IndexOf finds the pattern regardless of case; the
            // output copies from original, so the original casing is kept outside the matches.
            string upperString = original.ToUpper(); 
            string upperPattern = pattern.ToUpper(); 
            // This sizes the buffer for the most matches possible: a 10-character string, a
            // 2-character pattern and a 5-character replacement give 10/2*3 = 15 extra characters.
            // An empty pattern divides by zero.
            int inc = (original.Length / pattern.Length) * 
                     (replacement.Length - pattern.Length); 
            char [] chars = new char[original.Length + Math.Max(0, inc)]; 
            while ((position = upperString.IndexOf(upperPattern, count)) != -1) 
            { 
                for (int i = count; i < position; i++) 
                    chars[outpos++] = original[i]; 
                for (int i = 0; i < replacement.Length; i++) 
                    chars[outpos++] = replacement[i]; 
                // The search resumes after the match, so matches never overlap.
                count = position + pattern.Length; 
            } 
            // With no match, count stays 0 and the original string is returned unchanged; a match
            // at position 0 also leaves count above 0, so this holds.
            if (count == 0) 
                return original; 
            for (int i = count; i < original.Length; i++) 
                chars[outpos++] = original[i]; 
            return new string(chars, 0, outpos);
        }

        /// <summary>
        /// Evaluates the function with the given arguments.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns>
        /// A new string where in the original string a part has been replaced with the substitute as specified by the parameters.
        /// </returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            string result = string.Empty;
            string original = Convert.ToString(arguments[0]);
            string pattern = Convert.ToString(arguments[1]);
            string replacement = Convert.ToString(arguments[2]);
            bool matchCase = false;

            if (arguments.Count > 3)
            {
                matchCase = Convert.ToBoolean(arguments[3]);
            }

            // With the flag false, String.Replace does a case-sensitive ordinal replace; with it
            // true, ReplaceEx ignores case, so the flag works in reverse of its name.
            if (!matchCase)
            {
                // String.Replace throws ArgumentException when the pattern is empty.
                result = original.Replace(pattern, replacement);
            }
            else
            {
                result = ReplaceEx(original, pattern, replacement);
            }
                
            return new StringExpressionValue(result);            
        }
    }
}
