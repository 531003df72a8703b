/*
 * Gets the resource container (font definitions and style) for an interview and converts layout
 * properties into named style entries for a response. GetResources first asks the shared
 * ResourceContainerCache; on a miss it builds a ResourceRequest from the interview state, calls
 * the resource service for the interview's server park, and fills a new container from the reply.
 * Each Copy helper checks UseControlStyle and, only when the property overrides the control style,
 * appends one PropertyStyle with a fixed name and a converted value to the caller's list. The
 * helpers keep no state of their own, so the caller decides the order of entries and whether any
 * name appears twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PropertyStyle = PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle;
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Get the resources from the server or resource container cache.
        /// </summary>
        /// <param name="resourceSet">The resource set to retrieve.</param>
        /// <param name="styleName">The name of the style to retrieve.</param>
        /// <param name="interviewState">The state.</param>
        /// <param name="requestFonts">True if the server should return a copy of the font definitions, false for previous behaviour.</param>
        /// <returns>The resource container.</returns>
        internal static ResourceContainer GetResources(string resourceSet, string styleName, InterviewState interviewState, bool requestFonts = true)
        {
            // The cache is keyed by resource set, style name and interview state. A null result is
            // the only thing that triggers a server round trip.
            var resourceContainer = ResourceContainerCache.Instance.GetResourceContainer(resourceSet, styleName, interviewState);

            if (resourceContainer == null)
            {                
                // A new proxy is created on every cache miss, aimed at the interview's server
                // park.
                var resourceProxy = Runtime.DataEntry.BusinessLogic.ProxyManager.CreateResourceProxy(interviewState.ServerPark);
                var resourceRequest = new ResourceRequest
                                          {
                                              InstrumentId = interviewState.InstrumentId, 
                                              ResourceSetName = resourceSet, 
                                              LanguageId = interviewState.LanguageName, 
                                              GetFontDefinitions = requestFonts,
                                              StyleName = styleName
                                          };
                // Only FontDefinitions and Style are read from this response.
                var resourceResponse = resourceProxy.GetResources(resourceRequest);

                // A fresh container is built on each miss. When requestFonts is false, nothing is
                // added to Fonts, so it stays as the constructor left it.
                resourceContainer = new ResourceContainer();
                
                if (requestFonts)
                {
                    // Get font definitions from server
                    DataContractToResourceConverter.AddFonts(resourceResponse.FontDefinitions, resourceContainer.Fonts);
                }
                
                // Get style definition from server
                if (!string.IsNullOrEmpty(resourceResponse.Style))
                {
                    // The style is deserialized only when the string is non-empty; for null or
                    // empty input the container's Style keeps its default.
                    resourceContainer.Style = Style.DeserializeFromString(resourceResponse.Style);
                }

                if (requestFonts)
                {
                    // For now, only cache the resource container if we've requested the font definitions from the server.
                    // We do it like this, because not all containers are passed to the DEP, only the final style, so
                    // there's no guarantee the existing cached container has fonts in it.
                    ResourceContainerCache.Instance.SetResourceContainer(resourceSet, styleName, interviewState, resourceContainer);
                }
            }

            // A cache hit is returned whatever requestFonts is. Containers stored by this method
            // always hold fonts, because a miss with requestFonts false is returned uncached and
            // so repeats the server call next time.
            return resourceContainer;
        }

        /// <summary>
        /// Appends a CornerRadius entry when the property overrides the control style. TypesConvert
        /// maps the layout value to its contract form.
        /// </summary>
        private static void CopyCornerRadius(Property<CornerRadius> cornerRadius, List<PropertyStyle> propertyStyles)
        {
            if (!cornerRadius.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "CornerRadius",
                            Value = new CornerRadiusPropertyValue201606 { Value = TypesConvert.Convert(cornerRadius.TypedValue) }
                        });
            }
        }

        /// <summary>
        /// Handles border width and colour together so that a border meant to be invisible is sent
        /// in one consistent form. Each side is still emitted independently when only it is
        /// overridden.
        /// </summary>
        private static void CopyBorder(
            Property<Thickness> borderWidth, Property<Color> borderColor, List<PropertyStyle> propertyStyles)
        {
            var useWidth = !borderWidth.UseControlStyle;
            var useColor = !borderColor.UseControlStyle;
                
            // Throw layout in if we have to.
            if (useColor || useWidth)
            {
                // A zero thickness on every side, used both as the test value and as the
                // replacement width.
                var noBorder = new Thickness(0);
                
                // If we're overriding both, and both color and width are simple, and one of them is set to something that causes no visible border...
                var noVisibleBorder = useWidth && useColor && borderWidth.HasSimpleValue 
                    && borderColor.HasSimpleValue && (borderColor.TypedValue == Colors.Transparent || borderWidth.TypedValue == noBorder);

                // noVisibleBorder needs both properties overridden with simple values. Example:
                // width 2 with colour Transparent gives BorderWidth 0 and BorderColor Transparent.
                // Width 0 with colour red also gives width 0 and Transparent. If only width is
                // overridden to 0, no normalization happens and just BorderWidth 0 is added.
                if (useWidth)
                {
                    propertyStyles.Add(
                        new PropertyStyle
                            {
                                Name = "BorderWidth",
                                Value =
                                    new ThicknessPropertyValue201606
                                        {
                                            Value = TypesConvert.Convert(noVisibleBorder ? noBorder : borderWidth.TypedValue)
                                        }
                            });
                }

                // The colour is forced to Transparent when noVisibleBorder holds, matching the
                // zero width written above.
                if (useColor)
                {
                    propertyStyles.Add(
                        new PropertyStyle
                            {
                                Name = "BorderColor",
                                Value =
                                    new ColorPropertyValue201606
                                        {
                                            Value =
                                                TypesConvert.Convert(noVisibleBorder ? Colors.Transparent : borderColor.TypedValue)
                                        }
                            });
                }
            }
        }

        /// <summary>
        /// A width-only version with no invisible-border normalization. It uses the same
        /// "BorderWidth" name as CopyBorder, so calling both on one list would add two entries with
        /// that name.
        /// </summary>
        private static void CopyBorderWidth(Property<Thickness> borderWidth, List<PropertyStyle> propertyStyles)
        {
            if (!borderWidth.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "BorderWidth",
                            Value = new ThicknessPropertyValue201606 { Value = TypesConvert.Convert(borderWidth.TypedValue) }
                        });
            }
        }

        /// <summary>
        /// A colour-only counterpart to CopyBorder: the colour is converted and added unchanged,
        /// even if it is Transparent.
        /// </summary>
        private static void CopyBorderColor(Property<Color> borderColor, List<PropertyStyle> propertyStyles)
        {
            if (!borderColor.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "BorderColor",
                            Value = new ColorPropertyValue201606 { Value = TypesConvert.Convert(borderColor.TypedValue) }
                        });
            }
        }

        /// <summary>
        /// Adds a StrokeColor entry only for an overridden colour.
        /// </summary>
        private static void CopyStrokeColor(Property<Color> strokeColor, List<PropertyStyle> propertyStyles)
        {
            if (!strokeColor.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "StrokeColor",
                            Value = new ColorPropertyValue201606 { Value = TypesConvert.Convert(strokeColor.TypedValue) }
                        });
            }
        }

        /// <summary>
        /// Converts the layout LineStyle to its contract form and adds it as StrokeStyle when
        /// overridden.
        /// </summary>
        private static void CopyStrokeStyle(Property<LineStyle> strokeStyle, List<PropertyStyle> propertyStyles)
        {
            if (!strokeStyle.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "StrokeStyle",
                            Value = new LineStylePropertyValue201606 { Value = TypesConvert.Convert(strokeStyle.TypedValue) }
                        });
            }
        }

        /// <summary>
        /// Despite the parameter name, this carries the integer stroke width. The int is stored
        /// directly, with no TypesConvert step.
        /// </summary>
        private static void CopyStrokeWidth(Property<int> strokeStyle, List<PropertyStyle> propertyStyles)
        {
            if (!strokeStyle.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "StrokeWidth",
                            Value = new IntegerPropertyValue201606 { Value = strokeStyle.TypedValue }
                        });
            }
        }

        /// <summary>
        /// Declared as an extension method, so it can be called on the property itself as well as
        /// with both arguments.
        /// </summary>
        private static void CopyHorizontalTextAlignment(this Property<HorizontalAlignment> textAlignment, List<PropertyStyle> propertyStyles)
        {
            if (!textAlignment.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "HorizontalTextAlignment",
                            Value =
                                new HorizontalAlignmentPropertyValue201606
                                    {
                                        Value = TypesConvert.Convert(textAlignment.TypedValue)
                                    }
                        });
            }
        }

        /// <summary>
        /// The vertical counterpart of the horizontal helper. It is also an extension method and
        /// adds its entry under "VerticalTextAlignment".
        /// </summary>
        private static void CopyVerticalTextAlignment(this Property<VerticalAlignment> textAlignment, List<PropertyStyle> propertyStyles)
        {
            if (!textAlignment.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                        {
                            Name = "VerticalTextAlignment",
                            Value =
                                new VerticalAlignmentPropertyValue201606
                                    {
                                        Value = TypesConvert.Convert(textAlignment.TypedValue)
                                    }
                        });
            }
        }

        /// <summary>
        /// Adds the inner text margin under "TextMargin", converting the Thickness as the border
        /// helpers do.
        /// </summary>
        private static void CopyTextMargin(Property<Thickness> textMargin, List<PropertyStyle> propertyStyles)
        {
            if (!textMargin.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                    {
                        Name = "TextMargin",
                        Value = new ThicknessPropertyValue201606 { Value = TypesConvert.Convert(textMargin.TypedValue) }
                    });
            }
        }

        /// <summary>
        /// The only helper whose entry name comes from the caller. The name is not checked, so the
        /// string passed in is exactly the key written into the list, and the double value is
        /// stored unconverted.
        /// </summary>
        private static void CopyDoubleProperty(Property<double> doubleProperty, string name, List<PropertyStyle> propertyStyles)
        {
            if (!doubleProperty.UseControlStyle)
            {
                propertyStyles.Add(
                    new PropertyStyle
                    {
                        Name = name,
                        Value = new DoublePropertyValue201606 { Value = doubleProperty.TypedValue }
                    });
            }
        }
    }
}
