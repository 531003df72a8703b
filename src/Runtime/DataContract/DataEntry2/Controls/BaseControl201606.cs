/*
 * Describes a form control in a serializable data contract and answers style queries about it.
 * Each control carries its grid placement, identity, visibility, tooltip, custom properties and a
 * list of named style entries. The *Defined methods follow a try-get pattern: they find an entry
 * by name through GetProperty, check that its value has the expected property-value type, and
 * return the unwrapped value through the out parameter. Maximize expands the tooltip text, and
 * subclasses can extend it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	// The KnownType list lets DataContractSerializer write and read any of these concrete controls
	// where a member is typed as BaseControl201606. A new subclass that is left off this list
	// fails to round-trip through such members.
	[DataContract(Namespace = "http://schemas.example/dataentry/2016/06")]
    [KnownType(typeof(HyperLink201606))]
    [KnownType(typeof(ImageControl201606))]
    [KnownType(typeof(IndexControl201606))]
    [KnownType(typeof(InvolvedFieldsControl201606))]
    [KnownType(typeof(InputControl201606))]
    [KnownType(typeof(LanguageButton201606))]
    [KnownType(typeof(LanguageSelector201606))]
    [KnownType(typeof(IndexItemButton201606))]
    [KnownType(typeof(GroupInvolvedFieldsControl201606))]
    [KnownType(typeof(EnumerationTextBox201606))]
    [KnownType(typeof(Grid201606))]
    [KnownType(typeof(ErrorTextControl201606))]
    [KnownType(typeof(Ellipse201606))]
    [KnownType(typeof(DropDownList201606))]
    [KnownType(typeof(DateControl201606))]
    [KnownType(typeof(ControlContainer201606))]
    [KnownType(typeof(ClassificationControl201606))]
    [KnownType(typeof(CategoryRadioButton201606))]
    [KnownType(typeof(CategoryControl201606))]
    [KnownType(typeof(CategoryCheckBox201606))]
    [KnownType(typeof(CategoryButton201606))]
    [KnownType(typeof(Button201606))]
    [KnownType(typeof(GroupErrorText201606))]
    [KnownType(typeof(Line201606))]
    [KnownType(typeof(NumberSlider201606))]
    [KnownType(typeof(LookupTextBox201606))]
    [KnownType(typeof(VideoControl201606))]
    [KnownType(typeof(UriControl201606))]
    [KnownType(typeof(TimeControl201606))]
    [KnownType(typeof(TextControl201606))]
    [KnownType(typeof(TableRowControl201606))]
    [KnownType(typeof(TableControl201606))]
    [KnownType(typeof(SuppressButton201606))]
    [KnownType(typeof(StringTextBox201606))]
    [KnownType(typeof(SpecialAnswerRadioButton201606))]
    [KnownType(typeof(SpecialAnswerControl201606))]
    [KnownType(typeof(SpecialAnswerCheckBox201606))]
    [KnownType(typeof(SpecialAnswerButton201606))]
    [KnownType(typeof(Shape201606))]
    [KnownType(typeof(SetTextBox201606))]
    [KnownType(typeof(RouteItemsSuppressButton201606))]
    [KnownType(typeof(RouteItemsErrorText201606))]
    [KnownType(typeof(ResponseControl201606))]
    [KnownType(typeof(Rectangle201606))]
    [KnownType(typeof(ParallelTabs201606))]
    [KnownType(typeof(ParallelButton201606))]
    [KnownType(typeof(Panel201606))]
    [KnownType(typeof(PageSuppressButton201606))]
    [KnownType(typeof(PageInvolvedFieldsControl201606))]
    [KnownType(typeof(PageErrorText201606))]
    [KnownType(typeof(NumberTextBox201606))]
    [KnownType(typeof(LookupControl201606))]
    [KnownType(typeof(BindableButton201606))]
    [KnownType(typeof(GroupSuppressButton201606))]
    [KnownType(typeof(ActionsControl201606))]
    [KnownType(typeof(AudioControl201606))]
    public abstract class BaseControl201606 : IStyleBaseControl, IBaseControl, IHasBackgroundDefined, IHasControlStyleName, IHasEnabled, IHasScreenReaderText, IHasGetToolTip, IHasCustomProperties201606, IHasGetCustomProperties, IHasToolTipFont, IHasToolTipFontName, Common.TextMarkup.IHasMaximize, IHasAppliedTemplateInfo
    {
        /// <summary>
        /// Abstract, so every non-abstract subclass must supply its own kind, and that value is
        /// serialized with the other members.
        /// </summary>
        [DataMember]
        public abstract ControlKind201606 Kind { get; set; }

        /// <summary>
        /// RowIndex, ColumnIndex, RowSpan and ColSpan are stored as set, with no range or zero
        /// check in this class.
        /// </summary>
        [DataMember]
        public int RowIndex { get; set; }

        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public int RowSpan { get; set; }

        [DataMember]
        public int ColSpan { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public Visibility Visibility { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public string ScreenReaderText { get; set; }

        [DataMember]
        public RichText201606 ToolTip { get; set; }

        [DataMember]
        public FontInfo ToolTipFont { get; set; }

        [DataMember]
        public string ToolTipFontName { get; set; }

        /// <summary>
        /// Can be null, and GetCustomProperties passes a null array through unchanged.
        /// </summary>
        [DataMember]
        public CustomProperty201606[] CustomProperties { get; set; }

        [DataMember]
        public string TemplateTargetName { get; set; }

        [DataMember]
        public string PlaceholderKindName { get; set; }

        [DataMember]
        public string ControlStyleName { get; set; }

        /// <summary>
        /// Named style entries read only through GetProperty. The array and its entries may be
        /// null, and a name may appear more than once.
        /// </summary>
        [DataMember]
        public PropertyStyle[] StylableProperties { get; set; }

        /// <summary>
        /// Returns null when no tooltip was set.
        /// </summary>
        public IRichText GetToolTip()
        {
            return ToolTip;
        }

        /// <summary>
        /// A null tooltip is skipped. An override that does not call base.Maximize leaves the
        /// tooltip unexpanded.
        /// </summary>
        public virtual void Maximize()
        {
            if (ToolTip != null)
            {
                ToolTip.Maximize();
            }
        }

        /// <summary>
        /// Returns null when the array is null or the name is null or empty, and skips null
        /// entries. Names match ordinal and case-insensitively, and the first match wins, so with
        /// entries "background" then "Background", GetProperty("Background") returns the first.
        /// </summary>
        internal PropertyStyle GetProperty(string name)
        {
            if (StylableProperties != null && !string.IsNullOrEmpty(name))
            {
                return StylableProperties.FirstOrDefault(ps => ps != null && name.Equals(ps.Name, StringComparison.OrdinalIgnoreCase));
            }
            return null;
        }

        public bool BackgroundDefined(out IBrush brush)
        {
            // Set before any lookup so that every false result leaves brush null.
            brush = null;
            PropertyStyle ps = GetProperty("Background");
            if (ps != null)
            {
                // An entry named Background whose value is some other property-value type counts
                // as not defined.
                var prop = ps.Value as BrushPropertyValue201606;
                if (prop != null)
                {
                    brush = prop.GetValue();
                    // The entry can exist and still yield no brush, and then the result is false.
                    return brush != null;
                }
            }
            return false;
        }

        public bool HorizontalAlignmentDefined(out HorizontalAlignment aligment)
        {
            // Stretch is the out value whenever the result is false. Alignment is a value type, so
            // a correctly typed entry always gives true.
            aligment = HorizontalAlignment.Stretch;
            PropertyStyle ps = GetProperty("HorizontalAlignment");
            if (ps != null)
            {
                var prop = ps.Value as HorizontalAlignmentPropertyValue201606;
                if (prop != null)
                {
                    aligment = prop.Value;
                    return true;
                }
            }
            return false;
        }

        public bool VerticalAlignmentDefined(out VerticalAlignment aligment)
        {
            aligment = VerticalAlignment.Stretch;
            // Same pattern as the horizontal case, with Stretch as the fallback.
            PropertyStyle ps = GetProperty("VerticalAlignment");
            if (ps != null)
            {
                var prop = ps.Value as VerticalAlignmentPropertyValue201606;
                if (prop != null)
                {
                    aligment = prop.Value;
                    return true;
                }
            }
            return false;
        }

        public bool HeightDefined(out Unit height)
        {
            // Unit is a reference type here, so a matching entry whose Value is null still returns
            // false, and the same holds for Width and Margin below.
            height = null;
            PropertyStyle ps = GetProperty("Height");
            if (ps != null)
            {
                var prop = ps.Value as UnitPropertyValue201606;
                if (prop != null)
                {
                    height = prop.Value;
                    return height != null;
                }
            }
            return false;
        }

        public bool WidthDefined(out Unit width)
        {
            width = null;
            PropertyStyle ps = GetProperty("Width");
            if (ps != null)
            {
                var prop = ps.Value as UnitPropertyValue201606;
                if (prop != null)
                {
                    width = prop.Value;
                    return width != null;
                }
            }
            return false;
        }

        public bool MarginDefined(out Thickness margin)
        {
            margin = null;
            PropertyStyle ps = GetProperty("Margin");
            if (ps != null)
            {
                var prop = ps.Value as ThicknessPropertyValue201606;
                if (prop != null)
                {
                    margin = prop.Value;
                    return margin != null;
                }
            }
            return false;
        }

        /// <summary>
        /// The array is returned as is (array covariance) rather than copied, so callers see later
        /// changes to CustomProperties.
        /// </summary>
        public IEnumerable<Layout.Types.ICustomProperty> GetCustomProperties()
        {
            return CustomProperties;
        }
    }
}
