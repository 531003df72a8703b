/*
 * Stores template parameters as a string dictionary with a one-line text form. ToString writes
 * '{ParameterValues a=1;b=2}', and SetValue parses that form back, replacing the current content.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Shared.Collections;


namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Interface for parameter value collection, which also is a string dictionary.
    /// </summary>
    public interface IParameterValueCollection : IDictionary<string, string>
    {
        /// <summary>
        /// Listed so that implementers expose the text form TemplateReference uses for its
        /// Parameters attribute.
        /// </summary>
        string ToString();
        void SetValue(string value);
        void CopyFrom(IDictionary<String, String> other);
    }


    public class ParameterValueCollection : SerializableDictionary<String, String>, IParameterValueCollection
    {
        private const string prefix = "{ParameterValues ";
        private const char itemSeparator = ';';
        private const char valueSeparator = '=';
        private const char postfix = '}';

        public override string ToString()
        {
            // An empty collection gives an empty string rather than a bare prefix and postfix.
            if (Count > 0)
            {
                var sb = new StringBuilder();
                sb.Append(prefix);
                var first = true;
                foreach (var pair in this)
                {
                    // A separator goes before every pair except the first, so two pairs give
                    // 'a=1;b=2'.
                    if (!first)
                    {
                        sb.Append(itemSeparator);
                    }
                    sb.Append(pair.Key);
                    sb.Append(valueSeparator);
                    sb.Append(pair.Value);
                    first = false;
                }
                sb.Append(postfix);
                return (sb.ToString());
            }
            return (String.Empty);
        }

        public void SetValue(string value)
        {
            Clear();
            // Null or empty text, or text without the exact prefix, leaves the collection empty.
            if (!String.IsNullOrEmpty(value) && value.StartsWith(prefix))
            {
                value = value.Substring(prefix.Length).Trim();
                int start = 0;
                var done = false;
                while (!done)
                {
                    // Parsing stops when no '=' remains after start, or when it sits at start so
                    // the name would be empty.
                    var valueSeparatorIx = ((start < value.Length) ? value.IndexOf(valueSeparator, start) : -1);
                    if (valueSeparatorIx > start)
                    {
                        string name = value.Substring(start, valueSeparatorIx - start).Trim();
                        var itemEnd = value.IndexOf(itemSeparator, valueSeparatorIx + 1);
                        if (itemEnd < 0)
                        {
                            // The last pair runs up to the final '}'; for example, in 'a=1;b=2}'
                            // the value of b is '2'.
                            itemEnd = value.LastIndexOf(postfix);
                            done = true;
                        }
                        // Without a closing '}', LastIndexOf returns -1, so the last pair is not
                        // added.
                        if (itemEnd > 0)
                        {
                            Add(name, value.Substring(valueSeparatorIx + 1, itemEnd - valueSeparatorIx - 1).Trim());
                            start = itemEnd + 1;
                        }
                    }
                    else
                    {
                        done = true;
                    }
                }
            }
        }
        #region IParameterValueCollection Members

        public void CopyFrom(IDictionary<string, string> other)
        {
            // Replaces rather than merges; a null source just empties the collection.
            Clear();
            if (other != null)
            {
                foreach (var kv in other)
                {
                    Add(kv.Key, kv.Value);
                }
            }
        }
        #endregion

    }
}
