/*
 * Three versions of the category-button data contract, each tied to its own XML namespace so that
 * data in that format fills the matching class. Each class keeps its label text, text alignment,
 * margin, border and, from the second version on, corner radius and screen-reader text as plain
 * auto-properties that the serializer fills. Callers reach these values through shared interfaces:
 * GetText hands out the version-specific rich text as IRichText, GetHorizontalTextAlignment
 * returns the nullable alignment as is, and each Defined method copies a member into its out
 * parameter and reports whether it is non-null. Kind is fixed by the concrete type in every
 * version, so stored data cannot change it.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Oldest category-button format (2013/03). The border width here is a single int rather than a
    /// Thickness, and there is no corner rounding or vertical alignment.
    /// </summary>
    [DataContract( Namespace = "http://www.blaise.com/dataentry/2013/03" )]
    public class CategoryButton : CategoryControl,
        ICategoryButtonExplicit,
        IHasRichText,
        IHasBorderWidth
    {
        #region CategoryControl Members

        /// <summary>
        /// Kind is written out, but the setter throws away incoming values, so the type alone
        /// decides it.
        /// </summary>
        [DataMember]
        public override ControlKind Kind
        {
            get
            {
                return ControlKind.CategoryButton;
            }
            // The setter must exist because a DataMember property is written back through its
            // setter during deserialization. Since the body is empty, a stored Kind of any value
            // is read and then dropped.
            set
            {
                // ReadOnly property - nothing to do.
            }
        }

        #endregion

        #region ICategoryButton Members

        /// <summary>
        /// Text is null when the stored data has no label, and GetText passes that null on, so
        /// callers must check it.
        /// </summary>
        [DataMember]
        public RichText Text
        {
            get;
            set;
        }

        /// <summary>
        /// This is nullable, so an unset horizontal alignment stays null and is passed through
        /// unchanged by GetHorizontalTextAlignment.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment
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

        /// <summary>
        /// Because this is a plain int, an unset width reads as 0 and cannot be told apart from an
        /// explicit zero. That is why this version has no BorderWidthDefined.
        /// </summary>
        [DataMember]
        public int BorderWidth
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

        #endregion
        #region IHasGetHorizontalTextAlignment Members

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// The parameter is not nullable, so this method can set an alignment but cannot clear it
        /// back to null. Clearing needs the property itself.
        /// </summary>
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

        #region IHasBorderColorDefined Members

        /// <summary>
        /// Only a null color counts as undefined.
        /// </summary>
        public bool BorderColorDefined( out Color borderColor )
        {
            // The out value is assigned before the test, so a false result always comes with a
            // null color.
            borderColor = BorderColor;
            return null != borderColor;
        }

        #endregion

        #region IHasTextMarginDefined Members

        /// <summary>
        /// Only null counts as undefined. Any non-null Thickness is reported as defined, whatever
        /// its sides hold.
        /// </summary>
        public bool TextMarginDefined( out Thickness textMargin )
        {
            textMargin = TextMargin;
            return null != textMargin;
        }

        #endregion
    }

    /// <summary>
    /// The 2013/09 format adds a per-side Thickness border width, corner rounding and screen-reader
    /// text to the category button.
    /// </summary>
    [DataContract( Namespace = "http://www.blaise.com/dataentry/2013/09" )]
    public class CategoryButton2 : CategoryControl2,
        ICategoryButtonExplicit,
        IHasRichText2,
        IHasBorderWidth2,
        IHasBorderWidthDefined,
        IHasCornerRadius,
        IHasCornerRadiusDefined,
        IHasScreenReaderText
    {
        #region CategoryControl Members

        /// <summary>
        /// Kind has no setter, so it is not part of the stored data.
        /// </summary>
        public override ControlKind2 Kind
        {
            get
            {
                return ControlKind2.CategoryButton;
            }
        }

        #endregion

        #region ICategoryButton2 Members
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment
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
        /// The text type changes to RichText2 here, but GetText still returns IRichText, so callers
        /// need not know the version.
        /// </summary>
        [DataMember]
        public RichText2 Text
        {
            get;
            set;
        }

        /// <summary>
        /// A Thickness replaces the int of the first version. A missing width now deserializes as
        /// null, and BorderWidthDefined then returns false.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth
        {
            get;
            set;
        }

        [DataMember]
        public CornerRadius CornerRadius
        {
            get;
            set;
        }

        /// <summary>
        /// No accessor or Defined check covers this string, so callers must test it for null or
        /// empty themselves.
        /// </summary>
        [DataMember]
        public string ScreenReaderText
        {
            get;
            set;
        }

        #endregion

        #region IHasGetHorizontalTextAlignment Members

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// After this call GetHorizontalTextAlignment always returns a value with HasValue true.
        /// </summary>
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

        #region IHasBorderColorDefined Members

        public bool BorderColorDefined( out Color borderColor )
        {
            borderColor = BorderColor;
            return null != borderColor;
        }

        #endregion

        #region IHasBorderWidthDefined Members

        /// <summary>
        /// A null Thickness means no border width was given.
        /// </summary>
        public bool BorderWidthDefined( out Thickness borderWidth )
        {
            // Same out-then-test pattern as BorderColorDefined: false always pairs with a null out
            // value.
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

        #region IHasCornerRadiusDefined Members

        /// <summary>
        /// A null CornerRadius means no rounding was given.
        /// </summary>
        public bool CornerRadiusDefined( out CornerRadius cornerRadius )
        {
            cornerRadius = CornerRadius;
            return null != cornerRadius;
        }

        #endregion
    }

    /// <summary>
    /// The 2013/12 format adds vertical text alignment to the 2013/09 category-button fields.
    /// </summary>
    [DataContract( Namespace="http://www.blaise.com/dataentry/2013/12" )]
    public class CategoryButton3 : CategoryControl3,
        ICategoryButtonExplicit,
        IHasRichText3,
        IHasBorderWidth2,
        IHasBorderWidthDefined,
        IHasCornerRadius,
        IHasCornerRadiusDefined,
        IHasScreenReaderText,
        IHasVerticalTextAlignment,
        IHasVerticalTextAlignmentDefined
    {
        #region CategoryControl3 Members

        /// <summary>
        /// The override returns ControlKind3 because its type must match the declaration in
        /// CategoryControl3. It has no DataMember, so it is computed on each read and never stored.
        /// </summary>
        public override ControlKind3 Kind
        {
            get
            {
                return ControlKind3.CategoryButton;
            }
        }

        #endregion

        #region ICategoryButton3 Members

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// This is a non-nullable enum, so a missing value reads back as the enum default and still
        /// counts as defined.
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

        [DataMember]
        public RichText3 Text
        {
            get;
            set;
        }

        /// <summary>
        /// This is written in compact form but behaves like the expanded properties above. Null
        /// means undefined through BorderWidthDefined.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Like the 2013/09 version, this has no accessor or null check, so callers must test it
        /// for null themselves.
        /// </summary>
        [DataMember]
        public string ScreenReaderText { get; set; }

        #endregion

        #region IHasGetHorizontalTextAlignment Members

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment( HorizontalAlignment value )
        {
            // The value is wrapped into the nullable property, so a later get reports it as set.
            HorizontalTextAlignment = value;
        }

        #endregion

        #region IHasGetText Members

        public IRichText GetText()
        {
            return Text;
        }

        #endregion

        #region IHasBorderColorDefined Members

        public bool BorderColorDefined( out Color borderColor )
        {
            // A null color gives false, and the caller receives that null in the out parameter.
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
        /// Always true, because a VerticalAlignment value always exists, even when it was never set
        /// explicitly.
        /// </summary>
        public bool VerticalTextAlignmentDefined( out VerticalAlignment alignment )
        {
            alignment = VerticalTextAlignment;
            // For example, a button whose stored data had no vertical alignment returns true with
            // default(VerticalAlignment). Callers therefore cannot tell an unset value from one
            // set explicitly to the default.
            return true;
        }

        #endregion

        #region IHasCornerRadiusDefined Members

        public bool CornerRadiusDefined( out CornerRadius cornerRadius )
        {
            // The out value is assigned first, so a false result always comes with a null radius.
            cornerRadius = CornerRadius;
            return null != cornerRadius;
        }

        #endregion
    }
}
