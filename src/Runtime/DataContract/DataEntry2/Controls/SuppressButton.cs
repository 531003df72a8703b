/*
 * Defines serializable data-contract classes for two data-entry controls, a string text box and a
 * suppress button, with one class for each contract namespace. Each class reports a fixed control
 * kind through an overridden Kind property that returns a member of the matching ControlKind enum.
 * The suppress button classes hold a field reference and a check name. The earliest ones also hold
 * their own text, alignment and margin, while later ones take those from a bindable button base.
 * The Defined methods copy a property into an out parameter and report whether it is non-null, so
 * callers can tell an absent optional style from a present one.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
    using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
    using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
    using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
    using PritaNor.Blaise.Runtime.DataContract.Resource;
    using PritaNor.Blaise.Runtime.DataContract.Rules;

    /// <summary>
    /// Each class in this file uses a distinct contract namespace, so a serialized payload maps to
    /// this class only; changing the namespace stops existing payloads from deserializing into it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class StringTextBox7 : BorderInputControl7, IStringTextBoxExplicit
    {
        #region public members

        /// <summary>
        /// Kind has no DataMember attribute here, so it is not written out; the type alone fixes
        /// the kind on deserialization.
        /// </summary>
        public override ControlKind5 Kind
        {
            get
            {
                return ControlKind5.StringTextBox;
            }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// PasswordChar is a string rather than a char, so nothing here limits its length; any
        /// value, including null, is stored as given.
        /// </summary>
        [DataMember]
        public string PasswordChar { get; set; }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class StringTextBox8 : BorderInputControl8, IStringTextBoxExplicit
    {
        #region public members

        public override ControlKind8 Kind
        {
            get
            {
                return ControlKind8.StringTextBox;
            }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public string PasswordChar { get; set; }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class StringTextBox201511 : BorderInputControl201511, IStringTextBoxExplicit
    {
        #region public members

        public override ControlKind201511 Kind
        {
            get
            {
                return ControlKind201511.StringTextBox;
            }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public string PasswordChar { get; set; }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class StringTextBox201603 : BorderInputControl201603, IStringTextBoxExplicit
    {
        #region public members

        public override ControlKind201603 Kind
        {
            get
            {
                return ControlKind201603.StringTextBox;
            }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public string PasswordChar { get; set; }

        #endregion
    }

    /// <summary>
    /// This version implements separate capability interfaces instead of IStringTextBoxExplicit,
    /// and adds WatermarkFontName next to WatermarkFont.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class StringTextBox201606 : BorderInputControl201606, IStringTextBox, IHasWatermark, IHasWaterMarkFontName, IHasPasswordChar
    {
        #region public members
        /// <summary>
        /// Kind is a DataMember here, so it is serialized. The empty setter lets the serializer
        /// assign it during deserialization. Any incoming value is discarded because the getter
        /// returns the fixed kind.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get
            {
                return ControlKind201606.StringTextBox;
            }
            set
            {
            }
        }

        [DataMember]
        public string Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public string PasswordChar { get; set; }

        /// <summary>
        /// WatermarkFontName is stored apart from WatermarkFont, and nothing in this class keeps
        /// the two consistent.
        /// </summary>
        [DataMember]
        public string WatermarkFontName { get; set; }

        #endregion
    }

    /// <summary>
    /// Suppress button variant that carries its own text, horizontal alignment and margin, on top
    /// of the field reference and check name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class SuppressButton : BaseControl, ISuppressButtonExplicit
    {
        #region public members

        /// <summary>
        /// GetDataValueReference returns this member as IDataValueReference, so its type must stay
        /// convertible to that interface.
        /// </summary>
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        [DataMember]
        public RichText Text { get; set; }

        /// <summary>
        /// Nullable so that "not set" differs from every alignment value.
        /// GetHorizontalTextAlignment then returns null. SetHorizontalTextAlignment takes a
        /// non-nullable value, so through that method the alignment can be set but not cleared.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

        /// <summary>
        /// Serialized like Kind in StringTextBox201606: the setter only satisfies deserialization,
        /// and the fixed kind always wins.
        /// </summary>
        [DataMember]
        public override ControlKind Kind
        {
            get
            {
                return ControlKind.SuppressButton;
            }

            set
            {
            }
        }

        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Exposes Text through the IRichText interface; a button with no deserialized text yields
        /// null.
        /// </summary>
        public IRichText GetText()
        {
            return Text;
        }

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }

        /// <summary>
        /// Copies TextMargin into the out parameter and reports whether it differs from null. For
        /// example, with no margin in the payload, textMargin is null and the result is false.
        /// </summary>
        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        #endregion
    }

    /// <summary>
    /// Adds CornerRadius to the first variant and uses RichText2 for its text.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class SuppressButton2 : BaseControl2, ISuppressButtonExplicit
    {
        /// <summary>
        /// Unlike SuppressButton, Kind here has no DataMember and no setter, so it is not
        /// serialized.
        /// </summary>
        public override ControlKind2 Kind
        {
            get
            {
                return ControlKind2.SuppressButton;
            }
        }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #region public members

        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        [DataMember]
        public RichText2 Text { get; set; }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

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

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }

        /// <summary>
        /// Same pattern as TextMarginDefined: the value goes out unchanged, and the result is false
        /// only when CornerRadius is null.
        /// </summary>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = CornerRadius;
            return cornerRadius != null;
        }

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        #endregion
    }

    /// <summary>
    /// Adds border width, border color and vertical text alignment to the previous variant.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class SuppressButton3 : BaseControl3, ISuppressButtonExplicit
    {

        public override ControlKind3 Kind
        {
            get
            {
                return ControlKind3.SuppressButton;
            }
        }

        [DataMember]
        public Thickness BorderWidth { get; set; }

        /// <summary>
        /// Color resolves to the layout Color type through the alias in the using list, not to any
        /// framework colour type.
        /// </summary>
        [DataMember]
        public Color BorderColor { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        #region public members


        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        [DataMember]
        public RichText3 Text { get; set; }

        [DataMember]
        public HorizontalAlignment? HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Non-nullable, so a payload without this member leaves it at the enum's default value.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        [DataMember]
        public Thickness TextMargin { get; set; }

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

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }

        /// <summary>
        /// Reports false when no border color was set, letting the caller fall back to its own
        /// default.
        /// </summary>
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

        /// <summary>
        /// Returns true in every case, because a non-nullable VerticalAlignment has no "not set"
        /// state. Callers receive the default value when none was serialized.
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

        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = TextMargin;
            return textMargin != null;
        }

        #endregion
    }

    /// <summary>
    /// Text, alignment and styling come from BindableButton4, so this class adds only the field
    /// reference and the check name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class SuppressButton4 : BindableButton4, ISuppressButtonExplicit
    {
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.SuppressButton;
            }
        }

        #region public members
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        #endregion

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// Adds ISuppressButton5 alongside ISuppressButtonExplicit. Kind still uses ControlKind4, as in
    /// SuppressButton4.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class SuppressButton5 : BindableButton5, ISuppressButton5, ISuppressButtonExplicit
    {
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.SuppressButton;
            }
        }

        #region public members
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        #endregion

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// Shares its shape with SuppressButton5. Only the base class and the contract namespace
    /// differ.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class SuppressButton6 : BindableButton6, ISuppressButton5, ISuppressButtonExplicit
    {
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.SuppressButton;
            }
        }

        #region public members
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        #endregion

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// The first suppress button that reports its kind through ControlKind5 rather than
    /// ControlKind4.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class SuppressButton7 : BindableButton7, ISuppressButton5, ISuppressButtonExplicit
    {
        public override ControlKind5 Kind
        {
            get
            {
                return ControlKind5.SuppressButton;
            }
        }

        #region public members
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        #endregion

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// Kind moves to ControlKind8, matching the BindableButton8 base.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class SuppressButton8 : BindableButton8, ISuppressButton5, ISuppressButtonExplicit
    {
        public override ControlKind8 Kind
        {
            get
            {
                return ControlKind8.SuppressButton;
            }
        }

        #region public members
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        #endregion

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// Kind uses ControlKind201511, matching the base class of the same suffix.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class SuppressButton201511 : BindableButton201511, ISuppressButton5, ISuppressButtonExplicit
    {
        public override ControlKind201511 Kind
        {
            get
            {
                return ControlKind201511.SuppressButton;
            }
        }

        #region public members
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        #endregion

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// No region markers here, but the members match the previous variant.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class SuppressButton201603 : BindableButton201603, ISuppressButton5, ISuppressButtonExplicit
    {
        public override ControlKind201603 Kind
        {
            get
            {
                return ControlKind201603.SuppressButton;
            }
        }

        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// Implements ISuppressButton instead of ISuppressButton5 and ISuppressButtonExplicit, and
    /// serializes its kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class SuppressButton201606 : BindableButton201606, ISuppressButton
    {
        [DataMember]
        public BaseFieldReference Reference { get; set; }

        [DataMember]
        public string CheckName { get; set; }

        /// <summary>
        /// Serialized so the kind appears in the payload. The empty setter accepts the value during
        /// deserialization but never changes what the getter returns.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            get
            {
                return ControlKind201606.SuppressButton;
            }

            set
            {
            }
        }

        /// <summary>
        /// Returns the same object held in Reference, typed as IDataValueReference for callers that
        /// need only the value reference.
        /// </summary>
        public IDataValueReference GetDataValueReference()
        {
            return Reference;
        }
    }
}
