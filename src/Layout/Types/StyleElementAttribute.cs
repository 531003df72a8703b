/*
 * A marker attribute with no data; Thickness is the type marked with it.
 */
namespace PritaNor.Blaise.Layout.Types
{
    using System;

    public class StyleElementAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StyleElementAttribute()
        {
        }
    }
}
