/*
 * Defines seven serializable button descriptions, Button through Button7, each bound to its own
 * data-contract namespace and built on its own ActionsControl base class. Each later class repeats
 * the members of the one before and adds more: the int border width becomes a Thickness with a
 * corner radius, then a vertical text alignment appears, then a font. Every class also implements
 * accessor interfaces through small Get, Set and Defined methods. Each Defined method copies a
 * property into an out parameter and reports whether a value is present, so callers can treat all
 * the versions alike.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Serialized under its own contract namespace; the data contract serializer matches elements
    /// by name and namespace, so changing this string breaks reading data written for this version.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2013/03")]
    public class Button : ActionsControl, IButton4, IHasRichText, IHasBorderWidth
    {
        #region Introduced in Version 20130317

        /// <summary>
        /// Marked as a data member so the kind is written out, but the setter discards whatever it
        /// is given. Deserialized input can never change it, and the getter always reports
        /// ControlKind.Button.
        /// </summary>
        [DataMember]
        public override ControlKind Kind
        {
            get { return ControlKind.Button; }
            set { }
        }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText Text { get; set; }

        /// <summary>
        /// A plain int width here. From Button2 onward BorderWidth is a Thickness with its own
        /// BorderWidthDefined check.
        /// </summary>
        [DataMember]
        public int BorderWidth { get; set; }

        #endregion

        /// <summary>
        /// Returns the stored value unchanged, so null means no horizontal alignment was set.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// Takes a non-nullable value, so this method can set an alignment but cannot clear it back
        /// to null. Assign the property directly to clear it.
        /// </summary>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Exposes the version-specific RichText through the shared IRichText interface. Returns
        /// null when no text is set.
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Try-style accessor: the out parameter always receives the current BorderColor, and the
        /// result says whether it is non-null. For example, with BorderColor unset, borderColor
        /// comes back null and the method returns false.
        /// </summary>
        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        /// <summary>
        /// Same pattern for TextMargin. Read textMargin only when this returns true.
        /// </summary>
        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }
    }

    /// <summary>
    /// Second button contract, with its own namespace and base class. It turns BorderWidth into a
    /// Thickness and adds CornerRadius along with the Defined accessors for both.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2013/09")]
    public class Button2 : ActionsControl2, IButton4, IHasRichText2, IHasBorderWidth2, IHasBorderWidthDefined, IHasCornerRadius, IHasCornerRadiusDefined
    {
        #region Introduced in Version 20130317

        /// <summary>
        /// Read-only and not marked as a data member in this class, so the kind comes from the
        /// class itself and never from serialized data.
        /// </summary>
        public override ControlKind2 Kind
        {
            get { return ControlKind2.Button; }
        }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText2 Text { get; set; }

        #endregion

        #region Introduced in Version 20130909

        /// <summary>
        /// Replaces Button's int width with a Thickness. Because it can now be null, it gains
        /// BorderWidthDefined.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth { get; set; }

        /// <summary>
        /// Optional corner rounding. CornerRadiusDefined reports whether it was supplied.
        /// </summary>
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #endregion

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        /// <summary>
        /// Returns false when BorderWidth is null; borderWidth is assigned in both cases.
        /// </summary>
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return (cornerRadius != null);
        }
    }

    /// <summary>
    /// Adds VerticalTextAlignment and its two interfaces to the Button2 members, on
    /// ActionsControl3.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2013/12")]
    public class Button3 : ActionsControl3, IButton4, IHasRichText3, IHasBorderWidth2, IHasBorderWidthDefined, IHasCornerRadius, IHasCornerRadiusDefined, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        #region Introduced in Version 20130317

        public override ControlKind3 Kind
        {
            get { return ControlKind3.Button; }
        }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText3 Text { get; set; }

        #endregion

        #region Introduced in Version 20130909

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #endregion

        #region Introduced in Version 20131215

        /// <summary>
        /// Non-nullable, unlike HorizontalTextAlignment in this class. When the member is absent
        /// from serialized input, it keeps the default value of the enum type.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }

        /// <summary>
        /// Always returns true because a non-nullable enum cannot be missing. Callers receive the
        /// enum default when no alignment was ever set.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return (cornerRadius != null);
        }
    }

    /// <summary>
    /// Same members as Button3, but it implements IButtonExplicit and IButton in place of IButton4
    /// and reports a ControlKind4 kind.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2014/03")]
    public class Button4 : ActionsControl4, IButtonExplicit, IButton, IHasRichText4, IHasBorderWidth2, IHasBorderWidthDefined, IHasCornerRadius, IHasCornerRadiusDefined, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        #region Introduced in Version 20130317

        /// <summary>
        /// Getter only, returning the ControlKind4 member for buttons; nothing here serializes it.
        /// </summary>
        public override ControlKind4 Kind
        {
            get { return ControlKind4.Button; }
        }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText4 Text { get; set; }

        #endregion

        #region Introduced in Version 20130909

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #endregion

        #region Introduced in Version 20131215

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }

        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return (cornerRadius != null);
        }
    }

    /// <summary>
    /// Keeps Button4's ControlKind4 kind but moves to IButton5, and HorizontalTextAlignment stops
    /// being nullable.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2014/06")]
    public class Button5 : ActionsControl5, IButton5, IHasRichText5, IHasBorderWidth2, IHasBorderWidthDefined, IHasCornerRadius, IHasCornerRadiusDefined, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        #region Introduced in Version 20130317

        public override ControlKind4 Kind
        {
            get { return ControlKind4.Button; }
        }

        /// <summary>
        /// No longer nullable, so it always holds a value, the enum default when unset.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText5 Text { get; set; }

        #endregion

        #region Introduced in Version 20130909

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #endregion

        #region Introduced in Version 20131215

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion

        /// <summary>
        /// The non-nullable property is lifted to HorizontalAlignment?, so in this class the result
        /// is never null, although the return type stays nullable as in the earlier classes.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// Unlike the earlier classes, there is no way to get back to an unset state here, because
        /// the property itself cannot hold null.
        /// </summary>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }

        /// <summary>
        /// Returns true unconditionally, matching Button3 and Button4.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return (cornerRadius != null);
        }
    }

    /// <summary>
    /// Same members as Button5 on ActionsControl6. No rich-text interface appears in its list, but
    /// Text is still serialized and still exposed through GetText.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2014/09")]
    public class Button6 : ActionsControl6, IButton5, IHasBorderWidth2, IHasBorderWidthDefined, IHasCornerRadius, IHasCornerRadiusDefined, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
         #region Introduced in Version 20130317

        public override ControlKind4 Kind
        {
            get { return ControlKind4.Button; }
        }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        /// <summary>
        /// RichText6 is the text type for this version. GetText hands it out as IRichText.
        /// </summary>
        [DataMember]
        public RichText6 Text { get; set; }

        #endregion

        #region Introduced in Version 20130909

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #endregion

        #region Introduced in Version 20131215

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }

        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return (cornerRadius != null);
        }
    }

    /// <summary>
    /// Moves to ControlKind5, adds a Font member with IHasFont, and overrides Maximize so that the
    /// change also reaches the button's text.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyentry.example/dataentry/2014/12")]
    public class Button7 : ActionsControl7, IButton5, IHasBorderWidth2, IHasBorderWidthDefined, IHasCornerRadius, IHasCornerRadiusDefined, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasFont
    {
        #region Introduced in Version 20130317

        /// <summary>
        /// Unlike Button5 and Button6, this reports through ControlKind5, so code that switches on
        /// ControlKind4 does not see this class.
        /// </summary>
        public override ControlKind5 Kind
        {
            get { return ControlKind5.Button; }
        }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public RichText7 Text { get; set; }

        #endregion

        #region Introduced in Version 20130909

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #endregion

        #region Introduced in Version 20131215

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        #endregion

        /// <summary>
        /// Font settings for the button. It has no Defined accessor, so callers read the property
        /// itself and must handle it being unset.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Runs the base class's Maximize first, then forwards to the text. The null check lets a
        /// button without text maximize without throwing.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (Text != null)
                Text.Maximize();
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return (borderColor != null);
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return (textMargin != null);
        }

        /// <summary>
        /// Always true, as in the earlier versions; the enum default stands in when nothing was
        /// set.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }
        /// <summary>
        /// Returns false when CornerRadius is null; cornerRadius is assigned either way.
        /// </summary>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return (cornerRadius != null);
        }
    }
}
