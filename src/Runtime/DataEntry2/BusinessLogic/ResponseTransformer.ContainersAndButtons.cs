/*
 * Copies layout-model controls (video, audio, grids, panels, tables, table rows, buttons and
 * suppress buttons) into their runtime data-contract counterparts. Each control type has up to two
 * overloads. The overloads taking a List<PropertyStyle> write structural values onto the target
 * and append styling values to the shared list, which the caller owns and which grows across
 * calls. The "Explicit" overloads write every value straight onto the target. Every overload first
 * runs the base-control or container overload for the common properties, then adds the
 * type-specific ones. Optional target capabilities are detected by interface tests, so a target
 * that lacks an interface simply skips that property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.References;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Data.DataValues;

using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

using LayoutLabel = PritaNor.Blaise.Layout.Controls.Label;
using ControlContainer = PritaNor.Blaise.Layout.Controls.ControlContainer;
using Grid = PritaNor.Blaise.Layout.Controls.Grid;
using Panel = PritaNor.Blaise.Layout.Controls.Panel;
using SuppressButton = PritaNor.Blaise.Layout.Controls.SuppressButton;
using PropertyStyle = PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle;
using BaseControl = PritaNor.Blaise.Layout.Controls.BaseControl;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Runs the base overload first, then copies source, auto-play and URI one by one, each
        /// only when the target implements the matching interface. A target can therefore receive
        /// any subset of the three.
        /// </summary>
        private static void CopyTo(VideoControl control, IVideoControl target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)control, (IBaseControl)target, propertyStyles);

            if (target is IHasSource)
            {
                ((IHasSource)target).Source = control.GetSource();
            }
            if (target is IHasAutoPlay)
            {
                ((IHasAutoPlay)target).AutoPlay = control.GetAutoPlay();
            }
            if (target is IHasURI)
            {
                ((IHasURI)target).URI = control.GetURI();
            }
        }

        /// <summary>
        /// Follows the same capability-guarded sequence as the video overload, with the values read
        /// from the audio control.
        /// </summary>
        private static void CopyTo(AudioControl control, IAudioControl target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)control, (IBaseControl)target, propertyStyles);

            if (target is IHasSource)
            {
                ((IHasSource)target).Source = control.GetSource();
            }
            if (target is IHasAutoPlay)
            {
                ((IHasAutoPlay)target).AutoPlay = control.GetAutoPlay();
            }
            if (target is IHasURI)
            {
                ((IHasURI)target).URI = control.GetURI();
            }
        }

        /// <summary>
        /// Containers add no properties of their own here. The casts only pick the base-control
        /// explicit overload at compile time, and the grid, panel, table and row overloads reach
        /// the base copy through this method.
        /// </summary>
        private static void CopyTo(ControlContainer source, IControlContainerExplicit target)
        {
            CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl)source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit)target);
        }

        /// <summary>
        /// Style-based grid copy. Row heights and column widths always go onto the target directly,
        /// while grid-line settings become property styles only when they don't defer to the
        /// control style.
        /// </summary>
        private static void CopyTo(Grid source, IGrid target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)source, (IBaseControl)target, propertyStyles);

            // Row heights are converted in source order into GridUnit values, so a grid with no
            // rows yields an empty array rather than null.
            var rows = new List<PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit>();
            foreach (var row in source.GetRows())
            {
                rows.Add(row.Height.TypedValue.Convert());
            }
            target.Rows = rows.ToArray();

            var columns = new List<PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit>();
            foreach (var column in source.GetColumns())
            {
                columns.Add(column.Width.TypedValue.Convert());
            }
            target.Columns = columns.ToArray();

            // Note: If grid lines are linked to specific control type, there is no way to override these to a different value.
            if (!source.GridLines.UseControlStyle) propertyStyles.Add(new PropertyStyle
                {
                    Name = source.GridLines.Name,
                    Value = new GridTypePropertyValue201606
                    {
                        Value = source.GridLines.TypedValue.Convert()
                    }
                });
            if (!source.GridLineColor.UseControlStyle) propertyStyles.Add(new PropertyStyle
                {
                    Name = source.GridLineColor.Name,
                    Value = new ColorPropertyValue201606
                    {
                        Value = source.GridLineColor.TypedValue.Convert()
                    }
                });
            // The width is passed as the raw integer from TypedValue.Value instead of going
            // through Convert like the other properties.
            if (!source.GridLineWidth.UseControlStyle) propertyStyles.Add(new PropertyStyle
                {
                    Name = source.GridLineWidth.Name,
                    Value = new IntegerPropertyValue201606
                    {
                        Value = source.GridLineWidth.TypedValue.Value
                    }
                });

            // Border styling is handed to the shared border helper together with the same style
            // list.
            CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);
        }

        /// <summary>
        /// The explicit grid copy fills rows and columns the same way as the style-based overload,
        /// then writes grid lines and borders directly whenever the target supports them.
        /// </summary>
        private static void CopyTo(Grid source, IGridExplicit target)
        {
            CopyTo((ControlContainer)source, (IControlContainerExplicit)target);

            var rows = new List<PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit>();
            foreach (var row in source.GetRows())
            {
                rows.Add(row.Height.TypedValue.Convert());
            }
            target.Rows = rows.ToArray();

            var columns = new List<PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit>();
            foreach (var column in source.GetColumns())
            {
                columns.Add(column.Width.TypedValue.Convert());
            }
            target.Columns = columns.ToArray();

            // The UseControlStyle flags are not consulted here, so the resolved typed values are
            // always written when the target implements IHasGridLines.
            var gridModifiable = target as IHasGridLines;
            if (gridModifiable != null)
            {
                gridModifiable.GridLines = source.GridLines.TypedValue.Convert();
                gridModifiable.GridLineColor = source.GridLineColor.TypedValue.Convert();
                gridModifiable.GridLineWidth = source.GridLineWidth.TypedValue.Value;
            }

            // Width and color are tested separately, so a target with only one of the two border
            // interfaces still gets that one value.
            var borderModifiable = (target as IHasBorderWidth2);
            var borderCModifiable = (target as IHasBorderColor);
            if (borderModifiable != null || borderCModifiable != null)
            {
                Thickness zero = new Thickness(0);
                // A border counts as invisible only when both properties have simple values and
                // either the color is Transparent or the width is zero. For example, width 2 with
                // a transparent color becomes width 0 and Transparent, while a missing simple
                // value on either property copies both values as they are.
                var isTransparent = source.BorderWidth.HasSimpleValue && source.BorderColor.HasSimpleValue
                                          && (source.BorderColor.TypedValue == Colors.Transparent
                                              || source.BorderWidth.TypedValue == zero);
                if (borderModifiable != null) borderModifiable.BorderWidth = isTransparent ? zero.Convert() : source.BorderWidth.TypedValue.Convert();
                if (borderCModifiable != null) borderCModifiable.BorderColor = isTransparent ? Colors.Transparent.Convert() : source.BorderColor.TypedValue.Convert();
            }
        }

        /// <summary>
        /// The explicit panel copy writes border width and color directly, without the transparency
        /// normalisation used for grids and tables.
        /// </summary>
        private static void CopyTo(Panel source, IPanelExplicit target)
        {
            CopyTo((ControlContainer)source, (IControlContainerExplicit)target);

            target.BorderWidth = source.BorderWidth.TypedValue.Convert();
            target.BorderColor = source.BorderColor.TypedValue.Convert();

            // Separate horizontal and vertical visibility is preferred. IHasScrollBars is only
            // tried when that interface is missing, and a target with neither gets no scroll-bar
            // setting.
            var targetHasScrollBarVisibility = target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasScrollBarVisibility;
            if (targetHasScrollBarVisibility != null)
            {
                targetHasScrollBarVisibility.HorizontalScrollBar = source.HorizontalScrollBar.TypedValue.Convert();
                targetHasScrollBarVisibility.VerticalScrollBar = source.VerticalScrollBar.TypedValue.Convert();
            }
            else
            {
                // If the IHasScrollBarVisibility variant is not supported, use the IHasScrollBars variant.
                var targetHasScrollBars = target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasScrollBars;

                if (targetHasScrollBars != null)
                {
                    // Maps between the two ScrollBars enums by member name. Enum.GetName yields
                    // the layout name and Enum.Parse finds the same name in the contract enum, so
                    // the two enums must share member names or Enum.Parse throws.
                    targetHasScrollBars.ScrollBars = (PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars), Enum.GetName(typeof(PritaNor.Blaise.Layout.Types.ScrollBars), source.GetScrollBars()));
                }
            }

            // The update-panel flag is copied as a plain typed value in both panel overloads,
            // never as a property style.
            target.IsUpdatePanel = source.IsUpdatePanel.TypedValue;
        }


        /// <summary>
        /// Adds a scroll-bar visibility style entry only when the property does not defer to the
        /// control style. Otherwise the list is left unchanged.
        /// </summary>
        private static void CopyScrollBarVisibility(PritaNor.Blaise.Layout.Types.Property<ScrollBarVisibility> property, List<PropertyStyle> propertyStyles)
        {
            if (!property.UseControlStyle)
            {
                propertyStyles.Add(new PropertyStyle
                    {
                        Name = property.Name,
                        Value = new ScrollBarVisibilityPropertyValue201606
                        {
                            Value = property.TypedValue.Convert()
                        }
                    });
            }
        }

        /// <summary>
        /// Panel styling, meaning border, corner radius and both scroll-bar visibilities, goes
        /// entirely into property styles. Only the update-panel flag is set on the target itself.
        /// </summary>
        private static void CopyTo(Panel source, IPanel target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)source, (IBaseControl)target, propertyStyles);

            CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);
            CopyCornerRadius(source.CornerRadius, propertyStyles);

            CopyScrollBarVisibility(source.HorizontalScrollBar, propertyStyles);
            CopyScrollBarVisibility(source.VerticalScrollBar, propertyStyles);

            target.IsUpdatePanel = source.IsUpdatePanel.TypedValue;
        }

        /// <summary>
        /// The explicit table copy has only columns, because rows come from child row controls.
        /// Grid lines, stripe colors and borders are written directly.
        /// </summary>
        private static void CopyTo(TableControl source, ITableControlExplicit target)
        {
            CopyTo((ControlContainer)source, (IControlContainerExplicit)target);

            var columns = new List<PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit>();
            foreach (var column in source.GetColumns())
            {
                columns.Add(column.Width.TypedValue.Convert());
            }
            target.Columns = columns.ToArray();

            target.GridLines = source.GridLines.TypedValue.Convert();
            target.GridLineColor = source.GridLineColor.TypedValue.Convert();
            target.GridLineWidth = source.GridLineWidth.TypedValue.Value;

            target.EvenRowColor = source.EvenRowColor.TypedValue.Convert();
            target.OddRowColor = source.OddRowColor.TypedValue.Convert();

            // Uses the same rule as the explicit grid: when both border values are simple and the
            // color is Transparent or the width is zero, width 0 and a transparent color are
            // emitted together.
            Thickness zero = new Thickness(0);
            var isTransparent = source.BorderWidth.HasSimpleValue && source.BorderColor.HasSimpleValue
                              && (source.BorderColor.TypedValue == Colors.Transparent
                                  || source.BorderWidth.TypedValue == zero);
            target.BorderWidth = isTransparent ? zero.Convert() : source.BorderWidth.TypedValue.Convert();
            target.BorderColor = isTransparent ? Colors.Transparent.Convert() : source.BorderColor.TypedValue.Convert();
        }

        /// <summary>
        /// The style-based table copy converts columns and grid lines like the style-based grid,
        /// then adds the stripe colors and border.
        /// </summary>
        private static void CopyTo(TableControl source, ITableControl target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)source, (IBaseControl)target, propertyStyles);

            var columns = new List<PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit>();
            foreach (var column in source.GetColumns())
            {
                columns.Add(column.Width.TypedValue.Convert());
            }
            target.Columns = columns.ToArray();

            // Note: If grid lines are linked to specific control type, there is no way to override these to a different value.
            if (!source.GridLines.UseControlStyle) propertyStyles.Add(new PropertyStyle
                {
                    Name = source.GridLines.Name,
                    Value = new GridTypePropertyValue201606
                    {
                        Value = source.GridLines.TypedValue.Convert()
                    }
                });
            if (!source.GridLineColor.UseControlStyle) propertyStyles.Add(new PropertyStyle
                {
                    Name = source.GridLineColor.Name,
                    Value = new ColorPropertyValue201606
                    {
                        Value = source.GridLineColor.TypedValue.Convert()
                    }
                });
            if (!source.GridLineWidth.UseControlStyle) propertyStyles.Add(new PropertyStyle
                {
                    Name = source.GridLineWidth.Name,
                    Value = new IntegerPropertyValue201606
                    {
                        Value = source.GridLineWidth.TypedValue.Value
                    }
                });

            // Even and odd row colors are set directly on the target in both table overloads and
            // never become property styles, unlike the grid-line settings above.
            target.EvenRowColor = source.EvenRowColor.TypedValue.Convert();
            target.OddRowColor = source.OddRowColor.TypedValue.Convert();

            CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);
        }

        /// <summary>
        /// The row height is filled only when the target has none yet, so a height set before this
        /// call is kept. CombineStriping is always overwritten.
        /// </summary>
        private static void CopyTo(TableRowControl source, ITableRowControlExplicit target)
        {
            CopyTo((ControlContainer)source, (IControlContainerExplicit)target);

            if (target.RowHeight == null) target.RowHeight = source.RowHeight.TypedValue.Convert();
            target.CombineStriping = source.GetCombineStriping();
        }

        /// <summary>
        /// Same rule as the explicit row copy: an existing RowHeight on the target is kept and
        /// CombineStriping is replaced.
        /// </summary>
        private static void CopyTo(TableRowControl source, ITableRowControl target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)source, (IBaseControl)target, propertyStyles);

            if (target.RowHeight == null) target.RowHeight = source.RowHeight.TypedValue.Convert();
            target.CombineStriping = source.GetCombineStriping();
        }

        /// <summary>
        /// Button alignment, border, corner radius and text margin are passed to the style helpers
        /// with the shared list. The font is set directly on the target.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.Button source, IButton target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((BaseControl)source, (IBaseControl)target, propertyStyles);

            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
            CopyVerticalTextAlignment(source.VerticalTextAlignment, propertyStyles);

            // The font is set only when the source has a font definition and the target implements
            // IHasFont. Otherwise the target's font is left untouched.
            if (source.FontName.FontDefinition != null
                && target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont)
            {
                ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont)target).Font = source.FontName.FontDefinition.Convert();
            }

            CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);
            CopyCornerRadius(source.CornerRadius, propertyStyles);
            CopyTextMargin(source.TextMargin, propertyStyles);
        }

        /// <summary>
        /// Explicit button copy. Text alignments and the font are guarded by interface tests, but
        /// the text-margin cast is direct, so the target must implement IHasTextMargin or an
        /// InvalidCastException is thrown.
        /// </summary>
        private static void CopyTo(PritaNor.Blaise.Layout.Controls.Button source, IButtonExplicit target)
        {
            CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl)source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit)target);

            if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignment)
                ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasHorizontalTextAlignment)target).HorizontalTextAlignment = source.HorizontalTextAlignment.TypedValue.Convert();

            if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment)
                ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment)target).VerticalTextAlignment = source.VerticalTextAlignment.TypedValue.Convert();

            if (source.FontName.FontDefinition != null
                && target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont)
                ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont)target).Font = source.FontName.FontDefinition.Convert();
            ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasTextMargin)target).TextMargin = source.TextMargin.TypedValue.Convert();

            // In this overload only the border color is written directly onto the target.
            target.BorderColor = source.BorderColor.TypedValue.Convert();
        }

        /// <summary>
        /// Explicit suppress-button copy: the field reference, check name, alignments and text
        /// margin are written directly, and the font is handed to CopyFont.
        /// </summary>
        private static void CopyTo(SuppressButton source, ISuppressButtonExplicit target)
        {
            CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl)source, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit)target);

            // The converted reference is cast with "as", so any conversion result that is not a
            // BaseFieldReference leaves Reference null instead of throwing.
            target.Reference = Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.BaseFieldReference;

            target.CheckName = source.CheckName;
            // Horizontal alignment goes through the target's setter method, while vertical
            // alignment depends on the IHasVerticalTextAlignment interface test.
            target.SetHorizontalTextAlignment(source.HorizontalTextAlignment.TypedValue.Convert());
            if (target is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment)
                ((PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasVerticalTextAlignment)target).VerticalTextAlignment = source.VerticalTextAlignment.TypedValue.Convert();
            target.TextMargin = source.TextMargin.TypedValue.Convert();

            // The "as" cast passes null to CopyFont when the target does not implement IHasFont.
            CopyFont(source, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// The style-based suppress button copies the reference and check name directly like the
        /// explicit overload. Its alignments and text margin become property styles instead.
        /// </summary>
        private static void CopyTo(SuppressButton source, ISuppressButton target, List<PropertyStyle> propertyStyles)
        {
            CopyTo((PritaNor.Blaise.Layout.Controls.BaseControl)source, (IBaseControl)target, propertyStyles);

            target.Reference = Convert(source.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.BaseFieldReference;

            target.CheckName = source.CheckName;
            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
            CopyVerticalTextAlignment(source.VerticalTextAlignment, propertyStyles);
            CopyTextMargin(source.TextMargin, propertyStyles);

            CopyFont(source, target as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont);
        }
    }
}
