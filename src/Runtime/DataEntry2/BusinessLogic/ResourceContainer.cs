/*
 * Holds fonts and templates keyed by name, plus a style. Both dictionaries are created once and
 * exposed for callers to fill in place. The style can be replaced only from within the assembly.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    /// <summary>
    /// Resource container
    /// </summary>
    public class ResourceContainer
    {
        /// <summary>
        /// Keys ignore case, so "Title" and "TITLE" refer to the same font entry; templates follow
        /// the same rule.
        /// </summary>
        private IDictionary<string, StyleableFontDefinition> _fonts = 
            new Dictionary<string, StyleableFontDefinition>(StringComparer.OrdinalIgnoreCase);
        private IDictionary<string, Template> _templates = new Dictionary<string, Template>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The style starts as a new Style, so it is never null before the internal setter is used.
        /// </summary>
        private Style _style = new Style();

        /// <summary>
        /// Fonts
        /// </summary>
        public IDictionary<string, StyleableFontDefinition> Fonts
        {
            get { return _fonts; }
        }

        /// <summary>
        /// Templates
        /// </summary>
        public IDictionary<string, Template> Templates { get { return _templates; } }
        /// <summary>
        /// Style
        /// </summary>
        public Style Style { get { return _style; } internal set { _style = value; } }        
    }    
}
