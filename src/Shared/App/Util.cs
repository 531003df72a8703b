/*
 * Helpers for building a primary-key record filter and splitting composite key strings.
 * GetIndividualKeyValues walks a comma-separated key string with GetValueSeparatorIndex, which
 * keeps a single-quoted part whole even if it holds commas. GetInternalKeyValue feeds those parts
 * into a key's fields to read its internal key value.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Shared.App
{
    public static class Util
    {
        
        /// <summary>
        /// Example: O'Brien gives [KEYNAME] = 'PRIMARY' AND [KEYVALUE] = 'O''Brien' with quotes
        /// doubled; null or empty input gives null.
        /// </summary>
        public static String GetPrimaryKeyRecordFilter(String primaryKeyValue)
        {
            if (!String.IsNullOrEmpty(primaryKeyValue))
            {
                return String.Format("{0} = '{1}' AND {2} = '{3}'", "[KEYNAME]", "PRIMARY", "[KEYVALUE]", primaryKeyValue.Replace("'", "''"));
            }
            return null;
        }

        public static String GetInternalKeyValue(IKey key, String keyValue)
        {
            if (key != null)
            {
                var values = GetIndividualKeyValues(keyValue);
                var y = 0;
                // Parts go to key fields in order; keyValue needs at least as many parts as
                // fields, and extra parts are ignored.
                foreach (IDataField field in key.Fields)
                {
                    field.Value.Assign(values[y]);
                    y++;
                }
                return key.KeyValue;
            }
            return null;
        }

        public static List<String> GetIndividualKeyValues(String keyValue)
        {
            var result = new List<String>();
            if (!String.IsNullOrEmpty(keyValue))
            {
                var start = -1;
                // Trace for 1, 'a,b', 3: separators at 1 and 8, then the length 11, give 1, 'a,b'
                // and 3 with quotes kept; the next call starts past the end, returns 0 and ends
                // the loop. Empty parts, as in 1,,2, are skipped because the separator equals
                // vstart.
                do
                {
                    var vstart = start + 1;
                    start = GetValueSeparatorIndex(keyValue, vstart);
                    if (start > vstart)
                    {
                        result.Add(keyValue.Substring(vstart, start - vstart).Trim());
                    }
                }
                while (start > 0);
            }
            return result;
        }

        /// <summary>
        /// Returns the index of the comma ending the value at startIndex, the text length if there
        /// is none, or 0 when only whitespace or nothing remains.
        /// </summary>
        private static Int32 GetValueSeparatorIndex(String text, int startIndex)
        {
            var ss = SkipWhiteSpace(text, startIndex);
            if (!string.IsNullOrEmpty(text) && text.Length > ss)
            {
                int index;

                if (text[ss] == '\'')
                {
                    index = ss;
                    do
                    {
                        if (index + 1 < text.Length)
                        {
                            index = text.IndexOf('\'', index + 1);
                        }
                        else
                        {
                            index = -1;
                        }
                        if (index > 0)
                        {
                            // A backslash-escaped quote does not close the value unless it
                            // directly follows the opening quote; a closing quote not followed by
                            // a comma lets the search go on to the next quote.
                            if (index == ss + 1 || text[index - 1] != '\\')
                            {
                                index = SkipWhiteSpace(text, index + 1);
                                if (text.Length > index && text[index] == ',')
                                {
                                    return index;
                                }
                            }
                        }
                    }
                    while (index >= 0);
                }
                else
                {
                    index = text.IndexOf(',', ss);
                    if (index > 0)
                    {
                        return index;
                    }
                }

                return text.Length;
            }

            return 0;
        }

        private static Int32 SkipWhiteSpace(String text, int startIndex)
        {
            var result = startIndex;
            if (!string.IsNullOrEmpty(text) && text.Length > startIndex)
            {
                while (result < text.Length && string.IsNullOrWhiteSpace(text.Substring(result, 1)))
                {
                    result++;
                }
            }
            return result;
        }


    }
}
