using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using System.ComponentModel;
using PritaNor.Blaise.Layout.TextMarkup;
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Defines a button used for removing a value in a field.
    /// </summary>
    public abstract class BaseSuppressButton : TextRoleButton, IBindToDataObject, RenderInformation.ObjectDefinitions.IBindToObjectDefinition
    {
        #region Constants and Fields

        /// <summary>
        /// The name of the Key property.
        /// </summary>
        public const string KeyName = "Key";

        /// <summary>
        /// Field containing collection of errors
        /// </summary>
        private ErrorCollectionBase _errors;

        #endregion

        #region Operations

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            // SystemText is the default source. ShouldSerializeTextSourceProperty leaves it out of
            // the XML.
            AddProperty(TextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.SystemText) { IsStyleable = false, IsConditionalValueAllowed = false });
            // "txtSuppress" is the default key. ShouldSerializeKeyProperty compares against the
            // same literal, so the two must change together.
            AddProperty(KeyName, new Property<string>("txtSuppress") { IsStyleable = false, IsConditionalValueAllowed = false, IsEmptyAllowed = true, PropertyEditor = Types.PropertyEditor.MultiLingualText });
            this.Text.ShowInPropertyGrid = true;            
        }      
        #endregion

        #region Properties

        /// <summary>
        /// Gets the TextSource property.
        /// </summary>
        [Description("A value that indicates what property of the bound element should be the source of the text to display")]
        public Property<TextRoleTextSource> TextSource
        {
            get { return GetProperty(TextSourceName, true) as Property<TextRoleTextSource>; }
        }

        /// <summary>
        /// Gets or sets the TextSource property.
        /// </summary>
        [XmlAttribute("TextSource")]
        public TextRoleTextSource TextSourceProperty 
        { 
            get { return this.TextSource.TypedValue; }
            set { TextSource.SetTypedExplicit(value); }
        }


        /// <summary>
        /// Indicates whether to serialize the value of the TextSourceProperty property
        /// </summary>
        public virtual bool ShouldSerializeTextSourceProperty()
        {
            return (TextSource.TypedValue != TextRoleTextSource.SystemText);
        }


        /// <summary>
        /// Gets the Key property.
        /// </summary>
        [Description("The Key refers to a text identifier of a user defined translatable text")]
        public Property<string> Key
        {
            get { return GetProperty(KeyName, true) as Property<string>; }
        }

        /// <summary>
        /// Gets or sets the Key of the text to be displayed.
        /// </summary>
        [XmlAttributeAttribute(AttributeName = "Key")]
        public string KeyProperty 
        { 
            get { return this.Key.TypedValue; }
            set { Key.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Indicates whether to serialize the value of the KeyProperty property
        /// </summary>
        public bool ShouldSerializeKeyProperty()
        {
            // The key is written only when it is editable, non-empty and differs from the default.
            return (!IsKeyReadOnly() && !string.IsNullOrEmpty(this.Key.TypedValue) && !"txtSuppress".Equals(this.Key.TypedValue));
        }

        /// <summary>
        /// Always returns the value of the property Key
        /// </summary>
        public string GetKey()
        {
            return this.Key.TypedValue;
        }

        /// <summary>
        /// Used to indicate whether the key is readOnly or not. 
        /// </summary>
        public virtual bool IsKeyReadOnly()
        {
            // The key is editable only for the system text sources. Sources other than system or
            // literal make both the key and the text read-only.
            switch (TextSource.TypedValue)
            {
                case TextRoleTextSource.SystemText:
                case TextRoleTextSource.SystemTextMarkedText:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Used to indicate whether the text is readOnly or not. 
        /// </summary>
        public bool IsTextReadOnly()
        {
            switch (TextSource.TypedValue)
            {
                case TextRoleTextSource.Literal:
                case TextRoleTextSource.LiteralMarkedText:
                    return false;
            }
            return true;
        }
        #endregion

        #region IBindToObjectDefinition Members

        public override RenderInformation.ObjectDefinitions.ObjectDefinition Definition
        {
            set
            {
                // A null or unsupported definition is ignored, and the current text and screen
                // reader settings stay as they are.
                if (value != null && Supports(value.Kind))
                {
                    // Set the text for the button, if the TextSource property is set
                    switch (TextSource.TypedValue)
                    {
                        case TextRoleTextSource.SystemText:
                        case TextRoleTextSource.SystemTextMarkedText:
                            // Set the key as system text if the TextSource property is set
                            if (!string.IsNullOrEmpty(Key.TypedValue))
                            {
                                // L10N, Label could be translated to the another language
                                SystemText systemText = new SystemText();
                                systemText.Key = this.Key.TypedValue;
                                this.Text.TypedValue.SetSystemText(systemText);
                            }
                            break;
                    }

                    // The screen reader and tooltip definitions are cleared here and rebuilt.
                    // SetErrors later fills them from the system texts only while they are still
                    // null.
                    ScreenReaderTextDefinition = null;
                    switch (this.ScreenReaderTextSourceProperty)
                    {
                        case TextRoleTextSource.SystemText:
                            this.ScreenReaderSystemText = new SystemText();
                            this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
                            break;
                        case TextRoleTextSource.Literal:
                            SetLiteralScreenReaderTextDefinition();
                            break;
                    }

                    ToolTipDefinition = null;
                    switch (this.ToolTipTextSourceProperty)
                    {
                        case TextRoleTextSource.SystemText:
                            this.ToolTipSystemText = new SystemText();
                            this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
                            break;
                        case TextRoleTextSource.Literal:
                            SetLiteralToolTipDefinition();                            
                            break;
                    }
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the signal error. The first error is a High error that matches the check name.
        /// Only high errors are displayed
        /// </summary>
        internal Error Signal
        {
            get
            {
                // Only the first relevant error counts. If it is not High, there is no signal,
                // even when a later error is High.
                if (_errors != null)
                {
                    Error first = _errors.FirstRelevant;
                    if (first != null && first.ErrorKind == ErrorKind.Signal)
                    {
                        return first;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the name of the check for which the error is thrown.
        /// </summary>
        public string CheckName
        {
            get
            {
                Error error = Signal;
                if (error != null)
                {
                    return error.Name;
                }
                // An empty string rather than null is returned when there is no signal.
                return string.Empty;
            }
        }

        protected void SetErrors(ErrorCollectionBase errors)
        {
            // The errors must be stored before Signal is read, because Signal is derived from
            // them.
            _errors = errors;

            // Set either the error message with the Error Name or the Literal Text from Error.RoleText
            Error signalError = Signal;
            bool hasLiteralRoleText = false;
            if (signalError != null)
            {
                // A role text replaces the text only when the text is empty or the source is a
                // marked text.
                if (this.Text.TypedValue.HasNoText ||
                    (this.TextSourceProperty == TextRoleTextSource.LiteralMarkedText) ||
                    (this.TextSourceProperty == TextRoleTextSource.SystemTextMarkedText))
                {
                    switch (this.TextSourceProperty)
                    {
                        case TextRoleTextSource.DirectText:
                        case TextRoleTextSource.Errormessage:
                        case TextRoleTextSource.SystemTextMarkedText:
                        case TextRoleTextSource.LiteralMarkedText:
                            // If the text is still not set in any way using a non-system, translatable, or other default way,
                            // then find a rule with a role with the given name
                            if (this.RoleName.TypedValue != null)
                            {
                                // If there is a role with the same name as the button
                                hasLiteralRoleText = signalError.RoleTexts.ContainsKey(this.RoleName.TypedValue);
                                if (hasLiteralRoleText)
                                {
                                    // Use the text retrieved from the role
                                    Text.TypedValue.Text = signalError.RoleTexts[this.RoleName.TypedValue];
                                }
                            }
                            break;
                    }
                }

                // The screen reader and tooltip are filled from the system texts only when the
                // Definition setter did not set a literal definition.
                if (this.ScreenReaderTextDefinition == null && this.ScreenReaderSystemText != null)
                {
                    this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                }

                if (this.ToolTipDefinition == null && this.ToolTipSystemText != null)
                {
                    this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
                }
            }
            else
            {
                // No signal error
                HandleNoError();
            }

            // If the text of the control is not set, and the literal text from a role
            // has not been set earlier, use another method
            if (!hasLiteralRoleText && Text.TypedValue.HasNoText && !SetSystemtext())
            {
                // use the 'name' of the error as the default text if present
                if (signalError != null)
                {
                    // The error name becomes the text only for DirectText and
                    // ErrormessageMarkedText sources.
                    switch (this.TextSourceProperty)
                    {
                        case TextRoleTextSource.DirectText:
                        case TextRoleTextSource.ErrormessageMarkedText:
                            Text.TypedValue.Text = signalError.Name;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// used to indicate that a value has been entered for the target element.
        /// This method can be override by class who derive from this class
        /// </summary>
        protected virtual void HandleNoError()
        {
        }

        /// <summary>
        /// used to indicate that the text can come from a system text
        /// that method can be override by class who derive from this class
        /// </summary>
        protected virtual bool SetSystemtext()
        {
            // No system test in the base class
            return false;
        }
        #endregion
    }
}
