using System;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// Holds a font definition for a run
    /// </summary>
    internal class FontInfo
    {
        /// <summary>
        /// Names the font definition that runs refer to.
        /// </summary>
        public String Name;

        public StyleableFontDefinition FontDefinition;
    }
}
