/*
 * Orders StyleableFontDefinition objects by comparing their serialized strings with the
 * culture-sensitive string.CompareTo. The private constructor means every caller shares the one
 * instance returned by Instance.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Types
{
    public class StyleableFontDefinitionComparer : IComparer<StyleableFontDefinition>
    {
        static StyleableFontDefinitionComparer _instance = new StyleableFontDefinitionComparer();

        // singleton
        private StyleableFontDefinitionComparer()
        {
        }


        public int Compare(StyleableFontDefinition x, StyleableFontDefinition y)
        {
            // A null argument throws when SerializeToString is called on it.
            return x.SerializeToString().CompareTo(y.SerializeToString());
        }

        public static StyleableFontDefinitionComparer Instance
        {
            get { return _instance; }
        }
    }
}
