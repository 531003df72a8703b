using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Basic abstract class for all input controls with watermark.
    /// </summary>
    public abstract class WatermarkInputControl : InputControl
    {
        internal const string WatermarkTextName = "WatermarkText";
        internal const string WatermarkFontNameName = "WatermarkFontName";
        internal const string WatermarkKeyName = "WatermarkKey";
        internal const string WatermarkTextSourceName = "WatermarkTextSource";
        internal const string WatermarkRoleNameName = "WatermarkRoleName";

        /// <summary>
        /// Constructor to create an instance of <see cref="WatermarkInputControl"/>
        /// </summary>
        public WatermarkInputControl()
        {
        }

        /// <summary>
        /// Initializes the properties of this control.
        /// </summary>
        /// <seealso cref="PritaNor.Blaise.Layout.Types.Property"/>
        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(WatermarkTextName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true });
            AddProperty(WatermarkFontNameName, new FontNameProperty(string.Empty));
            AddProperty(WatermarkKeyName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.Code });
            AddProperty(WatermarkTextSourceName, new Property<InputControlTextSource>(InputControlTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(WatermarkRoleNameName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.TextRole });
        }


        /// <summary>
        /// The literal text that is used as watermark for a free text control when <see cref="WatermarkTextSource"/> is set to <see cref="InputControlTextSource.WatermarkTextValue"/>.
        /// </summary>
        [Description("The literal text that is used as watermark for this control")]
        [PritaNor.Blaise.Layout.Shared.DisallowInExpression]
        public Property<string> WatermarkText
        {
            get { return GetProperty(WatermarkTextName) as Property<string>; }
        }

        /// <summary>
        /// XML serialization. Not intended any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "WatermarkText")]
        public string WatermarkTextProperty
        {
            get { return WatermarkText.ToString(); }
            set { WatermarkText.SetValue(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="WatermarkTextProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the WatermarkText property should be serialized</returns>
        public bool ShouldSerializeWatermarkTextProperty()
        {
            // When the source does not use literal text, the stored text is left out whatever it
            // holds, so a stale literal is not published.
            if (IsWatermarkTextReadOnly())
            {
                return false;
            }
            Property<string> prop = GetProperty(WatermarkTextName) as Property<string>;
            // A conditional or expression value is written even if its plain value is empty,
            // because the text is then held in the condition or expression and not in Value.
            if (prop.UseConditionalValue || prop.UseExpression)
            {
                return true;
            }
            return !String.IsNullOrEmpty((string)prop.Value);
        }

        /// <summary>
        /// Determines whether WatermarkText property is read-only.
        /// Is depending on current value of the WatermarkSource.
        /// </summary>
        /// <returns>True if WatermarkText can not be edited by user.</returns>
        public virtual bool IsWatermarkTextReadOnly()
        {
            // Only the two literal-text sources make the text editable. Every other source, None
            // included, makes it read-only.
            return WatermarkTextSource.TypedValue != InputControlTextSource.WatermarkTextValue
                && WatermarkTextSource.TypedValue != InputControlTextSource.DefaultValueWatermarkTextValue;
        }

        /// <summary>
        /// Indicates the value of the <see cref="WatermarkText"/> property: <code>WatermarkText.TypedValue</code>.
        /// Should only be called when the value of <see cref="WatermarkTextSource"/> is <see cref="InputControlTextSource.WatermarkTextValue"/>.
        /// </summary>
        /// <returns>The literal text to display as watermark.</returns>
        public string GetWatermarkText()
        {
            return WatermarkText.TypedValue;
        }


        /// <summary>
        /// Get or set the name of the named user defined font to use for the literal watermark text.
        /// </summary>
        [Description("The WatermarkFontName refers to a user defined Font Definition. When cleared, the watermark font is derived from the system font or a watermark text role")]
        public FontNameProperty WatermarkFontName
        {
            get { return GetProperty(WatermarkFontNameName) as FontNameProperty; }
        }

        /// <summary>
        /// XML serialization. Not intended any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "WatermarkFontName")]
        public string WatermarkFontNameProperty
        {
            get { return WatermarkFontName.ToString(); }
            set { WatermarkFontName.SetValue(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="WatermarkFontNameProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the WatermarkFontName property should be serialized</returns>
        public virtual bool ShouldSerializeWatermarkFontNameProperty()
        {
            // The font name is written when it is set or conditional. An empty font name means the
            // font comes from the system font or the role.
            return WatermarkFontName.UseConditionalValue || !String.IsNullOrEmpty(WatermarkFontNameProperty);
        }

        /// <summary>
        /// Indicates the value of the <see cref="WatermarkFontName"/> property: <code>WatermarkFontName.TypedValue</code>.
        /// Should only be called when the value of <see cref="WatermarkTextSource"/> is <see cref="InputControlTextSource.WatermarkTextValue"/>.
        /// </summary>
        /// <returns>The font name of the named user defined font in which to display the watermark.</returns>
        public string GetWatermarkFontName()
        {
            return WatermarkFontName.TypedValue;
        }

        /// <summary>
        /// Get or set the Identifier of the TranslatableText define with <see cref="WatermarkTextSource"/> is set to <see cref="InputControlTextSource.WatermarkKey"/>.
        /// </summary>
        [SizeProperty]
        [Description("The WatermarkKey refers to a text identifier of a user defined translatable text")]
        public Property<string> WatermarkKey
        {
            get { return GetProperty(WatermarkKeyName) as Property<string>; }
        }

        /// <summary>
        /// XML serialization. Not intended any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "WatermarkKey")]
        public string WatermarkKeyProperty
        {
            // Unlike the other attributes this one reads TypedValue directly, and SetTypedExplicit
            // stores the raw string without parsing it.
            get { return WatermarkKey.TypedValue; }
            set { WatermarkKey.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="WatermarkKeyProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the WatermarkKey property should be serialized</returns>
        public virtual bool ShouldSerializeWatermarkKeyProperty()
        {
            // The key is only written for the two key sources, so a key kept in the designer after
            // the source changes is not published.
            return (WatermarkTextSource.TypedValue == InputControlTextSource.WatermarkKey ||
                WatermarkTextSource.TypedValue == InputControlTextSource.DefaultValueWatermarkKey) &&
                !string.IsNullOrEmpty(GetWatermarkKey());
        }

        /// <summary>
        ///  Indicates the value of the <see cref="WatermarkKey"/> property: <code>WatermarkKey.TypedValue</code>.
        /// Should only be called when the value of <see cref="WatermarkTextSource"/> is <see cref="InputControlTextSource.WatermarkKey"/>
        /// </summary>
        /// <returns>The Identifier of the <see cref="TranslatableText"/> that must be used to find the actual watermark text.</returns>
        public string GetWatermarkKey()
        {
            return WatermarkKey.TypedValue;
        }

        /// <summary>
        /// Determines whether WatermarkKey property is read-only.
        /// Is depending on current value of the WatermarkSource.
        /// </summary>
        /// <returns>True if WatermarkKey can not be edited by user.</returns>
        public virtual bool IsWatermarkKeyReadOnly()
        {
            return WatermarkTextSource.TypedValue != InputControlTextSource.WatermarkKey
                && WatermarkTextSource.TypedValue != InputControlTextSource.DefaultValueWatermarkKey;
        }

        /// <summary>
        /// Get or set the type of watermark. Could be TextRole, FieldName, Key, LiteralValue or None.
        /// </summary>
        [SizeProperty]
        [Description("With the WatermarkTextSource property you can set whether there should be a watermark and if so which bound element should be its source")]
        public Property<InputControlTextSource> WatermarkTextSource
        {
            get { return GetProperty(WatermarkTextSourceName) as Property<InputControlTextSource>; }
        }

        /// <summary>
        /// XML serialization. Not intended any other way.
        /// </summary>
        [XmlAttribute("WatermarkTextSource")]
        public InputControlTextSource WatermarkTextSourceProperty
        {
            get { return WatermarkTextSource.TypedValue; }
            set { WatermarkTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="WatermarkTextSourceProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the WatermarkTextSource property should be serialized</returns>
        public virtual bool ShouldSerializeWatermarkTextSourceProperty()
        {
            // None is the default, and leaving it out of the XML makes it load back as None.
            return WatermarkTextSource.TypedValue != InputControlTextSource.None;
        }

        /// <summary>
        /// Get or set the text role of the bound element to use for the watermark text.
        /// Will only be used when <see cref="WatermarkTextSource"/> is set to <see cref="InputControlTextSource.FieldName"/>, <see cref="InputControlTextSource.DefaultValue"/>, <see cref="InputControlTextSource.DefaultValueValidationText"/> or <see cref="InputControlTextSource.DefaultValueWatermarkKey"/>
        /// </summary>
        [Description("The WatermarkRoleName indicates which text role of the control should be used to determine the text to display")]
        [SizeProperty]
        public Property<string> WatermarkRoleName
        {
            get { return GetProperty(WatermarkRoleNameName) as Property<string>; }
        }

        /// <summary>
        /// XML serialization. Not intended any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "WatermarkRoleName")]
        public string WatermarkRoleNameProperty
        {
            get { return WatermarkRoleName.TypedValue; }
            set { WatermarkRoleName.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="WatermarkRoleNameProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the WatermarkRoleName property should be serialized</returns>
        public virtual bool ShouldSerializeWatermarkRoleNameProperty()
        {
            // The role name is only published for sources that read a role text, matching
            // IsWatermarkRoleNameReadOnly.
            return !this.IsWatermarkRoleNameReadOnly() && !string.IsNullOrEmpty(WatermarkRoleName.TypedValue);
        }

        /// <summary>
        ///  Indicates the value of the <see cref="WatermarkRoleName"/> property.
        /// </summary>
        /// <returns>The CustomRole of the text to return</returns>
        public string GetWatermarkRoleName()
        {
            return WatermarkRoleName.TypedValue;
        }

        /// <summary>
        /// Determines whether WatermarkTextRole property is read-only.
        /// Is depending on current value of the WatermarkSource.
        /// </summary>
        /// <returns>True if WatermarkTextRole can not be edited by user.</returns>
        public virtual bool IsWatermarkRoleNameReadOnly()
        {
            // These four sources read a role text. The literal-text and key sources do not, except
            // DefaultValueWatermarkKey.
            return WatermarkTextSource.TypedValue != InputControlTextSource.DefaultValue &&
               WatermarkTextSource.TypedValue != InputControlTextSource.FieldName &&
               WatermarkTextSource.TypedValue != InputControlTextSource.DefaultValueValidationText &&
               WatermarkTextSource.TypedValue != InputControlTextSource.DefaultValueWatermarkKey;
        }

        /// <summary>
        /// Gets or sets the actual watermark definition to use by javascript.
        /// </summary>
        [XmlElement]
        public string WatermarkDefinition { get; set; }

        /// <summary>
        /// Determines whether <see cref="WatermarkDefinition"/> should be serialized.
        /// </summary>
        /// <returns>True, if <see cref="WatermarkDefinition"/> should be serialized.</returns>
        public bool ShouldSerializeWatermarkDefinition()
        {
            return !string.IsNullOrEmpty(this.WatermarkDefinition);
        }

        /// <summary>
        /// Not used any longer. Only here for publication version compatibility.
        /// </summary>
        [XmlElement]
        [Obsolete("Use WatermarkFontName.FontDefinition in stead")]
        public StyleableFontDefinition WatermarkFontDefinition
        {
            get
            {
                // The getter always returns null and the setter does nothing, so old XML still
                // loads and nothing is ever written back.
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Only in use for fields where <see cref="WatermarkDefinition"/> should be a system text. 
        /// Because it use to be monkey translation (available as key) a system text could not be used.
        /// </summary>
        [XmlElement]
        public SystemText WatermarkSystemText { get; set; }

        /// <summary>
        /// Determines whether <see cref="WatermarkSystemText"/> should be serialized.
        /// </summary>
        /// <returns>True, if <see cref="WatermarkSystemText"/> should be serialized.</returns>
        public bool ShouldSerializeWatermarkSystemText()
        {
            return WatermarkSystemText != null;
        }

        /// <summary>
        /// Combinedfonts properties have to link to the text of the corresponding text role.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>The name of the actual property that is linked to the text of that property</returns>
        public override string GetTextPropertyName(string propertyName)
        {
            // The watermark font formats the watermark text, so the font property is linked to
            // WatermarkText rather than to itself.
            if (propertyName.Equals(WatermarkFontNameName, StringComparison.OrdinalIgnoreCase))
            {
                return WatermarkTextName;
            }

            return base.GetTextPropertyName(propertyName);
        }

        /// <summary>
        /// Gets the role font of the control. Is null when no role font is used.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>The name of the role font to use.</returns>
        public override string GetRoleTextFontName(string propertyName)
        {
            if (propertyName.Equals(WatermarkTextName, StringComparison.OrdinalIgnoreCase))
            {
                // A role font only applies when the source reads a role text; otherwise the
                // watermark has no role font.
                if (!IsWatermarkRoleNameReadOnly())
                {
                    // Expressions are not allowed for the role font, so the output flag is not
                    // needed.
                    bool dummy;
                    return GetFontName(WatermarkRoleName, false, out dummy);
                }

                return null;
            }

            return base.GetRoleTextFontName(propertyName);
        }

        /// <summary>
        /// Gets the custom font for a named custom font.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="allowExpressions">Pass true if expressions are allowed</param>
        /// <param name="isDefinedByExpression">Test if the font is defined by an expression.</param>
        /// <returns>The name of the font to use. Is null when no explicit named font is to be used.</returns>
        public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
        {
            if (propertyName.Equals(WatermarkTextName, StringComparison.OrdinalIgnoreCase))
            {
                return GetFontName(WatermarkFontName, allowExpressions, out isDefinedByExpression);
            }

            return base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
        }

        /// <summary>
        /// Gets the fontproperty that corresponds to the text propertyname
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>Text font property to be used to get the named fontname and properties from.</returns>
        public override PropertyValue GetCustomFontPropertyValue(string propertyName)
        {
            if (propertyName.Equals(WatermarkTextName, StringComparison.OrdinalIgnoreCase))
            {
                return WatermarkFontName.PropertyValue;
            }

            return base.GetCustomFontPropertyValue(propertyName);
        }

        /// <summary>
        /// Parse the content; 
        /// No parsing for Translatable text, no parsing for bound custom fonts.
        /// </summary>
        /// <remarks>
        /// Bound custom fonts are parsed at publication time.
        /// </remarks>
        /// <param name="parser">The text parser used.</param>
        /// <param name="allowExpressionFonts">Pass true if fontnames can be expressions</param>
        /// <param name="parseCombinedFonts">Pass true to parse combined fonts</param>
        public override void Parse(Parser parser, bool allowExpressionFonts, bool parseCombinedFonts = false)
        {
            base.Parse(parser, allowExpressionFonts, parseCombinedFonts);

            // If the font name is a combined font, then we can assume it is already parsed
            if (parseCombinedFonts || !WatermarkFontName.HasCombinedFontName)
            {
                ParseFontProperty(parser, WatermarkFontName, allowExpressionFonts, WatermarkTextName);
            }
        }

        /// <summary>
        /// Reset the 'isParsed' flag  for this instance.
        /// </summary>
        public override void ResetIsParsed()
        {
            base.ResetIsParsed();

            ResetIsParsed(WatermarkFontName.PropertyValue);
            // It is cleared so it is worked out again when Definition or DataObject is next set.
            this.WatermarkDefinition = null; // Needs to be resest during publication, because could point to a field value(may be localized->depending on webcode)
        }

        /// <summary>
        /// Adds system texts to the collection. 
        /// </summary>
        /// <remarks>
        /// Is in use for fieldinput controls, custom and negative translatable text that always shows. 
        /// (Is because of historical reasons. Monkeytranslation could not contain system text variables. Is changed now because of multimedia, which is very language dependant.)
        /// Because the webcode has removed all information about main and borrowing language,
        /// it could not be added to monkey for translaten when using a fieldname as WatermarkDefinition
        /// </remarks>
        /// <param name="texts">The texts to add to.</param>
        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            base.AddSystemtexts(texts);

            // The system text is only set by the Definition setter, for the key and
            // validation-text sources.
            if (WatermarkSystemText != null)
            {
                texts.Add(WatermarkSystemText);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="ObjectDefinition"/> for the <see cref="InputControl"/>.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                base.Definition = value;
                if (value != null && value.Kind == ObjectDefinitionKind.Field)
                {
                    RouteItemDefinition routeItemDefinition = value as RouteItemDefinition;
                    if (routeItemDefinition != null)
                    {
                        // The definition and system text are cleared first, so a value from an
                        // earlier definition is not kept when no branch below sets one.
                        WatermarkDefinition = null;
                        WatermarkSystemText = null;

                        int textIndex = -1;
                        // Sources that read a role text look it up first. IndexOf gives -1 for a
                        // missing role, and the code then falls back by source.
                        switch (WatermarkTextSource.TypedValue)
                        {
                            case InputControlTextSource.FieldName:
                            case InputControlTextSource.DefaultValue:
                            case InputControlTextSource.DefaultValueValidationText:
                            case InputControlTextSource.DefaultValueWatermarkKey:
                            case InputControlTextSource.DefaultValueWatermarkTextValue:
                                // This list also has DefaultValueWatermarkTextValue, which
                                // IsWatermarkRoleNameReadOnly treats as read-only, so a stored
                                // role name can still be used here.
                                textIndex = routeItemDefinition.RoleTexts.IndexOf(WatermarkRoleName.TypedValue);
                                break;
                        }

                        if (textIndex >= 0)
                        {
                            BaseTextDefinition textDefinition = routeItemDefinition.RoleTexts[textIndex];
                            // Only a role text made of exactly one constant element is copied.
                            // Text with fields or several parts leaves the definition null, for
                            // example a role text with two elements.
                            if (textDefinition != null && textDefinition.Elements.Count == 1)
                            {
                                ConstantTextDefinition constantTextDefinition = textDefinition.Elements[0] as ConstantTextDefinition;
                                if (constantTextDefinition != null)
                                {
                                    WatermarkDefinition = constantTextDefinition.Text;
                                }
                            }
                        }
                        else
                        {    
                            switch (WatermarkTextSourceProperty)
                            {
                                // DefaultValue without a matching role sets no watermark.
                                case InputControlTextSource.None:
                                case InputControlTextSource.DefaultValue:
                                    break;
                                case InputControlTextSource.FieldName:
                                case InputControlTextSource.LocalName:
                                    WatermarkDefinition = routeItemDefinition.LocalName;
                                    break;
                                case InputControlTextSource.WatermarkKey:
                                case InputControlTextSource.DefaultValueWatermarkKey:
                                    // Look for Key text
                                    WatermarkSystemText = new SystemText();
                                    WatermarkSystemText.Key = WatermarkKey.TypedValue;
                                    break;
                                case InputControlTextSource.WatermarkTextValue:
                                case InputControlTextSource.DefaultValueWatermarkTextValue:
                                    // A conditional or expression text cannot be turned into one
                                    // fixed string at this point, so the definition stays null.
                                    if (WatermarkText.UseConditionalValue || WatermarkText.UseExpression)
                                    {
                                        break;
                                    }
                                    WatermarkDefinition = WatermarkText.TypedValue;
                                    break;
                                case InputControlTextSource.ValidationText:
                                case InputControlTextSource.DefaultValueValidationText:
                                    // Default text of itemtype
                                    IHasCultureInfo hasCultureInfo = this as IHasCultureInfo;
                                    CultureInfo cultureInfo = null;
                                    if (hasCultureInfo != null)
                                    {
                                        cultureInfo = hasCultureInfo.CultureInfo;
                                    }
                                    // The cast gives null when the route item is not a
                                    // FieldDefinition, and reading ValueType then throws.
                                    // cultureInfo stays null unless this control implements
                                    // IHasCultureInfo.
                                    WatermarkSystemText = global::PritaNor.Blaise.Layout.Controls.SystemTexts.GetAnswerInfoSystemText((routeItemDefinition as FieldDefinition).ValueType, cultureInfo);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a DataObject is set, also the watermarktext should be set when TextSource is to databinding
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                base.DataObject = value;
                if (value != null && value.Kind == DataKind)
                {
                    DataField dataField = value as DataField;
                    // A definition already set from Definition wins; the data field only fills it
                    // when it is still null.
                    if (WatermarkDefinition == null && dataField != null)
                    {
                        if (this.WatermarkSystemText != null)
                        {
                            WatermarkDefinition = this.WatermarkSystemText.Text;
                        }
                        else
                        {
                            // Add text from expected thesaurus key source of control
                            if (this.WatermarkTextSource.TypedValue != InputControlTextSource.None)
                            {
                                // A bindable source uses the role text only when the field has
                                // that role. Otherwise it falls back to the literal WatermarkText,
                                // even for non-literal sources.
                                if (IsBindable(this.WatermarkTextSource.TypedValue) && dataField.RoleTextExists(this.WatermarkRoleName.TypedValue))
                                {
                                    WatermarkDefinition = dataField.GetRoleText(this.WatermarkRoleName.TypedValue);
                                }
                                else
                                {
                                    WatermarkDefinition = this.WatermarkText.TypedValue;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
