namespace PritaNor.Blaise.Layout.Controls
{
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;


/// <summary>The <see cref="SpecialAnswerControl"/> is the base class for Special Answer controls.</summary>
/// <seealso cref="Controls.SpecialAnswerRadioButton"/>
/// <seealso cref="Controls.SpecialAnswerCheckBox"/>
public abstract class SpecialAnswerControl : BaseControl, IBindToDataObject, IHaveObjectReference, IBindToActiveDataObject, IBindToObjectDefinition, IHasTabIndex
{

#region Constants

internal const string AutoEnterName               = "AutoEnter";
internal const string ScreenReaderTextSourceName  = "ScreenReaderTextSource";
internal const string ScreenReaderRoleNameName    = "ScreenReaderRoleName";
internal const string ToolTipTextSourceName       = "ToolTipTextSource";
internal const string ToolTipRoleNameName         = "ToolTipRoleName";
internal const string OnValueChangedName      = "OnValueChanged";


#endregion Constants


#region Fields

private SpecialAnswer _object;
private bool _bindsToActiveField;

#endregion Fields


#region Construction

/// <summary>Creates a new <c>SpecialAnswerControl</c> instance.</summary>
public SpecialAnswerControl()
{
	this.BindsToActiveField = false;
}


/// <summary>Initialises the <see cref="Control"/> properties.</summary>
protected override void InitProperties()
{
  base.InitProperties();

  // The four text and role-name properties are not styleable and take no conditional values, so
  // each control holds one literal setting for them.
  base.AddProperty(SpecialAnswerControl.ScreenReaderTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.Undefined) { IsStyleable = false, IsConditionalValueAllowed = false });
  base.AddProperty(SpecialAnswerControl.ScreenReaderRoleNameName, new Property<string>(String.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.Text });
  base.AddProperty(SpecialAnswerControl.ToolTipTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.Undefined) { IsStyleable = false, IsConditionalValueAllowed = false });
  base.AddProperty(SpecialAnswerControl.ToolTipRoleNameName, new Property<string>(String.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.Text });
  base.AddProperty(SpecialAnswerControl.AutoEnterName, new Property<bool>(false));
  // TabIndex starts at 0; a negative value opts the control out of automatic numbering in
  // SetTabIndex.
  base.AddProperty("TabIndex", new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
}


/// <summary>The Special Answer this question can collect.</summary>
[XmlAttribute]
public string SpecialAnswer { get; set; }


#endregion Construction


#region Basic

/// <summary>Gets the data kind of the <c>SpecialAnswerControl</c>.</summary>
/// <returns>Always <see cref="DataKind.SpecialAnswer"/>.</returns>

[XmlIgnore]
public DataKind DataKind
{
  get
  {
    return DataKind.SpecialAnswer;
  }
}


/// <summary>With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source.</summary>
[SizeProperty]
[Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
public Property<TextRoleTextSource> ScreenReaderTextSource { get { return GetProperty(SpecialAnswerControl.ScreenReaderTextSourceName, true) as Property<TextRoleTextSource>; } }


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
/// <seealso cref="ScreenReaderRoleNameProperty"/>
/// <seealso cref="ScreenReaderTextSource"/>
[XmlAttribute("ScreenReaderTextSource")]
public TextRoleTextSource ScreenReaderTextSourceProperty
{
  get
  {
    return ScreenReaderTextSource.TypedValue;
  }
  
  set
  {
    ScreenReaderTextSource.SetTypedExplicit(value);
  }
}


/// <summary>Determines whether the ScreenReaderTextSource attribute should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
{
  // Undefined is the default source, so it is left out of the XML and restored on load by
  // InitProperties.
  return this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.Undefined;
}

/// <summary>Used to set a role name when customly specified</summary>
/// <remarks>The value of this property will be used whenever a screen reader text is needed from the <see cref="Controls.SpecialAnswerControl.ScreenReaderTextSource">ScreenReaderTextSource.</see></remarks>
public Property<string> ScreenReaderRoleName { get { return GetProperty(SpecialAnswerControl.ScreenReaderRoleNameName, true) as Property<string>; } }


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
/// <remarks>The value of this property will be used whenever a screen reader text is needed from the <see cref="Controls.SpecialAnswerControl.ScreenReaderTextSource">ScreenReaderTextSource.</see></remarks>
/// <seealso cref="ScreenReaderRoleName"/>
/// <seealso cref="ScreenReaderTextSource"/>
[XmlAttribute(AttributeName = "ScreenReaderRoleName")]
public string ScreenReaderRoleNameProperty
{
  get
  {
    return this.ScreenReaderRoleName.TypedValue;
  }
  
  set
  {
    this.ScreenReaderRoleName.SetTypedExplicit(value);
  }
}


/// <summary>Determines whether the ScreenReaderRoleName Attribute should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public virtual bool ShouldSerializeScreenReaderRoleNameProperty()
{
  // A role name is only written when the current source actually reads it; otherwise any leftover
  // value is dropped on save.
  return this.IsScreenReaderRoleNameReadOnly() == false && String.IsNullOrEmpty(this.GetScreenReaderRoleName()) == false;
}


/// <summary>Gets the ScreenReader Role Name.</summary>
/// <returns>The name of the predefined ScreenReader Role.</returns>
public string GetScreenReaderRoleName()
{
  return (this.GetProperty(SpecialAnswerControl.ScreenReaderRoleNameName, true) as Property<string>).TypedValue;
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public virtual bool IsScreenReaderRoleNameReadOnly()
{
  // The role name is editable only for the four sources that look up a predefined role text in the
  // definition's RoleTexts.
  return this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UsePredefinedTextRole &&
    this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseDataValueOrPredefinedTextRole &&
    this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseOnlyDataValue &&
    this.ScreenReaderTextSource.TypedValue !=  TextRoleTextSource.UsePredefinedTextRoleWithFallback;
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public override bool IsScreenReaderTextReadOnly()
{
  // UseOnlyDataValue appears both here and in the role-name check, so that source leaves both the
  // literal text and the role name editable.
  return  this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseTextDefinition && 
          this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseOnlyDataValue;
}

/// <summary>Determines whether the ScreenReaderTextKey parameter is read-only.</summary>
/// <returns>True if read-only; false otherwise.</returns>
public override bool IsScreenReaderTextKeyReadOnly()
{
  // UseDataValueOrPredefinedTextRole leaves both the key and the role name editable, matching the
  // fallback to a system text key in Definition.
  return  this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseTextKey && 
          this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.UseDataValueOrPredefinedTextRole;
}

/// <summary>With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source</summary>
[SizeProperty]
[Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
public Property<TextRoleTextSource> ToolTipTextSource { get { return GetProperty(SpecialAnswerControl.ToolTipTextSourceName, true) as Property<TextRoleTextSource>; } }

/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
/// <seealso cref="ToolTipRoleNameProperty"/>
/// <seealso cref="ToolTipTextSource"/>
[XmlAttribute("ToolTipTextSource")]
public TextRoleTextSource ToolTipTextSourceProperty
{
  get
  {
    return this.ToolTipTextSource.TypedValue;
  }
  
  set
  {
    this.ToolTipTextSource.SetTypedExplicit(value);
  }
}


/// <summary>Determines whether the ToolTipTextSource parameter should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public virtual bool ShouldSerializeToolTipTextSourceProperty()
{
  return this.ToolTipTextSource.TypedValue != TextRoleTextSource.Undefined;
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public Property<string> ToolTipRoleName { get { return GetProperty(SpecialAnswerControl.ToolTipRoleNameName, true) as Property<string>; } }


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
/// <remarks>The value of this property will be used whenever a ToolTip text is needed from the <see cref="ToolTipTextSource">ToolTipTextSource.</see></remarks>
/// <seealso cref="ToolTipRoleName"/>
/// <seealso cref="ToolTipTextSource"/>
[XmlAttribute(AttributeName = "ToolTipRoleName")]
public string ToolTipRoleNameProperty
{
  get
  {
    return this.ToolTipRoleName.TypedValue;
  }
  
  set
  {
    this.ToolTipRoleName.SetTypedExplicit(value);
  }
}


/// <summary>Determines whether the ToolTipRoleName Attribute should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public virtual bool ShouldSerializeToolTipRoleNameProperty()
{
  return this.IsToolTipRoleNameReadOnly() == false && String.IsNullOrEmpty(this.GetToolTipRoleName()) == false;
}


/// <summary>Gets the ToolTip Role Name.</summary>
/// <returns>The name of the predefined ToolTip Role.</returns>
public string GetToolTipRoleName()
{
  return (this.GetProperty(SpecialAnswerControl.ToolTipRoleNameName, true) as Property<string>).TypedValue;
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public virtual bool IsToolTipRoleNameReadOnly()
{
  return this.ToolTipTextSource.TypedValue != TextRoleTextSource.UsePredefinedTextRole &&
    this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseDataValueOrPredefinedTextRole &&
    this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseOnlyDataValue &&
    this.ToolTipTextSource.TypedValue != TextRoleTextSource.UsePredefinedTextRoleWithFallback;
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public override bool IsToolTipTextReadOnly()
{
  return  this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseTextDefinition && 
          this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseOnlyDataValue;
}


/// <summary>Determines whether the ToolTipText Key parameter is read-only.</summary>
/// <returns>True if read-only; false otherwise.</returns>
public override bool IsToolTipKeyReadOnly()
{
  return  this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseTextKey && 
          this.ToolTipTextSource.TypedValue != TextRoleTextSource.UseDataValueOrPredefinedTextRole;
}

#endregion Basic


#region IBindToDataObject implementation

/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
[XmlIgnore]
public virtual IDataObject DataObject
{
  get
  {
    return this._object;
  }
  set
  {
    // A missing or wrong-kind data object does not clear the previous binding; it only disables
    // the control.
    if (value != null && value.Kind == this.DataKind)
    {
      this._object = value as SpecialAnswer;
			// Texts set from the definition are kept; a pending system text is resolved once into
			// a literal text and then cleared, so a later binding does not resolve it again.
			if (this.ScreenReaderTextDefinition == null)
      {
				if (this.ScreenReaderSystemText != null)
        {
					this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
					this.ScreenReaderSystemText = null;
				}
				else if (this.ScreenReaderTextSource.TypedValue == TextRoleTextSource.UseTextDefinition)
        {
					this.ScreenReaderTextDefinition = this.GetScreenReaderText();
				}
			}
      if (this.ToolTipDefinition == null)
      {
        // The tooltip keeps the system text as an element inside a single paragraph and run, so
        // the rich text holds the key as well as its resolved text.
        if (this.ToolTipSystemText != null)
        {
          this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);

          Run run = new Run();
          run.Elements.Add(this.ToolTipSystemText);

          Paragraph paragraph = new Paragraph();
          paragraph.Runs.Add(run);

          this.ToolTipDefinition.ParagraphsProperty.Add(paragraph);

          this.ToolTipSystemText = null;
        }
        else if (this.ToolTipTextSource.TypedValue == TextRoleTextSource.UseTextDefinition)
        {
          this.ToolTipDefinition = this.ToolTipText.TypedValue;
        }
      }
    }
    else
    {
      // Disabled is set explicitly, so it overrides any styled visibility until it is set again.
      this.Visibility.SetTypedExplicit(Types.Visibility.Disabled);
    }
  }
}
#endregion IBindToDataObject implementation


#region IHaveObjectReference implementation

/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
[XmlElement(typeof(SpecialAnswerReference))]
[XmlElement(typeof(ActiveFieldReference))]
[XmlElement(typeof(InterviewStateReference))]
[XmlElement(typeof(FieldReference))]
[XmlElement(typeof(CategoryReference))]
public ObjectReference Reference { get; set; }


/// <summary>Determines whether the Reference property should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public bool ShouldSerializeReference()
{
  return this.Reference != null;
}

#endregion IHaveObjectReference implementation


#region IBindToActiveDataObject implementation

/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
[XmlAttribute(AttributeName = "BindsToActiveField")]
public bool BindsToActiveField
{
	get
	{
		return this._bindsToActiveField;
	}
	set
	{
		this._bindsToActiveField = value;
	}
}


/// <summary>Determines whether the BindsToActiveField Attribute should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public bool ShouldSerializeBindsToActiveField()
{
	// Only true is written; absence in the XML reads back as false, the value the constructor
	// sets.
	return this.BindsToActiveField;
}

#endregion IBindToActiveDataObject implementation


#region IBindToObjectDefinition implementation

/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public virtual ObjectDefinition Definition
{
  set
  {
    // Definitions of other kinds are ignored and leave the current reference and texts untouched.
    if (value != null && this.Supports(value.Kind))
    {
      SpecialAnswerDefinition definition = value as SpecialAnswerDefinition;
      // The reference is rebuilt from the definition, replacing any reference previously loaded
      // from XML.
      this.Reference = new SpecialAnswerReference
      {
        SpecialAnswer = definition.Name,
        FieldName = definition.FieldName
      };

      // The text is cleared first so a role text without exactly one constant element leaves no
      // stale text behind.
      this.ScreenReaderTextDefinition = null;
      int roleTextIndex = -1;

      switch (this.ScreenReaderTextSource.TypedValue)
      {
        case TextRoleTextSource.UsePredefinedTextRole:
        case TextRoleTextSource.UsePredefinedTextRoleWithFallback:
        case TextRoleTextSource.UseDataValueOrPredefinedTextRole:
        case TextRoleTextSource.UseOnlyDataValue:
          // IndexOf returns -1 when the role name is not among the definition's role texts, which
          // sends these sources to the fallback switch below.
          roleTextIndex = definition.RoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
          break;
      }

      // A role text is used only when it consists of exactly one constant element; longer or
      // non-constant texts leave the screen reader text empty.
      if (roleTextIndex >= 0)
      {
        BaseTextDefinition text = definition.RoleTexts[roleTextIndex];

        if (text != null && text.Elements.Count == 1)
        {
          ConstantTextDefinition constant = text.Elements[0] as ConstantTextDefinition;
          if (constant != null)
          {
            this.ScreenReaderTextDefinition = constant.Text;
          }
        }
      }
      else
      {
        // Reached both for sources that do not use role texts and for role lookups that failed;
        // UsePredefinedTextRole has no fallback and stays empty.
        switch (this.ScreenReaderTextSourceProperty)
        {
          case TextRoleTextSource.UsePredefinedTextRoleWithFallback:
          case TextRoleTextSource.UseAnswerName:
            this.ScreenReaderTextDefinition = definition.Name;
            break;

          case TextRoleTextSource.UseDataValueOrPredefinedTextRole:
          case TextRoleTextSource.UseTextKey:
            // The key is only stored here; the text is resolved later when the data object is
            // bound.
            this.ScreenReaderSystemText = new SystemText();
            this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
            break;

          case TextRoleTextSource.UseTextDefinition:
          case TextRoleTextSource.UseOnlyDataValue:
            this.SetLiteralScreenReaderTextDefinition();
            break;
        }
      }

			
      
      //Repeating for ToolTips
      this.ToolTipDefinition = null;
      // The same lookup and fallback are repeated for the tooltip, which wraps plain strings in
      // RichText.
      roleTextIndex = -1;

      switch (this.ToolTipTextSource.TypedValue)
      {
        case TextRoleTextSource.UsePredefinedTextRole:
        case TextRoleTextSource.UsePredefinedTextRoleWithFallback:
        case TextRoleTextSource.UseDataValueOrPredefinedTextRole:
        case TextRoleTextSource.UseOnlyDataValue:
          roleTextIndex = definition.RoleTexts.IndexOf(this.ToolTipRoleName.TypedValue);
          break;
      }
      
      if (roleTextIndex >= 0)
      {
        BaseTextDefinition text = definition.RoleTexts[roleTextIndex];

        if (text != null && text.Elements.Count == 1)
        {
          ConstantTextDefinition constant = text.Elements[0] as ConstantTextDefinition;
          if (constant != null)
          {
            this.ToolTipDefinition = new RichText(constant.Text);
          }
        }
      }
      else
      {
        switch (this.ToolTipTextSourceProperty)
        {
          case TextRoleTextSource.UsePredefinedTextRoleWithFallback:
          case TextRoleTextSource.UseAnswerName:
            this.ToolTipDefinition = new RichText(definition.Name);
            break;

          case TextRoleTextSource.UseDataValueOrPredefinedTextRole:
          case TextRoleTextSource.UseTextKey:
            this.ToolTipSystemText = new SystemText();
            this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
            break;

          case TextRoleTextSource.UseTextDefinition:
          case TextRoleTextSource.UseOnlyDataValue:
            this.SetLiteralToolTipDefinition();
            break;
        }
      }
    }
  }
}
#endregion IBindToObjectDefinition implementation


#region Properties Methods related

/// <summary>Gets and sets the AutoEnter setting. This setting is a boolean determining wether the user navigates automatically to the next element when a valid answer is given.</summary>
public Property<bool> AutoEnter { get { return GetProperty(SpecialAnswerControl.AutoEnterName, true) as Property<bool>; } }


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
[XmlAttribute(AttributeName = "AutoEnter")]
public string AutoEnterProperty
{
  get
  {
    return this.AutoEnter.ToString();
  }
  set
  {
    // The value is parsed from its string form, so the XML attribute round-trips through
    // Property's own ToString and SetValue.
    this.AutoEnter.SetValue(value);
  }
}


/// <summary>Determines whether the AutoEnter Attribute should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public virtual bool ShouldSerializeAutoEnterProperty()
{
  return !this.AutoEnter.HasDefaultValue;
}


/// <summary>Gets and sets the TabIndex setting. This setting is a integer identifying the tab order of the control.</summary>
/// <remarks>A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key.</remarks>
[Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
public Property<int> TabIndex { get { return GetProperty("TabIndex", true) as Property<int>; } }


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
[XmlAttribute(AttributeName = "TabIndex")]
public string TabIndexProperty
{
  get
  {
    return this.TabIndex.ToString();
  }
  set
  {
    this.TabIndex.SetValue(value);
  }
}


/// <summary>Determines whether the TabIndex Attribute should be serialised.</summary>
/// <returns>True if should be serialised; false otherwise.</returns>
public virtual bool ShouldSerializeTabIndexProperty()
{
  return !this.TabIndex.HasDefaultValue;
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
internal override void SetTabIndex(ref int tabIndex)
{
  // Controls with a negative TabIndex keep it and do not consume a number from the running
  // counter.
  if (this.TabIndex.TypedValue >= 0)
  {
    this.TabIndex.SetTypedExplicit(tabIndex);
    // The shared counter is advanced so the next control in layout order gets the following index.
    tabIndex++;
  }
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
internal override int GetTabIndex()
{
  int result = base.GetTabIndex();
  // A positive index from the base control wins; otherwise this control's own TabIndex property is
  // used.
  return result > 0 ? result : this.TabIndex.TypedValue;
}

#endregion Properties Methods related


#region Actions Related

/// <summary>
/// Initializes all event instances, containing the actions to be executed for a specific event.
/// </summary>
protected override void InitEvents()
{
  base.InitEvents();

  this.AddEvent(SpecialAnswerControl.OnValueChangedName, new ActionsEventHandler());
}


/// <summary>
/// The event called when the value of the control has changed.
/// </summary>
[XmlIgnore]
[Description("The OnValueChanged event is raised when the DataValue of the InoutControl has changed")]
public ActionsEventHandler OnValueChanged
{
  get
  {
    return this.GetEvent(SpecialAnswerControl.OnValueChangedName) as ActionsEventHandler;
  }
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
[XmlAttribute(AttributeName = "OnValueChanged")]
public string OnValueChangedEvent
{
  get
  {
    return this.OnValueChanged.ToString();
  }
  set
  {
    this.OnValueChanged.SetValue(value);
  }
}


/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
public bool ShouldSerializeOnValueChangedEvent()
{
  return this.OnValueChanged.HasActions;
}
#endregion Actions Related
/// <summary>Copies the properties of this control, including the special answer, to the target control.</summary>
public override void CopyTo(BaseControl target, bool insideTemplate = false)
{
  base.CopyTo(target, insideTemplate);

  (target as SpecialAnswerControl).SpecialAnswer = this.SpecialAnswer;
}

public bool Supports(ObjectDefinitionKind kind)
{
  return kind == ObjectDefinitionKind.SpecialAnswer;
}
/// <summary>Adds the variables of the <see cref="Controls.SpecialAnswerControl">SpecialAnswerControl</see> to the provided type context.</summary>
/// <param name="typecontext">The type context to add the variables to.</param>
/// <seealso cref="DataKind" />
			
internal override void AddVariables(NestedTypeContext typecontext)
{
  // The variable is named after the enum member, so expressions refer to it as "SpecialAnswer".
  typecontext.AddVariable(Enum.GetName(typeof(DataKind), this.DataKind), NamedDataObject.GetDataObjectType(this.DataKind));

	base.AddVariables(typecontext);
}


/// <summary>Adds the variables of the <see cref="Controls.SpecialAnswerControl">SpecialAnswerControl</see> to the provided context.</summary>
/// <param name="context">The context to add the variables to.</param>
/// <seealso cref="DataKind" />
internal override void AddVariables(NestedContext context)
{
	// The bound special answer is exposed under the same name registered in the type context, and
	// may be null before binding.
	context.AddVariable(Enum.GetName(typeof(DataKind), this.DataKind), this._object);

	base.AddVariables(context);
}
}
}
