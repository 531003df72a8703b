/*
 * Holds the shared behaviour of input controls that bind to a data field or to a field property.
 * It declares their styling, accessibility, tab-order and event properties in the property bag,
 * and exposes each one through a string or enum XML attribute. Binding happens in two steps. The
 * Definition setter records a Reference and resolves screen reader and tooltip texts from the
 * field's role texts. The DataObject setter then accepts the runtime object only when its kind
 * matches the DataKind derived from that Reference, and fills in any text still unset.
 * AddVariables then publishes the bound object to expression contexts under the enum name of its
 * kind.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
using PritaNor.Blaise.Shared.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Subclasses must implement InitSystemTexts. It runs only while SystemTexts is empty, when a
    /// value type first becomes known from the Definition setter or the Field setter. It usually
    /// fills the list by calling AddSystemText.
    /// </summary>
    public abstract class InputControl : BaseControl, IBindToDataObject, IHaveObjectReference, IBindToActiveDataObject, IBindToObjectDefinition, IHasFont, IHasFieldReference, IHasTabIndex
    {
        #region Field Properties

        /// <summary>
        /// These constants are the keys under which InitProperties registers each property and
        /// InitEvents registers the event. Every typed accessor below looks its value up again by
        /// the same key, so a key and its accessor must stay in step.
        /// </summary>
        internal const string FontNameName = "FontName";
        internal const string HorizontalTextAlignmentName = "HorizontalTextAlignment";

        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ScreenReaderRoleNameName = "ScreenReaderRoleName";

        internal const string ToolTipTextSourceName = "ToolTipTextSource";
        internal const string ToolTipRoleNameName = "ToolTipRoleName";

        internal const string AutoEnterName = "AutoEnter";
        /// <summary>
        /// TextName is not registered as a property. It is the text-property name that
        /// GetTextPropertyName maps FontName to, and the name that the font lookups below answer
        /// for.
        /// </summary>
        internal const string TextName = "Text";
        internal const string OnValueChangedName = "OnValueChanged";
        internal const string FieldReferenceName = "FieldReference";

        public const string TabIndexName = "TabIndex";
        #endregion

        /// <summary>
        /// This holds either a DataField or a FieldProperty. The Field getter unwraps it, and
        /// AddVariables(NestedContext) publishes it as it stands, which can be null.
        /// </summary>
        private IDataValueObject _dataValueObject;
        /// <summary>
        /// The list is readonly and created once in the constructor. XML deserialization adds items
        /// to this same instance through the getter, which is why it has no setter.
        /// </summary>
        private readonly List<SystemText> _systemTexts;
        private bool _bindsToActiveField;

        protected abstract void InitSystemTexts(ValueType valuetype);

        public InputControl()
        {
            _systemTexts = new List<SystemText>();
            BindsToActiveField = false;
        }

        /// <summary>
        /// Returns true for RoleText, RoleTextMarkup, MarkupExternal, Markup2External and
        /// FieldExternal. These are the same five sources for which the Definition setter looks up
        /// a role text by name. The DataObject setter uses this check to decide whether to read the
        /// role text from the live field.
        /// </summary>
        protected bool IsBindable(InputControlTextSource inputControlTextSource)
        {
            switch (inputControlTextSource)
            {
                case InputControlTextSource.RoleText:
                case InputControlTextSource.RoleTextMarkup:
                case InputControlTextSource.MarkupExternal:
                case InputControlTextSource.Markup2External:
                    return true;
                default:
                    return inputControlTextSource == InputControlTextSource.FieldExternal;
            }
        }

        #region BaseControl overrides

        #region Add Default Properties and Define Defaults

        /// <summary>
        /// Defaults are left-aligned text, an empty font name, no screen reader or tooltip source,
        /// a role name of "Question" for both, AutoEnter off, an empty field reference and TabIndex
        /// 0. The ShouldSerialize methods below compare against these defaults to keep the XML
        /// short.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(HorizontalTextAlignmentName, new Property<HorizontalAlignment>(Types.HorizontalAlignment.Left));
            AddProperty(FontNameName, new FontNameProperty(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.FontEditor });

            AddProperty(ScreenReaderTextSourceName, new Property<InputControlTextSource>(InputControlTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(ScreenReaderRoleNameName, new Property<string>("Question") { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.DevelopmentRoleName });

            AddProperty(ToolTipTextSourceName, new Property<InputControlTextSource>(InputControlTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(ToolTipRoleNameName, new Property<string>("Question") { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.DevelopmentRoleName });

            AddProperty(AutoEnterName, new Property<bool>(false));
            AddProperty(FieldReferenceName, new Property<string>(string.Empty) { IsStyleable = false, IsParameterizable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.DevelopmentFieldReference });

            AddProperty(TabIndexName, new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
        }

        #endregion

        #region Element access

        #region Field/DataValueObject access

        [XmlIgnore]
        public virtual DataField Field
        {
            // A FieldProperty binding yields its owning field. A DataField binding yields itself.
            // Any other object, or null, yields null.
            get
            {
                if (_dataValueObject != null && _dataValueObject.Kind == DataKind.FieldProperty)
                {
                    return ((FieldProperty)_dataValueObject).Field;
                }

                return (_dataValueObject as DataField);
            }
            // Assigning null hides the control through an explicit Invisible visibility. A
            // non-null field seeds the system texts from its value type, but only if no system
            // texts exist yet, such as ones loaded from XML or created by an earlier binding.
            internal set
            {
                _dataValueObject = value;

                if (value == null)
                {
                    Visibility.SetTypedExplicit(Types.Visibility.Invisible);
                }
                else
                {
                    if (SystemTexts.Count == 0)
                    {
                        InitSystemTexts(value.ValueType);
                    }
                }
            }
        }

        [XmlArrayItem(typeof(SystemText))]
        public List<SystemText> SystemTexts
        {
            get { return _systemTexts; }
        }

        /// <summary>
        /// Returns true as soon as any system text has non-empty Text, so a list of bare keys is
        /// left out of the XML. For example, two entries with empty texts give false, while one
        /// with the text "Yes" gives true.
        /// </summary>
        public bool ShouldSerializeSystemTexts()
        {
            bool result = false;
            foreach (SystemText systemText in SystemTexts)
            {
                result = result || !string.IsNullOrEmpty(systemText.Text);
            }
            return result;
        }

        /// <summary>
        /// Reading a FontDefinition element from XML still succeeds, but its content is dropped.
        /// Because the getter returns null, nothing is written back.
        /// </summary>
        [Obsolete]
        [XmlElement]
        public StyleableFontDefinition FontDefinition
        {
            get { return null; }
            set { } // Discarded
        }

        /// <summary>
        /// This depends only on Reference. A FieldPropertyReference gives FieldProperty, and
        /// anything else, including a null Reference, gives Field. The Definition setter must
        /// therefore run before DataObject, or a field-property object will be rejected.
        /// </summary>
        public virtual DataKind DataKind
        {
            get { return Reference is RenderDefinition.FieldPropertyReference ? DataKind.FieldProperty : DataKind.Field; }
        }

        /// <summary>
        /// The XML element name selects the concrete reference subtype that is deserialized. A
        /// Reference left null is omitted on write because of ShouldSerializeReference.
        /// </summary>
        [XmlElement("FieldReference", typeof(RenderDefinition.FieldReference))]
        [XmlElement("FieldPropertyCategoryReference", typeof(RenderDefinition.FieldPropertyCategoryReference))]
        [XmlElement("CategoryReference", typeof(RenderDefinition.CategoryReference))]
        [XmlElement("SpecialAnswerReference", typeof(RenderDefinition.SpecialAnswerReference))]
        [XmlElement("ActiveFieldReference", typeof(RenderDefinition.ActiveFieldReference))]
        [XmlElement("FieldPropertyReference", typeof(RenderDefinition.FieldPropertyReference))]
        [XmlElement("InterviewStateReference", typeof(RenderDefinition.InterviewStateReference))]
        public RenderDefinition.ObjectReference Reference { get; set; }
        public bool ShouldSerializeReference() { return Reference != null; }

        #endregion

        [XmlAttribute(AttributeName = "BindsToActiveField")]
        public bool BindsToActiveField
        {
            get { return _bindsToActiveField; }
            set { _bindsToActiveField = value; }
        }

        /// <summary>
        /// The attribute is written only when it is true, so false stays implicit.
        /// </summary>
        public bool ShouldSerializeBindsToActiveField()
        {
            return BindsToActiveField;
        }

        /// <summary>
        /// The setter ignores definitions that are null or of a kind Supports rejects. A
        /// field-property definition only sets the Reference and the system texts. A field
        /// definition also recomputes the screen reader text and the tooltip text from scratch.
        /// </summary>
        public virtual ObjectDefinition Definition
        {
            set
            {
                if (value != null && Supports(value.Kind))
                {
                    // The field-property branch leaves the screen reader and tooltip texts
                    // untouched. For field-property bindings they are never resolved here.
                    if (value.Kind == ObjectDefinitionKind.FieldProperty)
                    {
                        FieldPropertyDefinition property = (value as FieldPropertyDefinition);
                        // The reference records the parent field's name together with the property
                        // name, so the owning field can be found again later.
                        Reference = new RenderDefinition.FieldPropertyReference
                        {
                            FieldName = property.Parent.Name,
                            FieldPropertyName = property.Name,
                        };

                        // Init SystemTexts on the basis of the ValueType
                        if (property.ValueType != null && SystemTexts.Count == 0)
                        {
                            InitSystemTexts(property.ValueType);
                        }
                    }
                    else
                    {
                        Reference = new RenderDefinition.FieldReference
                        {
                            FieldName = (value as FieldDefinition).Name,
                        };

                        // Init SystemTexts on the basis of the ValueType
                        FieldDefinition field = (value as FieldDefinition);
                        if (field.ValueType != null && SystemTexts.Count == 0)
                        {
                            InitSystemTexts(field.ValueType);
                        }

                        // The definition is cleared first, so a value from an earlier definition
                        // cannot survive when the new field yields none.
                        ScreenReaderTextDefinition = null;
                        int roleTextIndex = -1;
                        // A role text is looked up by name only for the role-based and external
                        // sources. Every other source keeps the index at -1 and falls through to
                        // the source-specific defaults below.
                        switch (ScreenReaderTextSource.TypedValue)
                        {
                            case InputControlTextSource.RoleText:
                            case InputControlTextSource.RoleTextMarkup:
                            case InputControlTextSource.FieldExternal:
                            case InputControlTextSource.MarkupExternal:
                            case InputControlTextSource.Markup2External:
                                roleTextIndex = field.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
                                break;
                            default:
                                break;
                        }
                        if (roleTextIndex >= 0)
                        {
                            var textDefinition = field.RoleTexts[roleTextIndex];
                            // Only a role text made of exactly one constant element is copied in
                            // as plain text. Role texts with several elements, or with a
                            // non-constant element, leave the definition null, so the DataObject
                            // setter resolves them at bind time instead.
                            if (textDefinition != null && textDefinition.Elements.Count == 1)
                            {
                                RenderInformation.TextDefinitions.ConstantTextDefinition constantTextDef = (textDefinition.Elements[0] as RenderInformation.TextDefinitions.ConstantTextDefinition);
                                if (constantTextDef != null)
                                {
                                    ScreenReaderTextDefinition = constantTextDef.Text;
                                }
                            }
                        }
                        else
                        {
                            // This switch runs when no matching role text exists. For example, the
                            // RoleText source with a role name the field lacks falls back to the
                            // field's name, and FieldExternal falls back to the answer-info text
                            // for the field's value type.
                            switch (ScreenReaderTextSourceProperty)
                            {
                                case InputControlTextSource.None:
                                    break;
                                case InputControlTextSource.Caption:
                                case InputControlTextSource.RoleText:
                                    ScreenReaderTextDefinition = field.Name;
                                    break;
                                case InputControlTextSource.Markup:
                                case InputControlTextSource.MarkupExternal:
                                    // A system text is created with the configured key and no
                                    // text. The DataObject setter later copies its Text into the
                                    // screen reader definition.
                                    ScreenReaderSystemText = new SystemText();
                                    ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                                    break;
                                case InputControlTextSource.Markup2:
                                case InputControlTextSource.Markup2External:
                                    SetLiteralScreenReaderTextDefinition();
                                    break;
                                case InputControlTextSource.FieldExternal:
                                case InputControlTextSource.Answer:
                                    // The answer-info text is formatted with the control's culture
                                    // only when a subclass implements IHasCultureInfo. Otherwise a
                                    // null culture is passed.
                                    IHasCultureInfo hasCultureInfo = (this as IHasCultureInfo);
                                    CultureInfo cultureInfo = null;
                                    if (hasCultureInfo != null)
                                    {
                                        cultureInfo = hasCultureInfo.CultureInfo;
                                    }
                                    ScreenReaderSystemText = global::PritaNor.Blaise.Layout.Controls.SystemTexts.GetAnswerInfoSystemText(field.ValueType, cultureInfo);
                                    break;
                            }
                        }

                        // The tooltip is resolved exactly like the screen reader text, using the
                        // tooltip source and role name. The difference is that the results are
                        // wrapped in RichText.
                        ToolTipDefinition = null;
                        roleTextIndex = -1;
                        switch (ToolTipTextSource.TypedValue)
                        {
                            case InputControlTextSource.RoleText:
                            case InputControlTextSource.RoleTextMarkup:
                            case InputControlTextSource.FieldExternal:
                            case InputControlTextSource.MarkupExternal:
                            case InputControlTextSource.Markup2External:
                                roleTextIndex = field.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
                                break;
                            default:
                                break;
                        }
                        if (roleTextIndex >= 0)
                        {
                            var textDefinition = field.RoleTexts[roleTextIndex];
                            if (textDefinition != null && textDefinition.Elements.Count == 1)
                            {
                                RenderInformation.TextDefinitions.ConstantTextDefinition constantTextDef = (textDefinition.Elements[0] as RenderInformation.TextDefinitions.ConstantTextDefinition);
                                if (constantTextDef != null)
                                {
                                    ToolTipDefinition = new RichText(constantTextDef.Text);
                                }
                            }
                        }
                        else
                        {
                            switch (ToolTipTextSourceProperty)
                            {
                                case InputControlTextSource.None:
                                    break;
                                case InputControlTextSource.Caption:
                                case InputControlTextSource.RoleText:
                                    ToolTipDefinition = new RichText(field.Name);
                                    break;
                                case InputControlTextSource.Markup:
                                case InputControlTextSource.MarkupExternal:
                                    ToolTipSystemText = new SystemText();
                                    ToolTipSystemText.Key = ToolTipKey.TypedValue;
                                    break;
                                case InputControlTextSource.Markup2:
                                case InputControlTextSource.Markup2External:
                                    SetLiteralToolTipDefinition();
                                    break;
                                case InputControlTextSource.FieldExternal:
                                case InputControlTextSource.Answer:
                                    // Unlike the screen reader branch, this takes a clone of the
                                    // answer-info system text and passes no culture.
                                    ToolTipSystemText = (SystemText)global::PritaNor.Blaise.Layout.Controls.SystemTexts.GetAnswerInfoSystemText(field.ValueType, null).Clone();
                                    break;
                            }
                        }
                    }
                }
            }
        }

        public virtual IDataObject DataObject
        {
            set
            {
                // The object is accepted only if its kind equals this control's DataKind. For
                // example, a field object offered to a control whose Reference is a
                // FieldPropertyReference is rejected. A rejected or null object hides the control.
                if (value != null && value.Kind == DataKind)
                {
                    if (value.Kind == DataKind.FieldProperty)
                    {
                        // A field-property object is stored and the method returns at once. This
                        // skips the Field setter, so the system texts are not seeded and the
                        // screen reader and tooltip texts are not filled in here.
                        _dataValueObject = value as FieldProperty;
                        return;
                    }

                    // The assignment goes through the Field setter, so the system texts get seeded
                    // from the field's value type when the list is still empty.
                    Field = value as DataField;

                    // This only fills a screen reader text that the Definition setter left null. A
                    // system text created there takes precedence, then a live role text for the
                    // bindable sources, and finally GetScreenReaderText.
                    if (ScreenReaderTextDefinition == null && Field != null)
                    {
                        if (ScreenReaderSystemText != null)
                        {
                            ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                        }
                        else if (ScreenReaderTextSource.TypedValue != InputControlTextSource.None)
                        {
                            if (IsBindable(ScreenReaderTextSource.TypedValue) && Field.RoleTextExists(ScreenReaderRoleName.TypedValue))
                            {
                                ScreenReaderTextDefinition = Field.GetRoleText(ScreenReaderRoleName.TypedValue);
                            }
                            else
                            {
                                ScreenReaderTextDefinition = GetScreenReaderText();
                            }
                        }
                    }

                    // Follows the same order for the tooltip: an existing tooltip system text,
                    // then the live role text, and then the expression-based fallback.
                    if (ToolTipDefinition == null && Field != null)
                    {
                        if (ToolTipSystemText != null)
                        {
                            ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                        }
                        else if (ToolTipTextSource.TypedValue != InputControlTextSource.None)
                        {
                            if (IsBindable(ToolTipTextSource.TypedValue) && Field.RoleTextExists(ToolTipRoleName.TypedValue))
                            {
                                ToolTipDefinition = new RichText(Field.GetRoleText(ToolTipRoleName.TypedValue));
                            }
                            else
                            {
                                SetToolTipDefinitionFromExpression();
                            }
                        }
                    }
                }
                else
                {
                    Visibility.SetTypedExplicit(Types.Visibility.Invisible);
                }
            }
        }

        [XmlIgnore]
        public string Text { get; set; }

        /// <summary>
        /// A FontName query is redirected to the Text property name. GetCustomFontName and
        /// GetCustomFontPropertyValue answer for that name.
        /// </summary>
        public override string GetTextPropertyName(string propertyName)
        {
            if (propertyName.Equals(FontNameName, StringComparison.OrdinalIgnoreCase))
            {
                return TextName;
            }

            return base.GetTextPropertyName(propertyName);
        }

        /// <summary>
        /// For the tooltip text property, this returns the font of the tooltip role name, with
        /// expressions disallowed. When the current source makes the role name read-only, it
        /// returns null. Any other property name is passed to the base class.
        /// </summary>
        public override string GetRoleTextFontName(string propertyName)
        {
            {
                if (propertyName.Equals(ToolTipTextName, StringComparison.OrdinalIgnoreCase))
                {
                    if (!IsToolTipRoleNameReadOnly())
                    {
                        bool isDefinedByExpression;
                        return GetFontName(ToolTipRoleName, false, out isDefinedByExpression);
                    }

                    return null;
                }
            }

            return base.GetRoleTextFontName(propertyName);
        }

        /// <summary>
        /// For the Text property, the font comes from FontName. Whether expressions are honoured is
        /// passed through, and isDefinedByExpression reports it.
        /// </summary>
        public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
        {
            if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
            {
                return GetFontName(FontName, allowExpressions, out isDefinedByExpression);
            }


            return base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
        }

        public override PropertyValue GetCustomFontPropertyValue(string propertyName)
        {
            if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
            {
                return FontName.PropertyValue;
            }

            return base.GetCustomFontPropertyValue(propertyName);
        }

        #region Element Properties

        #region FontName

        [Description("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
        public FontNameProperty FontName { get { return GetProperty(FontNameName, true) as FontNameProperty; } }

        /// <summary>
        /// The string wrapper lets XML carry the font name as an attribute. It is written when a
        /// conditional value exists or when the name is non-empty.
        /// </summary>
        [XmlAttribute(AttributeName = "FontName")]
        public string FontNameProperty
        {
            get { return FontName.ToString(); }
            set { FontName.SetValue(value); }
        }

        public virtual bool ShouldSerializeFontNameProperty()
        {
            return FontName.UseConditionalValue || !string.IsNullOrEmpty(FontNameProperty);
        }

        public string GetFontName()
        {
            return FontName.TypedValue;
        }

        #endregion

        #region HorizontalAlignment

        [Description("The horizontal alignment used for rendering the text within the control")]
        public Property<HorizontalAlignment> HorizontalTextAlignment { get { return GetProperty(HorizontalTextAlignmentName, true) as Property<HorizontalAlignment>; } }

        /// <summary>
        /// Reads and writes alignment as a string. It is written only when it differs from the Left
        /// default.
        /// </summary>
        [XmlAttribute(AttributeName = "HorizontalTextAlignment")]
        public string HorizontalTextAlignmentProperty
        {
            get { return HorizontalTextAlignment.ToString(); }
            set { HorizontalTextAlignment.SetValue(value); }
        }

        public virtual bool ShouldSerializeHorizontalTextAlignmentProperty()
        {
            return !HorizontalTextAlignment.HasDefaultValue;
        }

        public HorizontalAlignment GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment.TypedValue;
        }

        #endregion

        #region ScreenReader

        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<InputControlTextSource> ScreenReaderTextSource
        {
            get { return GetProperty(ScreenReaderTextSourceName, true) as Property<InputControlTextSource>; }
        }

        /// <summary>
        /// The enum wrapper sets an explicit value. It is written whenever the source is not None.
        /// </summary>
        [XmlAttribute("ScreenReaderTextSource")]
        public InputControlTextSource ScreenReaderTextSourceProperty
        {
            get { return ScreenReaderTextSource.TypedValue; }
            set { ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
        {
            return ScreenReaderTextSource.TypedValue != InputControlTextSource.None;
        }

        public Property<string> ScreenReaderRoleName { get { return GetProperty(ScreenReaderRoleNameName, true) as Property<string>; } }

        [XmlAttribute(AttributeName = "ScreenReaderRoleName")]
        public string ScreenReaderRoleNameProperty
        {
            get { return ScreenReaderRoleName.TypedValue; }
            set { ScreenReaderRoleName.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Written unless the role name is an explicit "Question", compared without regard to case.
        /// A conditional value or any other name, such as "Hint", is always written.
        /// </summary>
        public virtual bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            return !ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleName.TypedValue, "Question");
        }

        public string GetScreenReaderRoleName()
        {
            return (GetProperty(ScreenReaderRoleNameName, true) as Property<string>).TypedValue;
        }

        /// <summary>
        /// The role name is editable only for the five sources that look up a role text. For None,
        /// Caption, Markup, Markup2 and Answer, it is read-only.
        /// </summary>
        public virtual bool IsScreenReaderRoleNameReadOnly()
        {
            switch (ScreenReaderTextSource.TypedValue)
            {
                case InputControlTextSource.RoleText:
                case InputControlTextSource.RoleTextMarkup:
                case InputControlTextSource.FieldExternal:
                case InputControlTextSource.MarkupExternal:
                case InputControlTextSource.Markup2External:
                    return false;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// The literal screen reader text is editable only with Markup2 or Markup2External. The key
        /// is editable only with Markup or MarkupExternal.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly()
        {
            return (ScreenReaderTextSource.TypedValue != InputControlTextSource.Markup2) && (ScreenReaderTextSource.TypedValue != InputControlTextSource.Markup2External);

        }

        public override bool IsScreenReaderTextKeyReadOnly()
        {
            return (ScreenReaderTextSource.TypedValue != InputControlTextSource.Markup) && (ScreenReaderTextSource.TypedValue != InputControlTextSource.MarkupExternal);
        }

        #endregion

        #region ToolTips

        [Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
        [SizeProperty]
        public Property<InputControlTextSource> ToolTipTextSource
        {
            get { return GetProperty(ToolTipTextSourceName, true) as Property<InputControlTextSource>; }
        }

        [XmlAttribute("ToolTipTextSource")]
        public InputControlTextSource ToolTipTextSourceProperty
        {
            get { return ToolTipTextSource.TypedValue; }
            set { ToolTipTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipTextSourceProperty()
        {
            return ToolTipTextSource.TypedValue != InputControlTextSource.None;
        }

        /// <summary>
        /// Mirrors the screen reader role name: it defaults to "Question", is written only when it
        /// differs from an explicit "Question", and is editable only for the role-based and
        /// external sources.
        /// </summary>
        public Property<string> ToolTipRoleName { get { return GetProperty(ToolTipRoleNameName, true) as Property<string>; } }

        [XmlAttribute(AttributeName = "ToolTipRoleName")]
        public string ToolTipRoleNameProperty
        {
            get { return ToolTipRoleName.TypedValue; }
            set { ToolTipRoleName.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipRoleNameProperty()
        {
            return !ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleName.TypedValue, "Question");
        }

        public string GetToolTipRoleName()
        {
            return (GetProperty(ToolTipRoleNameName, true) as Property<string>).TypedValue;
        }

        public virtual bool IsToolTipRoleNameReadOnly()
        {
            switch (ToolTipTextSource.TypedValue)
            {
                case InputControlTextSource.RoleText:
                case InputControlTextSource.RoleTextMarkup:
                case InputControlTextSource.FieldExternal:
                case InputControlTextSource.MarkupExternal:
                case InputControlTextSource.Markup2External:
                    return false;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// The literal tooltip text is editable only with Markup2 or Markup2External. The tooltip
        /// key is editable only with Markup or MarkupExternal.
        /// </summary>
        public override bool IsToolTipTextReadOnly()
        {
            return (ToolTipTextSource.TypedValue != InputControlTextSource.Markup2) && (ToolTipTextSource.TypedValue != InputControlTextSource.Markup2External);
        }

        public override bool IsToolTipKeyReadOnly()
        {
            return (ToolTipTextSource.TypedValue != InputControlTextSource.Markup) && (ToolTipTextSource.TypedValue != InputControlTextSource.MarkupExternal);
        }

        #endregion

        #region AutoEnter

        public Property<bool> AutoEnter { get { return GetProperty(AutoEnterName, true) as Property<bool>; } }

        [XmlAttribute(AttributeName = "AutoEnter")]
        public string AutoEnterProperty
        {
            get { return AutoEnter.ToString(); }
            set { AutoEnter.SetValue(value); }
        }

        public virtual bool ShouldSerializeAutoEnterProperty()
        {
            return !AutoEnter.HasDefaultValue;
        }

        #endregion

        #region FieldReference

        [Description("Set this property to bind the control to a field other than the current field")]
        public Property<string> FieldReference { get { return GetProperty(FieldReferenceName, true) as Property<string>; } }

        [XmlAttribute(AttributeName = "FieldReference")]
        public string FieldReferenceProperty
        {
            get { return FieldReference.TypedValue; }
            set { FieldReference.SetTypedExplicit(value); }
        }

        /// <summary>
        /// An empty reference and the name "Field", in any letter case, are both left out of the
        /// XML.
        /// </summary>
        public bool ShouldSerializeFieldReferenceProperty()
        {
            return !string.IsNullOrEmpty(GetFieldReference()) && !string.Equals(GetFieldReference(), "Field", StringComparison.OrdinalIgnoreCase);
        }

        public string GetFieldReference()
        {
            return FieldReference.TypedValue;
        }

        #endregion

        #region TabIndex

        [Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
        public Property<int> TabIndex { get { return GetProperty(TabIndexName, true) as Property<int>; } }

        [XmlAttribute(AttributeName = "TabIndex")]
        public string TabIndexProperty
        {
            get { return TabIndex.ToString(); }
            set { TabIndex.SetValue(value); }
        }

        public virtual bool ShouldSerializeTabIndexProperty()
        {
            return !TabIndex.HasDefaultValue;
        }

        /// <summary>
        /// Numbers controls in visiting order. For example, with the counter at 3 and this
        /// control's TabIndex at 0, the TabIndex becomes 3 and the counter moves to 4. A negative
        /// TabIndex is left as it is, and the counter does not advance.
        /// </summary>
        internal override void SetTabIndex(ref int tabIndex)
        {
            // Only set unset values or zero and greater, skip negative values
            if (TabIndex.TypedValue >= 0)
            {
                TabIndex.SetTypedExplicit(tabIndex);
                tabIndex++;
            }
        }

        /// <summary>
        /// A positive index from the base class wins. Otherwise the control's own TabIndex is used,
        /// so values of 0 or below from the base class defer to this property.
        /// </summary>
        internal override int GetTabIndex()
        {
            int result = base.GetTabIndex();
            if (result > 0)
            {
                return result;
            }

            // TabIndex can be defined on different elements in the hierarchy
            return TabIndex.TypedValue;
        }

        #endregion
        #endregion

        #endregion

        #region Add Default Events

        protected override void InitEvents()
        {
            base.InitEvents();

            // OnValueChanged is registered here so that the OnValueChanged accessor can find it by
            // key later.
            AddEvent(OnValueChangedName, new ActionsEventHandler());
        }

        #endregion

        #region Event Handlers

        #region OnValueChanged EventHandler

        [XmlIgnore]
        [Description("The OnValueChanged event is raised when the DataValue of the InoutControl has changed")]
        public ActionsEventHandler OnValueChanged
        {
            get { return GetEvent(OnValueChangedName) as ActionsEventHandler; }
        }

        [XmlAttribute(AttributeName = "OnValueChanged")]
        public string OnValueChangedEvent
        {
            get { return OnValueChanged.ToString(); }
            set { OnValueChanged.SetValue(value); }
        }

        /// <summary>
        /// The event attribute is written only when the handler holds actions.
        /// </summary>
        public bool ShouldSerializeOnValueChangedEvent()
        {
            return OnValueChanged.HasActions;
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Adds a system text that has only a key. Its Text is filled later, and until then
        /// ShouldSerializeSystemTexts ignores it.
        /// </summary>
        protected void AddSystemText(string key)
        {
            _systemTexts.Add(new SystemText() { Key = key });
        }

        /// <summary>
        /// Appends the base texts first, then every entry of SystemTexts, so callers receive all of
        /// them in one list.
        /// </summary>
        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            base.AddSystemtexts(texts);

            foreach (var systemText in SystemTexts)
            {
                texts.Add(systemText);
            }
        }

        #region IBindToDataObject Members

        /// <summary>
        /// Only field and field-property definitions are accepted, unless a subclass overrides
        /// this. The Definition setter depends on this check before it casts.
        /// </summary>
        public virtual bool Supports(ObjectDefinitionKind kind)
        {
            return (kind == ObjectDefinitionKind.Field) || (kind == ObjectDefinitionKind.FieldProperty);
        }

        #endregion

        /// <summary>
        /// The variable name is the enum name of the kind, such as "Field" or "FieldProperty". The
        /// check asks whether an enclosing type context already declares a type under that name.
        /// </summary>
        internal static bool ContextDefinesVariable(NestedTypeContext typecontext, DataKind kind)
        {
            Type dataobjectType;
            return typecontext.GetType(Enum.GetName(typeof(DataKind), kind), out dataobjectType);
        }

        internal override void AddVariables(NestedTypeContext typecontext)
        {
            // The variable is declared only when neither name exists yet. An outer control that
            // already declared a field or a field property therefore stops this one from adding
            // its own, even when the kinds differ.
            if (!ContextDefinesVariable(typecontext, DataKind.Field) && !ContextDefinesVariable(typecontext, DataKind.FieldProperty))
            {
                typecontext.AddVariable(Enum.GetName(typeof(DataKind), DataKind), NamedDataObject.GetDataObjectType(DataKind));
            }

            base.AddVariables(typecontext);
        }

        /// <summary>
        /// Checks whether an enclosing runtime context already holds an object under the enum name
        /// of the given kind.
        /// </summary>
        internal static bool ContextDefinesVariable(NestedContext context, DataKind kind)
        {
            object result;
            return context.GetObject(Enum.GetName(typeof(DataKind), kind), out result);
        }

        /// <summary>
        /// Unlike the type-context overload, only this control's own kind is checked. The stored
        /// data object is added as it stands, possibly null, before the base class adds its
        /// variables.
        /// </summary>
        internal override void AddVariables(NestedContext context)
        {
            if (!ContextDefinesVariable(context, DataKind))
            {
                context.AddVariable(Enum.GetName(typeof(DataKind), DataKind), _dataValueObject);
            }

            base.AddVariables(context);
        }
    }
}
