/*
 * Declares seven serializable data-contract classes that each describe a special-answer button in
 * the data-entry layout, one per contract namespace, all with the same styling members: rich text,
 * horizontal and vertical text alignment, text margin, border width and colour, and corner radius.
 * Each class derives from the matching special-answer control base and reports a fixed control
 * kind. Callers read the style through interface methods. The *Defined methods copy a property
 * into an out parameter and return whether it was set, so a caller can fall back to another value
 * when they return false. The later classes also serialize a font and pass Maximize on to their
 * text.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// DataContractSerializer identifies this type by namespace plus contract name, so this
    /// namespace string must stay unchanged for stored or exchanged data to keep deserializing into
    /// this class.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class SpecialAnswerButton3 : SpecialAnswerControl3, ISpecialAnswerButton4
    {
        /// <summary>
        /// Kind has no DataMember attribute, so it is never written to the wire; it is computed on
        /// every read, and a deserialized instance still reports SpecialAnswerButton.
        /// </summary>
        public override ControlKind3 Kind { get { return ControlKind3.SpecialAnswerButton; } }

        [DataMember]
        public RichText3 Text { get; set; }
        /// <summary>
        /// This is nullable in this class, so a missing or null value in the serialized data leaves
        /// it unset, and GetHorizontalTextAlignment then returns null.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }
        /// <summary>
        /// This is not nullable, so a value absent from the serialized data leaves the type's
        /// default value rather than an unset marker.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Returns the stored nullable value as is; null means no horizontal alignment was given
        /// for this button.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// Takes a non-nullable value, so this setter can set an alignment but cannot clear it back
        /// to null; only assigning the property directly can do that.
        /// </summary>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Exposes Text through the IRichText interface so callers need not know which RichText
        /// class this version uses; it returns null when no text was set.
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Copies BorderColor into the out parameter and returns true only when it is not null. On
        /// false the out value is null and the caller should use its own default.
        /// </summary>
        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        /// <summary>
        /// Same pattern as BorderColorDefined: false means BorderWidth is null and the out value is
        /// null.
        /// </summary>
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        /// <summary>
        /// Returns false when TextMargin is null, with null in the out parameter.
        /// </summary>
        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Always returns true because VerticalTextAlignment is not nullable here; if the property
        /// was never set, the caller gets the type's default value and cannot tell it was never
        /// set.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        /// <summary>
        /// Returns false only when CornerRadius is null.
        /// </summary>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }

    /// <summary>
    /// Has the same members and behaviour as SpecialAnswerButton3 but derives from
    /// SpecialAnswerControl4, uses RichText4, and lives in its own namespace, so the two types are
    /// distinct on the wire.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class SpecialAnswerButton4 : SpecialAnswerControl4, ISpecialAnswerButton4
    {
        /// <summary>
        /// Uses ControlKind4, unlike SpecialAnswerButton3, which uses ControlKind3.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerButton; } }

        [DataMember]
        public RichText4 Text { get; set; }
        /// <summary>
        /// Still nullable here, so GetHorizontalTextAlignment can return null, as in
        /// SpecialAnswerButton3.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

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
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Always true, for the same reason as in SpecialAnswerButton3.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }

    /// <summary>
    /// This is in the 2014/06 namespace of the other version 5 controls. Its contract name defaults
    /// to the class name, so renaming the class changes its wire format.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class SpecialAnswerButton5 : SpecialAnswerControl5, ISpecialAnswerButton5
    {
        /// <summary>
        /// Reuses ControlKind4, the same kind enum as SpecialAnswerButton4, even though the base
        /// class and namespace differ.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerButton; } }

        [DataMember]
        public RichText5 Text { get; set; }
        /// <summary>
        /// From this class on the property is not nullable, so an absent value deserializes to the
        /// enum's default instead of null.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// The non-nullable property is lifted to a nullable result, so this method never returns
        /// null for this class. For example, a button deserialized without this member returns the
        /// enum's default value.
        /// </summary>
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
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Always true; the out value is whatever VerticalTextAlignment holds.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }

    /// <summary>
    /// Matches SpecialAnswerButton5 member for member, except for its base class, its RichText6
    /// text type and its contract namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class SpecialAnswerButton6 : SpecialAnswerControl6, ISpecialAnswerButton5
    {
        /// <summary>
        /// Still ControlKind4, shared with SpecialAnswerButton4 and SpecialAnswerButton5.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerButton; } }

        [DataMember]
        public RichText6 Text { get; set; }
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Never null here, because HorizontalTextAlignment is not nullable.
        /// </summary>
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
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }

    /// <summary>
    /// Adds IHasFont and a serialized Font member, and overrides Maximize so that the text is
    /// processed along with the base control.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class SpecialAnswerButton7 : SpecialAnswerControl7, ISpecialAnswerButton5, IHasFont
    {
        /// <summary>
        /// Uses ControlKind5, a different enum from the ControlKind4 used by the previous three
        /// classes.
        /// </summary>
        public override ControlKind5 Kind { get { return ControlKind5.SpecialAnswerButton; } }

        [DataMember]
        public RichText7 Text { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Font is a DataMember, so it is written and read with the rest of the contract. Nothing
        /// in this class reads it or checks it for null.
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
        /// Runs the base class's Maximize first and then the text's, so the base work always
        /// happens even when there is no text.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            // Text may be null after deserialization when the member was absent, so it is checked
            // before the call.
            if (Text != null)
            {
                Text.Maximize();
            }
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Returns true whatever value the property holds.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }

    /// <summary>
    /// Same shape as SpecialAnswerButton7, including Font and the Maximize override, but built on
    /// SpecialAnswerControl8 with RichText8 and its own namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class SpecialAnswerButton8 : SpecialAnswerControl8, ISpecialAnswerButton5, IHasFont
    {
        /// <summary>
        /// Uses ControlKind8 rather than ControlKind5.
        /// </summary>
        public override ControlKind8 Kind { get { return ControlKind8.SpecialAnswerButton; } }

        [DataMember]
        public RichText8 Text { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Serialized like the other members; it is null when the data carried no font.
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
        /// Calls base.Maximize before Text.Maximize and skips the text step when Text is null, as
        /// SpecialAnswerButton7 does.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (Text != null)
            {
                Text.Maximize();
            }
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Always true, because the property cannot be null.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }

    /// <summary>
    /// The latest shape in this set: the same members as SpecialAnswerButton8 on
    /// SpecialAnswerControl201511 with RichText201511.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class SpecialAnswerButton201511 : SpecialAnswerControl201511, ISpecialAnswerButton5, IHasFont
    {
        /// <summary>
        /// The kind comes from ControlKind201511, a separate enum from the earlier kind enums.
        /// </summary>
        public override ControlKind201511 Kind { get { return ControlKind201511.SpecialAnswerButton; } }

        [DataMember]
        public RichText201511 Text { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Font is part of the serialized contract and is exposed through IHasFont.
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
        /// Runs the base class's Maximize, then the text's when Text is present; a null Text is
        /// simply skipped.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (Text != null)
            {
                Text.Maximize();
            }
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            borderColor = BorderColor;
            return borderColor != null;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        /// <summary>
        /// Always returns true; the caller cannot tell an explicit value from the default.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = VerticalTextAlignment;
            return true;
        }

        /// <summary>
        /// Returns false when CornerRadius is null, which leaves null in the out parameter.
        /// </summary>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }
    }
}
