/*
 * Maps font names to FontInfo values, ignoring case, and writes the matching FontInfo into
 * controls and property values that refer to a font by name. ApplyFonts starts at one control. It
 * fills the control's tooltip, main and watermark fonts and its font-kind custom string
 * properties, then recurses into panel, grid, table and table-row children. Each private overload
 * assigns only when the name is non-empty, the target interface is present and the name is a key;
 * an unknown name leaves the target unchanged. ApplyFont(IFontPropertyValue) does the same for one
 * property value, but only while its Value is null.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using System;
using System.Collections.Generic;
using IHasGetCustomProperties = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetCustomProperties;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class FontDictionary : Dictionary<string, FontInfo>
    {
        /// <summary>
        /// With the OrdinalIgnoreCase comparer, "Arial" and "ARIAL" find the same entry; every
        /// ContainsKey and indexer call below relies on this.
        /// </summary>
        public FontDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public void ApplyFonts(IBaseControl control)
        {
            IHasToolTipFontName hasToolTipFont = control as IHasToolTipFontName;
            if (hasToolTipFont == null)
            {
                // A control without IHasToolTipFontName is left alone entirely: its main,
                // watermark and custom property fonts and all its children are skipped. The same
                // happens for a null control, because casting null with as gives null.
                return;
            }
            // The as-cast gives null when the control has a tooltip font name but no
            // IHasToolTipFont; the overload's null check then skips the assignment.
            ApplyFont(hasToolTipFont, control as IHasToolTipFont);

            // The full name selects the Controls variant of IHasFontName, because other
            // IHasFontName interfaces exist in ComputablePropertyDefinitions and Layout.Types and
            // are used by other overloads.
            PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFontName hasFontName = control as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFontName;
            if (hasFontName != null)
            {
                ApplyFont(hasFontName, control as IHasFont);
            }

            IHasWaterMarkFontName hasWaterMarkFontName = control as IHasWaterMarkFontName;
            if (hasWaterMarkFontName != null)
            {
                ApplyFont(hasWaterMarkFontName, control as IHasWatermark);
            }

            // Through the alias at the top, this calls the private overload that walks the custom
            // properties; a control without IHasGetCustomProperties casts to null and is skipped.
            ApplyFonts(control as IHasGetCustomProperties);

            IEnumerable<IBaseControl> children = null;
            // The control kind reported by ControlFactory decides which children are visited.
            // Other kinds, and null child collections, end the recursion at this control.
            ControlKind201606 kind = ControlFactory.GetControlKind(control);
            switch (kind)
            {
                case ControlKind201606.Panel:
                    // A panel has a single child. If that child is null, the recursion stops at
                    // the first check, since the cast yields null.
                    ApplyFonts((control as IPanel).GetChild());
                    break;
                case ControlKind201606.Grid:
                    children = (control as IGrid).GetChildren();
                    if (children != null)
                    {
                        foreach (IBaseControl child in children)
                        {
                            ApplyFonts(child);
                        }
                    }
                    break;
                case ControlKind201606.TableControl:
                    // Table rows come typed as ITableRowControl and are cast to IBaseControl for
                    // the recursive call. A row then reaches its own children through the
                    // TableRowControl case, provided it passes the tooltip check.
                    IEnumerable<ITableRowControl> rows = (control as ITableControl).GetChildren();
                    if (rows != null)
                    {
                        foreach (ITableRowControl row in rows)
                        {
                            ApplyFonts(row as IBaseControl);
                        }
                    }
                    break;
                case ControlKind201606.TableRowControl:
                    children = (control as ITableRowControl).GetChildren();
                    if (children != null)
                    {
                        foreach (IBaseControl child in children)
                        {
                            ApplyFonts(child);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Fills one font property value from the dictionary, so a font that is already set is
        /// never overwritten. The name is read through the ComputablePropertyDefinitions
        /// IHasFontName; a value without that interface, or with an unknown name, stays null.
        /// </summary>
        public void ApplyFont(IFontPropertyValue propertyValue)
        {
            if (propertyValue != null && propertyValue.Value == null)
            {
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.IHasFontName hasFontName = propertyValue as PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.IHasFontName;
                if (hasFontName != null && !String.IsNullOrEmpty(hasFontName.FontName) && this.ContainsKey(hasFontName.FontName))
                {
                    propertyValue.Value = this[hasFontName.FontName];
                }
            }
        }
        private void ApplyFont(IHasToolTipFontName hasFontName, IHasToolTipFont hasFont)
        {
            // All four conditions must hold. For example, ToolTipFontName "Heading" with only
            // "Body" and "Small" as keys leaves ToolTipFont as it was.
            if (hasFontName != null && !String.IsNullOrEmpty(hasFontName.ToolTipFontName) && hasFont != null && this.ContainsKey(hasFontName.ToolTipFontName))
            {
                hasFont.ToolTipFont = this[hasFontName.ToolTipFontName];
            }
        }

        private void ApplyFont(PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFontName hasFontName, IHasFont hasFont)
        {
            // Same rule as the tooltip overload, applied to the main Font.
            if (hasFontName != null && !String.IsNullOrEmpty(hasFontName.FontName) && hasFont != null && this.ContainsKey(hasFontName.FontName))
            {
                hasFont.Font = this[hasFontName.FontName];
            }
        }

        private void ApplyFont(IHasWaterMarkFontName hasFontName, IHasWatermark hasFont)
        {
            // Same rule again, reading WatermarkFontName and writing WatermarkFont.
            if (hasFontName != null && !String.IsNullOrEmpty(hasFontName.WatermarkFontName) && hasFont != null && this.ContainsKey(hasFontName.WatermarkFontName))
            {
                hasFont.WatermarkFont = this[hasFontName.WatermarkFontName];
            }
        }

        /// <summary>
        /// Visits each custom property. Only properties whose type is String and whose kind is Font
        /// reach the font assignment; all others are passed over.
        /// </summary>
        private void ApplyFonts(IHasGetCustomProperties hasCustomProperties)
        {
            if (hasCustomProperties != null)
            {
                IEnumerable<ICustomProperty> properties = hasCustomProperties.GetCustomProperties();
                if (properties != null)
                {
                    foreach (ICustomProperty property in properties)
                    {
                        if (property.GetCustomPropertyType() == CustomPropertyType.String)
                        {
                            ICustomStringProperty stringProperty = property as ICustomStringProperty;
                            if (stringProperty.GetCustomPropertyKind() == CustomPropertyKind2.Font)
                            {
                                // The same property object is viewed through the Layout.Types
                                // IHasFontName to read the name and through ICustomFontProperty to
                                // receive the font. If either cast fails, the overload does
                                // nothing.
                                ApplyFont(stringProperty as PritaNor.Blaise.Runtime.DataContract.Layout.Types.IHasFontName, stringProperty as ICustomFontProperty);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the other overloads; it assigns to the custom property's Font.
        /// </summary>
        private void ApplyFont(PritaNor.Blaise.Runtime.DataContract.Layout.Types.IHasFontName hasFontName, ICustomFontProperty fontProperty)
        {
            if (hasFontName != null && !String.IsNullOrEmpty(hasFontName.FontName) && fontProperty != null && this.ContainsKey(hasFontName.FontName))
            {
                fontProperty.Font = this[hasFontName.FontName];
            }
        }
    }
}
