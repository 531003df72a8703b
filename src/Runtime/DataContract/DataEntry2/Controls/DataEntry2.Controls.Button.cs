/*
 * Defines four button data contracts for data entry, each bound to its own contract namespace and
 * derived from a matching actions-control base. The first three keep their alignment, margin,
 * border, corner and font settings as plain serialized properties. For these three, the Defined
 * queries copy the stored value out and report whether it is non-null, except vertical alignment,
 * which always reports true. The last keeps only kind, text and font fields and answers the same
 * queries by fetching a named property style through the inherited GetProperty and casting its
 * value to the expected wrapper. In every class, Maximize runs the base logic and then the text's,
 * when text is set.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Button whose styling lives in its own serialized properties. No DataMember sets a Name, so
    /// each property name is also its serialized element name, and renaming one changes what stored
    /// data fills it.
    /// </summary>
    [DataContract( Namespace = "http://www.blaise.com/dataentry/2015/06" )]
    public class Button8 : ActionsControl8,
        IButton5, IHasGetText, IHasFont
    {
        #region Control Members

        /// <summary>
        /// Has no setter and no DataMember, so it is never serialized and always reads Button for
        /// this type.
        /// </summary>
        public override ControlKind8 Kind
        {
            get
            {
                return ControlKind8.Button;
            }
        }

        #endregion

        #region IButton2 Members

        /// <summary>
        /// GetHorizontalTextAlignment and SetHorizontalTextAlignment read and write this same
        /// stored value.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// Read back by VerticalTextAlignmentDefined, which reports it as defined whatever it
        /// holds.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment
        {
            get;
            set;
        }

        [DataMember]
        public Thickness TextMargin
        {
            get;
            set;
        }

        [DataMember]
        public Color BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// May be null. GetText passes it through unchanged and Maximize skips it when null.
        /// </summary>
        [DataMember]
        public RichText8 Text
        {
            get;
            set;
        }

        /// <summary>
        /// Checked for null by BorderWidthDefined, so a missing width reads as undefined rather
        /// than as a zero thickness.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public FontInfo Font { get; set; }

        #endregion

        #region IHasGetHorizontalTextAlignment Members

        /// <summary>
        /// Wraps the stored value in a nullable, so this method never returns null here; only
        /// Button201606 can report an unset alignment.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment( HorizontalAlignment value )
        {
            HorizontalTextAlignment = value;
        }

        #endregion

        #region IHasGetText Members

        /// <summary>
        /// Exposes the concrete rich text through the IRichText interface; the result is null when
        /// no text is set.
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        #endregion

        #region IHasPropertyValues Members

        /// <summary>
        /// The base work runs first, then the text is maximized when present; a null Text is
        /// skipped rather than dereferenced.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();

            if( null != Text )
            {
                Text.Maximize();
            }
        }

        #endregion

        #region IHasBorderColorDefined Members

        /// <summary>
        /// Copies the stored colour into the out parameter even when it is null, so callers receive
        /// null together with false when no colour was set.
        /// </summary>
        public bool BorderColorDefined( out Color borderColor )
        {
            borderColor = BorderColor;
            return null != borderColor;
        }

        #endregion

        #region IHasBorderWidthDefined Members

        public bool BorderWidthDefined( out Thickness borderWidth )
        {
            borderWidth = BorderWidth;
            return null != borderWidth;
        }

        #endregion

        #region IHasTextMarginDefined Members

        public bool TextMarginDefined( out Thickness textMargin )
        {
            textMargin = TextMargin;
            return null != textMargin;
        }

        #endregion
        #region IHasVerticalTextAlignmentDefined Members

        /// <summary>
        /// Unlike the other Defined queries, there is no null check. The stored alignment is always
        /// reported as defined, so callers never fall back to their own default through this
        /// method.
        /// </summary>
        public bool VerticalTextAlignmentDefined( out VerticalAlignment alignment )
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        #endregion

        #region IHasCornerRadiusDefined Members

        public bool CornerRadiusDefined( out CornerRadius cornerRadius )
        {
            cornerRadius = CornerRadius;
            return null != cornerRadius;
        }


        #endregion
    }

    /// <summary>
    /// Same members and behaviour as Button8, but with a different contract namespace, base class,
    /// kind enum and rich-text type.
    /// </summary>
    [DataContract( Namespace = "http://www.blaise.com/dataentry/2015/11" )]
    public class Button201511 : ActionsControl201511,
    IButton5, IHasFont
    {
        #region Control Members

        /// <summary>
        /// Returns the kind value from the enum that belongs to this contract's base; not
        /// serialized.
        /// </summary>
        public override ControlKind201511 Kind
        {
            get
            {
                return ControlKind201511.Button;
            }
        }

        #endregion

        #region IButton2 Members

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment
        {
            get;
            set;
        }

        [DataMember]
        public Thickness TextMargin
        {
            get;
            set;
        }

        [DataMember]
        public Color BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Typed to this contract's rich-text class. GetText exposes it as IRichText, and Maximize
        /// forwards to it when it is non-null.
        /// </summary>
        [DataMember]
        public RichText201511 Text
        {
            get;
            set;
        }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public FontInfo Font { get; set; }

        #endregion

        #region IHasGetHorizontalTextAlignment Members

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment( HorizontalAlignment value )
        {
            HorizontalTextAlignment = value;
        }

        #endregion

        #region IHasGetText Members

        public IRichText GetText()
        {
            return Text;
        }

        #endregion

        #region IHasPropertyValues Members

        /// <summary>
        /// Same order as in Button8: base first, then the text if one is set.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();

            if( null != Text )
            {
                Text.Maximize();
            }
        }

        #endregion

        #region IHasBorderColorDefined Members

        public bool BorderColorDefined( out Color borderColor )
        {
            borderColor = BorderColor;
            return null != borderColor;
        }

        #endregion

        #region IHasBorderWidthDefined Members

        public bool BorderWidthDefined( out Thickness borderWidth )
        {
            borderWidth = BorderWidth;
            return null != borderWidth;
        }

        #endregion

        #region IHasTextMarginDefined Members

        public bool TextMarginDefined( out Thickness textMargin )
        {
            textMargin = TextMargin;
            return null != textMargin;
        }

        #endregion
        #region IHasVerticalTextAlignmentDefined Members

        /// <summary>
        /// Always returns true, as in Button8, whatever alignment is stored.
        /// </summary>
        public bool VerticalTextAlignmentDefined( out VerticalAlignment alignment )
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        #endregion

        #region IHasCornerRadiusDefined Members

        public bool CornerRadiusDefined( out CornerRadius cornerRadius )
        {
            cornerRadius = CornerRadius;
            return null != cornerRadius;
        }

        #endregion
    }

    /// <summary>
    /// Third field-based button, with the same behaviour as the two above and its own namespace,
    /// base, kind enum and rich-text type.
    /// </summary>
    [DataContract( Namespace = "http://www.blaise.com/dataentry/2016/03" )]
    public class Button201603 : ActionsControl201603,
    IButton5, IHasFont
    {
        #region Control Members

        public override ControlKind201603 Kind
        {
            get
            {
                return ControlKind201603.Button;
            }
        }

        #endregion

        #region IButton2 Members

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment
        {
            get;
            set;
        }

        [DataMember]
        public Thickness TextMargin
        {
            get;
            set;
        }

        [DataMember]
        public Color BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Typed to this contract's rich-text class; null is allowed and is handled by GetText and
        /// Maximize as above.
        /// </summary>
        [DataMember]
        public RichText201603 Text
        {
            get;
            set;
        }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public FontInfo Font { get; set; }

        #endregion

        #region IHasGetHorizontalTextAlignment Members

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment( HorizontalAlignment value )
        {
            HorizontalTextAlignment = value;
        }

        #endregion

        #region IHasGetText Members

        public IRichText GetText()
        {
            return Text;
        }

        #endregion

        #region IHasPropertyValues Members

        public override void Maximize()
        {
            base.Maximize();

            if( null != Text )
            {
                Text.Maximize();
            }
        }

        #endregion

        #region IHasBorderColorDefined Members

        public bool BorderColorDefined( out Color borderColor )
        {
            borderColor = BorderColor;
            return null != borderColor;
        }

        #endregion

        #region IHasBorderWidthDefined Members

        public bool BorderWidthDefined( out Thickness borderWidth )
        {
            borderWidth = BorderWidth;
            return null != borderWidth;
        }

        #endregion

        #region IHasTextMarginDefined Members

        public bool TextMarginDefined( out Thickness textMargin )
        {
            textMargin = TextMargin;
            return null != textMargin;
        }

        #endregion
        #region IHasVerticalTextAlignmentDefined Members

        /// <summary>
        /// Always reports the stored alignment as defined.
        /// </summary>
        public bool VerticalTextAlignmentDefined( out VerticalAlignment alignment )
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        #endregion

        #region IHasCornerRadiusDefined Members

        public bool CornerRadiusDefined( out CornerRadius cornerRadius )
        {
            cornerRadius = CornerRadius;
            return null != cornerRadius;
        }

        #endregion
    }

    /// <summary>
    /// Serializes only kind, text, font and font name. Alignment, margin, border and corner values
    /// are not fields here; they are read as named property styles through the inherited
    /// GetProperty.
    /// </summary>
    [DataContract( Namespace = "http://www.blaise.com/dataentry/2016/06" )]
    public class Button201606 : ActionsControl201606,
        IButton,
        IHasGetText,
        IHasFont,
        IHasFontName,
        IHasVerticalTextAlignmentDefined,
        IHasBorderWidthDefined,
        IHasCornerRadiusDefined
    {
        #region Control Members

        /// <summary>
        /// Marked DataMember so the kind is written out. The empty setter lets deserialization
        /// assign it without error, while the getter keeps returning Button, so a stored kind never
        /// changes this object's kind.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get
            {
                return ControlKind201606.Button;
            }
            set
            { /* ReadOnly */ }
        }

        #endregion

        #region IButton Members

        [DataMember]
        public RichText201606 Text
        {
            get;
            set;
        }

        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }

        /// <summary>
        /// Serialized as a separate string next to Font; nothing in this class keeps the two in
        /// step.
        /// </summary>
        [DataMember]
        public string FontName
        {
            get;
            set;
        }

        #endregion

        #region IHasGetText Members

        public IRichText GetText()
        {
            return Text;
        }

        #endregion

        #region IHasPropertyValues Members

        public override void Maximize()
        {
            base.Maximize();

            if( null != Text )
            {
                Text.Maximize();
            }
        }

        #endregion

        #region IHasBorderColorDefined Members

        /// <summary>
        /// Starts from null so every early exit leaves the out value assigned. Returns true only
        /// when a style named BorderColor exists, its value is a ColorPropertyValue201606, and that
        /// wrapper holds a non-null colour. A style with another value type yields false, just like
        /// a missing one.
        /// </summary>
        public bool BorderColorDefined( out Color borderColor )
        {
            borderColor = null;
            // The key must match the name the style was stored under; any other spelling finds
            // nothing and the method returns false.
            PropertyStyle style = GetProperty( "BorderColor" );
            if( null != style )
            {
                // The as cast gives null instead of throwing when the value is of another type,
                // and the next check turns that into false.
                ColorPropertyValue201606 colorStyle = style.Value as ColorPropertyValue201606;
                if( null != colorStyle )
                {
                    borderColor = colorStyle.Value;
                    return null != borderColor;
                }
            }
            return false;
        }

        #endregion

        #region IHasBorderWidthDefined Members

        /// <summary>
        /// Same lookup pattern keyed on BorderWidth with a ThicknessPropertyValue201606 wrapper; a
        /// found wrapper holding null gives false with a null out value.
        /// </summary>
        public bool BorderWidthDefined( out Thickness borderWidth )
        {
            borderWidth = null;
            PropertyStyle style = GetProperty( "BorderWidth" );
            if( null != style )
            {
                ThicknessPropertyValue201606 thicknessStyle = style.Value as ThicknessPropertyValue201606;
                if( null != thicknessStyle )
                {
                    borderWidth = thicknessStyle.Value;
                    return null != borderWidth;
                }
            }
            return false;
        }

        #endregion

        #region IHasGetHorizontalTextAlignment Members

        /// <summary>
        /// Returns null when the style is missing or holds another value type. Callers can
        /// therefore tell an unset alignment from a real one, which the field-based buttons cannot
        /// report.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            PropertyStyle style = GetProperty( "HorizontalTextAlignment" );
            if( null != style )
            {
                HorizontalAlignmentPropertyValue201606 alignmentStyle = style.Value as HorizontalAlignmentPropertyValue201606;
                if( null != alignmentStyle )
                {
                    return alignmentStyle.Value;
                }
            }
            return null;
        }

        #endregion

        #region IHasTextMarginDefined Members

        /// <summary>
        /// Shares the ThicknessPropertyValue201606 wrapper with BorderWidthDefined, so the two
        /// settings are kept apart only by their style keys.
        /// </summary>
        public bool TextMarginDefined( out Thickness textMargin )
        {
            textMargin = null;
            PropertyStyle style = GetProperty( "TextMargin" );
            if( null != style )
            {
                ThicknessPropertyValue201606 thicknessStyle = style.Value as ThicknessPropertyValue201606;
                if( null != thicknessStyle )
                {
                    textMargin = thicknessStyle.Value;
                    return null != textMargin;
                }
            }
            return false;
        }

        #endregion
        #region IHasVerticalTextAlignmentDefined Members

        /// <summary>
        /// The out value is assigned on both paths, as C# requires. When no matching style exists
        /// it gets the default VerticalAlignment and the method returns false, so callers must
        /// check the result before using it. The found path returns true without a null test.
        /// </summary>
        public bool VerticalTextAlignmentDefined( out VerticalAlignment alignment )
        {
            PropertyStyle style = GetProperty( "VerticalTextAlignment" );
            if( null != style )
            {
                VerticalAlignmentPropertyValue201606 alignmentStyle = style.Value as VerticalAlignmentPropertyValue201606;
                if( null != alignmentStyle )
                {
                    alignment = alignmentStyle.Value;
                    return true;
                }
            }
            alignment = default( VerticalAlignment );
            return false;
        }

        #endregion

        #region IHasCornerRadiusDefined Members

        /// <summary>
        /// Mirrors BorderColorDefined with the CornerRadius key and a
        /// CornerRadiusPropertyValue201606 wrapper. A missing style, a different wrapper type or a
        /// null radius all give false with a null out value.
        /// </summary>
        public bool CornerRadiusDefined( out CornerRadius cornerRadius )
        {
            cornerRadius = null;
            PropertyStyle style = GetProperty( "CornerRadius" );
            if( null != style )
            {
                CornerRadiusPropertyValue201606 cornerRadiusStyle = style.Value as CornerRadiusPropertyValue201606;
                if( null != cornerRadiusStyle )
                {
                    cornerRadius = cornerRadiusStyle.Value;
                    return null != cornerRadius;
                }
            }
            return false;
        }

        #endregion
    }
}
