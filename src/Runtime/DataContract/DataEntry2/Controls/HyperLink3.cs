namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
    using PritaNor.Blaise.Runtime.DataContract.Resource;

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2013/12")]
    public class HyperLink3 : UriControl3, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasRichText3, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind3 Kind
        {
            // Kind is not a data member here, so it is not sent over the wire; the receiver gets
            // it from the concrete class that the namespace and contract pick.
            get
            {
                return ControlKind3.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText3 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            // The stored value is never null here; the nullable return type only matches the
            // shared lookup interface, where later versions can report "not set".
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            // This version stores the alignment directly, so it always counts as defined, even
            // when it was never set and holds the enum default.
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/03")]
    public class HyperLink4 : UriControl4, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasRichText4, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind4 Kind
        {
            // This version still uses the ControlKind4 enumeration; HyperLink5 and HyperLink6 keep
            // it too, so a new class version does not always bring a new kind enumeration.
            get
            {
                return ControlKind4.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText4 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/06")]
    public class HyperLink5 : UriControl5, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasRichText5, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText5 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/09")]
    public class HyperLink6 : UriControl6, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText6 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/12")]
    public class HyperLink7 : UriControl7, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasTarget
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind5 Kind
        {
            // Target first appears in this version; earlier hyperlink versions have no target
            // member, so it cannot reach them.
            get
            {
                return ControlKind5.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText7 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Maximize this instance.
        /// </summary>
        public override void Maximize()
        {
            // The base part is maximized first and then the text, so both parts of the control are
            // brought to full form; a null Text is skipped rather than dereferenced.
            base.Maximize();
            if (this.Text != null)
            {
                this.Text.Maximize();
            }
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2015/06")]
    public class HyperLink8 : UriControl8, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasTarget
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind8 Kind
        {
            get
            {
                return ControlKind8.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText8 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Maximize this instance.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (this.Text != null)
            {
                this.Text.Maximize();
            }
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2015/11")]
    public class HyperLink201511 : UriControl201511, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasTarget
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind201511 Kind
        {
            get
            {
                return ControlKind201511.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText201511 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Maximize this instance.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (this.Text != null)
            {
                this.Text.Maximize();
            }
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2016/03")]
    public class HyperLink201603 : UriControl201603, IHyperLinkExplicit, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IUriControlExplicit, IActionsControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasTarget
    {
        /// <summary>
        /// Gets the kind (some sub class specific description)
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind201603 Kind
        {
            get
            {
                return ControlKind201603.HyperLink;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText201603 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment.
        /// </summary>
        /// <value>
        /// The horizontal text alignment.
        /// </value>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical text alignment.
        /// </summary>
        /// <value>
        /// The vertical text alignment.
        /// </value>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Set the value for this property (this is used for property update).
        /// </summary>
        /// <param name="value">The value to set the property to.</param>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Maximize this instance.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (this.Text != null)
            {
                this.Text.Maximize();
            }
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = this.VerticalTextAlignment;
            return true;
        }
    }

    /// <summary>
    /// Class representing a hyper link to a resource
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2016/06")]
    public class HyperLink201606 : UriControl201606, IHyperLink, IUriControl, IActionsControl, IBaseControl, IHasBackgroundDefined, IHasGetOnClick, IHasURI, IHasGetText, IHasFont, IHasTarget, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        /// <summary>
        /// Gets or sets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        [DataMember]
        public override ControlKind201606 Kind
        {
            // The getter is fixed, so each class always reports its own kind no matter what was
            // deserialized.
            get
            {
                return ControlKind201606.HyperLink;
            }
            // The empty setter exists so the serializer can write and read Kind as a data member;
            // any incoming value is dropped, and the kind stays fixed by the class.
            set
            { }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember]
        public RichText201606 Text { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the target
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Gets the text for the control.
        /// </summary>
        /// <returns>The rich text for the control.</returns>
        public IRichText GetText()
        {
            return this.Text;
        }

        /// <summary>
        /// Maximize this instance.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (this.Text != null)
            {
                this.Text.Maximize();
            }
        }

        /// <summary>
        /// Gets the value for this property (this is used for property lookup).
        /// </summary>
        /// <returns>The value or null if there is no value set.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            // From this version on, alignment is no longer a stored member; it is looked up among
            // the computed style properties by the name "HorizontalTextAlignment", so the string
            // must match the property name used where styles are defined.
            PropertyStyle prop = this.GetProperty("HorizontalTextAlignment");
            if (prop != null)
            {
                // The "as" cast yields null when the property exists but holds a value of another
                // type; that case falls through and is treated the same as no property at all.
                HorizontalAlignmentPropertyValue201606 value = prop.Value as HorizontalAlignmentPropertyValue201606;
                if (value != null)
                {
                    return value.Value;
                }
            }

            // Null means no alignment was set, unlike the earlier versions, which always return
            // their stored member and so never return null; callers must supply their own
            // fallback.
            return null;
        }

        /// <summary>
        /// Check if the vertical text alignment property has been defined.
        /// </summary>
        /// <param name="alignment">The vertical text alignment.</param>
        /// <returns><c>true</c> if the vertical text alignment has been defined.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            // Looked up by the name "VerticalTextAlignment" among the computed style properties,
            // the same way as the horizontal alignment above.
            PropertyStyle prop = this.GetProperty("VerticalTextAlignment");
            if (prop != null)
            {
                // A property holding a value of another type fails this cast and is reported as
                // not defined rather than raising an error.
                VerticalAlignmentPropertyValue201606 value = prop.Value as VerticalAlignmentPropertyValue201606;
                if (value != null)
                {
                    alignment = value.Value;
                    return true;
                }
            }

            // The out parameter must be assigned on every path; the default value carries no
            // meaning here, and callers should check the false return before using it.
            alignment = default(VerticalAlignment);
            // False only in this version; every earlier hyperlink version always reports the
            // alignment as defined.
            return false;
        }
    }
}
