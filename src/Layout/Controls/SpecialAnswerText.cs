using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// the TextRole element specifies an optional alternative text as set in a layout resourceset for special answers<br/> 
    /// it represents a closed answeroption or a SpecialAnswersGroup.<br/>  
    /// This optional alternative text might be used to describe the specific control<br/> 
    /// e.g. a button with the help of systemtext for a senior citizen<br/>
    /// or an editor with the help of systemtext for information on the ideal data input<br/> 
    /// The text element is calculated from the first TextRole element that evaluates to true in order of the elements declaration in resource set (beginning from the top downwards)<br/> 
    /// if there is no TextRole element at all or non of the TextElements evaluates to true <br/>
    /// generally, it is ignored and the standard text is taken<br/><br/>
    /// 
    /// The standard text of a specialanswertext control derives initially from the closed answers¿ standard text or the special answers group name. Therefore it does not expect a systemtext<br/>
    /// Both the standard textsource and the textrole attribute of the specialanswertext control may contain different references<br/>
    /// in the form of a key to a systemtext<br/>
    /// a fixed textstring<br/>
    /// or a key to any of the existing roles of the respective closed answer or the group collection (textrole -> 'B', 'C', 'D' etc.)<br/>
    /// Initially the standard text is calculated and produced from the text array which was defined in the resourceset¿s special answer object <br/>
    /// Or - if this does not exist - by the text array from the underlying field's closedanswer object<br/>
    /// In the layout XML dom however, a texts' collection is not yet established!<br/>
    /// Therefore - if there is a key to a systemtext - this will be taken as the explicit new standard text<br/>
    /// If however, there is no highlevel systemtext key, rather a lowlevel textrole rule or the textsource rule of the specialanswertext control refers to any role, the rules are evalu-ated
    /// </summary>
    public class SpecialAnswerText : TextRoleTextControl, IBindToActiveDataObject
    {
        /// <summary>
        /// the TextSource element specified the source of the text for this presentation element
        /// </summary>
        internal const string TextSourceName = "TextSource";

        /// <summary>
        /// the SpecialAnswerKey element referes to a translatable text
        /// in controls of type SpecialAnswerText
        /// </summary>
        internal const string SpecialAnswerKeyName = "SpecialAnswerKey";

        private bool _bindsToActiveField;

        public SpecialAnswerText()
        {
            // The flag starts false so a new control binds to its own referenced special answer;
            // only a true value is written to XML.
            BindsToActiveField = false;
        }

        /// <summary>
        /// Initializes custom properties.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            // TextSource picks which branch the Definition setter takes; it may not be styled or
            // made conditional, because it must be known before any data is bound.
            AddProperty(TextSourceName, new Property<SpecialAnswerTextSource>(SpecialAnswerTextSource.Default) { IsStyleable = false, IsConditionalValueAllowed = false });
            // The key is only editable and only serialized when TextSource is KeyToTextInLangSet,
            // so an empty value is allowed for every other source.
            AddProperty(SpecialAnswerKeyName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.SelectionEditorFromSelectedNode });

            // A placeholder text keeps the control readable on the design surface until a
            // definition replaces it.
            Text.SetTypedExplicit(new RichText("Special Answer Text"));
            // All three role names default to the special answer role;
            // ShouldSerializeRoleNameProperty leaves out a role name that still equals this
            // default.
            RoleName.SetTypedExplicit(Constants.TextRoles.SpecialAnswerRole);
            ScreenReaderRoleName.SetTypedExplicit(Constants.TextRoles.SpecialAnswerRole);
            ToolTipRoleName.SetTypedExplicit(Constants.TextRoles.SpecialAnswerRole);
        }

        /// <summary>
        /// Gets an object representing the kind of this control.
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.SpecialAnswerText; }
        }

        #region TextSource

        /// <summary>
        /// the TextSource element specifies the source of the text for this presentation element
        /// </summary>
        [DescriptionAttribute("A value that indicates what property of the bound element should be the source of the text to display")]
        [SizeProperty]
        public Property<SpecialAnswerTextSource> TextSource
        {
            get { return GetProperty(TextSourceName, true) as Property<SpecialAnswerTextSource>; }
        }

        /// <summary>
        /// Wraps the TextSource property for XML serialization.
        /// </summary>
        [XmlAttribute(AttributeName = "TextSource")]
        public SpecialAnswerTextSource TextSourceProperty
        {
            get
            {
                return TextSource.TypedValue;
            }
            set
            {
                TextSource.SetTypedExplicit(value);
            }
        }

        /// <summary>
        /// Determines whether the TextSourceProperty should be serialized.
        /// </summary>
        /// <returns>True if the TextSourceProperty should be serialized.; otherwise, false.</returns>
        public virtual bool ShouldSerializeTextSourceProperty()
        {
            return TextSource.TypedValue != SpecialAnswerTextSource.Default;
        }
        #endregion

        #region SpecialAnswerKey

        /// <summary>
        /// the TextKey element of a control is an optional reference 
        /// </summary>
        [SizeProperty]
        [DescriptionAttribute("The SpecialAnswerKey refers to a text identifier of a user defined translatable text")]
        public Property<string> SpecialAnswerKey
        {
            get { return GetProperty(SpecialAnswerKeyName, true) as Property<string>; }
        }

        /// <summary>
        /// Wraps the SpecialAnswerKey property for XML serialization.
        /// </summary>
        [XmlAttribute(AttributeName = "SpecialAnswerKey")]
        public string SpecialAnswerKeyProperty
        {
            get
            {
                return SpecialAnswerKey.TypedValue;
            }
            set
            {
                SpecialAnswerKey.SetTypedExplicit(value);
            }
        }

        /// <summary>
        /// Determines whether the SpecialAnswerKeyProperty should be serialized.
        /// </summary>
        /// <returns>True if the SpecialAnswerKeyProperty should be serialized.; otherwise, false.</returns>
        public virtual bool ShouldSerializeSpecialAnswerKeyProperty()
        {
            // The key is only written when it is the active text source and holds a value, so a
            // leftover key from an earlier source setting is not saved.
            return ((TextSource.TypedValue == SpecialAnswerTextSource.KeyToTextInLangSet) && !string.IsNullOrEmpty(GetSpecialAnswerKey()));
        }

        /// <summary>
        /// Gets the value of SpecialAnswerKey.
        /// Only access this function from behind the preview pane.
        /// </summary>
        public string GetSpecialAnswerKey()
        {
            return (GetProperty(SpecialAnswerKeyName, true) as Property<string>).TypedValue;
        }

        /// <summary>
        /// Determines whether the SpecialAnswerKey property should be readonly
        /// </summary>
        public virtual bool IsSpecialAnswerKeyReadOnly()
        {
            return TextSource.TypedValue != SpecialAnswerTextSource.KeyToTextInLangSet;
        }

        #endregion

        /// <summary>
        /// Determines whether the value of the RoleNameProperty property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the RoleNameProperty property should be serialized.; otherwise, false.
        /// </returns>
        public override bool ShouldSerializeRoleNameProperty()
        {
            // The comparison ignores case, so a role name differing from the default only in case
            // is treated as the default and not written.
            return (!RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(RoleNameProperty, Constants.TextRoles.SpecialAnswerRole));
        }

        /// <summary>
        /// Gets the kind of data that this element displays.
        /// </summary>
        public override DataKind DataKind
        {
            get { return DataKind.SpecialAnswer; }
        }

        /// <summary>
        /// Determines whether the DataKind property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the DataKind property should be serialized.; otherwise, false.
        /// </returns>
        public override bool ShouldSerializeDataKind()
        {
            // DataKind is fixed to SpecialAnswer by the class, so writing it would add nothing.
            return false;
        }

        /// <summary>
        /// Sets the data object.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                // The base setter runs first, so the base class has stored the object before the
                // texts below are derived from it.
                base.DataObject = value;

                // Anything other than a special answer hides the control; this includes null and
                // objects of a different kind.
                if (value != null && value.Kind == DataKind)
                {
                    // The kind check above is what makes this cast expected to succeed.
                    SpecialAnswer specialAnswer = value as SpecialAnswer;

                    // A screen reader text already set by the Definition setter is kept; only a
                    // missing one is filled in here.
                    if (ScreenReaderTextDefinition == null)
                    {
                        if (ScreenReaderSystemText != null)
                        {
                            ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                        }
                        else
                        {
                            // The Default source leaves the screen reader text unset.
                            if (ScreenReaderTextSource.TypedValue != TextRoleTextSource.Default)
                            {
                                // A role text from the live special answer wins; without one the
                                // text falls back to the configured expression.
                                if (IsBindable(ScreenReaderTextSource.TypedValue) &&
                                    specialAnswer.RoleTextExists(ScreenReaderRoleName.TypedValue))
                                {
                                    ScreenReaderTextDefinition = specialAnswer.GetRoleText(ScreenReaderRoleName.TypedValue);
                                }
                                else
                                {
                                    ScreenReaderTextDefinition = GetScreenReaderText();
                                }
                            }
                        }
                    }

                    // The tooltip follows the same order as the screen reader text: system text,
                    // then role text, then expression.
                    if (ToolTipDefinition == null)
                    {
                        if (ToolTipSystemText != null)
                        {
                            ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                        }
                        else
                        {
                            if (ToolTipTextSource.TypedValue != TextRoleTextSource.Default)
                            {
                                if (IsBindable(ToolTipTextSource.TypedValue) && specialAnswer.RoleTextExists(ToolTipRoleName.TypedValue))
                                {
                                    ToolTipDefinition = new RichText(specialAnswer.GetRoleText(ToolTipRoleName.TypedValue));
                                }
                                else
                                {
                                    SetToolTipDefinitionFromExpression();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The visibility is set explicitly, so the hidden state overrides any styled
                    // visibility.
                    Visibility.SetTypedExplicit(Layout.Types.Visibility.Hidden);
                }
            }
        }

        #region IBindToActiveDataObject Members

        /// <summary>
        /// A flag that indicates what data object is bound to this control.
        /// </summary>
        [XmlAttribute(AttributeName = "BindsToActiveField")]
        public bool BindsToActiveField
        {
            get { return _bindsToActiveField; }
            set { _bindsToActiveField = value; }
        }

        /// <summary>
        /// Determines whether the BindsToActiveField property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the BindsToActiveField property should be serialized.; otherwise, false.
        /// </returns>
        public bool ShouldSerializeBindsToActiveField()
        {
            // Only a true value is written, which keeps XML for default controls short.
            return BindsToActiveField;
        }
        #endregion

        /// <summary>
        /// Gets a value that indicates whether the specified object definition kind is supported by this control.
        /// </summary>
        public override bool Supports(ObjectDefinitionKind kind)
        {
            return kind == ObjectDefinitionKind.SpecialAnswer;
        }

        /// <summary>
        /// Sets the definition.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                if (value != null && Supports(value.Kind))
                {
                    SpecialAnswerDefinition definition = value as SpecialAnswerDefinition;
                    // The reference keeps both the answer name and its field, because the same
                    // special answer name can belong to several fields.
                    Reference = new SpecialAnswerReference()
                    {
                        SpecialAnswer = definition.Name,
                        FieldName = definition.FieldName
                    };
                    int index = -1;
                    switch (TextSource.TypedValue)
                    {
                        case SpecialAnswerTextSource.Default:
                            SetDefinedText(definition.Text);
                            break;
                        case SpecialAnswerTextSource.KeyToTextInLangSet:
                            TextDefinition textdef = new TextDefinition();
                            // The key is wrapped as a text markup tag, so the text is looked up in
                            // the language set at run time. For example, key X gives "<text key=X
                            // />".
                            textdef.Elements.Add(new ConstantTextDefinition() { Text = string.Format("<text key={0} />", SpecialAnswerKey.TypedValue) });
                            SetDefinedText(textdef);
                            break;
                        case SpecialAnswerTextSource.FieldName:
                            Text.TypedValue.Text = definition.Name;
                            break;
                        case SpecialAnswerTextSource.None:
                            Text.TypedValue.Text = null;
                            break;
                        default:
                            // Role based sources use the role text whose name is in RoleName. If
                            // it is missing, Value falls back to the answer name and every other
                            // source leaves no text.
                            index = definition.RoleTexts.IndexOf(RoleName.TypedValue);
                            if (index >= 0)
                            {
                                SetDefinedText(definition.RoleTexts[index]);
                            }
                            else
                            {
                                if (TextSource.TypedValue == SpecialAnswerTextSource.Value)
                                {
                                    Text.TypedValue.Text = definition.Name;
                                }
                                else
                                {
                                    Text.TypedValue.Text = null;
                                }
                            }
                            break;
                    }

                    // The screen reader and tooltip definitions are reset first, so a text from an
                    // earlier definition cannot survive a source change.
                    ScreenReaderTextDefinition = null;
                    index = -1;
                    // Only these role based sources look for a role text. Every other source
                    // leaves the index at -1 and goes to the fallback switch.
                    switch (ScreenReaderTextSource.TypedValue)
                    {
                        case TextRoleTextSource.Role:
                        case TextRoleTextSource.ConditionalRole:
                        case TextRoleTextSource.RoleOrValueIfRoleIsEmpty:
                        case TextRoleTextSource.SystemTextIfActive:
                            index = definition.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
                            break;
                    }
                    if (index >= 0)
                    {
                        BaseTextDefinition td = definition.RoleTexts[index];
                        // Only a text made of a single constant element can be used here. A
                        // conditional or composite role text leaves the screen reader definition
                        // null.
                        if ((td != null) && (td.Elements.Count == 1))
                        {
                            ConstantTextDefinition ctd = td.Elements[0] as ConstantTextDefinition;
                            if (ctd != null)
                            {
                                ScreenReaderTextDefinition = ctd.Text;
                            }
                        }
                    }
                    else
                    {
                        switch (ScreenReaderTextSourceProperty)
                        {
                            case TextRoleTextSource.Default:
                                break;
                            case TextRoleTextSource.Value:
                            // RoleOrValueIfRoleIsEmpty only comes here when the role was not
                            // found, and then uses the answer name.
                            case TextRoleTextSource.RoleOrValueIfRoleIsEmpty:
                                ScreenReaderTextDefinition = definition.Name;
                                break;
                            case TextRoleTextSource.SystemTextIfActive:
                            case TextRoleTextSource.SystemText:
                                // SystemTextIfActive with no matching role also falls back to the
                                // system text key.
                                ScreenReaderSystemText = new SystemText();
                                ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                                break;
                            case TextRoleTextSource.ConditionalValue:
                            case TextRoleTextSource.ConditionalRole:
                                SetLiteralScreenReaderTextDefinition();
                                break;
                            default:
                                break;
                        }
                    }

                    ToolTipDefinition = null;
                    index = -1;
                    switch (ToolTipTextSource.TypedValue)
                    {
                        case TextRoleTextSource.Role:
                        case TextRoleTextSource.ConditionalRole:
                        case TextRoleTextSource.RoleOrValueIfRoleIsEmpty:
                        case TextRoleTextSource.SystemTextIfActive:
                            index = definition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
                            break;
                    }
                    if (index >= 0)
                    {
                        BaseTextDefinition td = definition.RoleTexts[index];
                        // As for the screen reader text, only a single constant element is copied
                        // into the tooltip.
                        if ((td != null) && (td.Elements.Count == 1))
                        {
                            ConstantTextDefinition ctd = td.Elements[0] as ConstantTextDefinition;
                            if (ctd != null)
                            {
                                ToolTipDefinition = new RichText(ctd.Text);
                            }
                        }
                    }
                    else
                    {
                        switch (ToolTipTextSourceProperty)
                        {
                            case TextRoleTextSource.Default:
                            // Role with no matching role text leaves no tooltip.
                            case TextRoleTextSource.Role:
                                break;
                            case TextRoleTextSource.Value:
                            case TextRoleTextSource.RoleOrValueIfRoleIsEmpty:
                                ToolTipDefinition = new RichText(definition.Name);
                                break;
                            case TextRoleTextSource.SystemTextIfActive:
                            case TextRoleTextSource.SystemText:
                                ToolTipSystemText = new SystemText();
                                ToolTipSystemText.Key = ToolTipKey.TypedValue;
                                break;
                            case TextRoleTextSource.ConditionalValue:
                            case TextRoleTextSource.ConditionalRole:
                                SetLiteralToolTipDefinition();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
