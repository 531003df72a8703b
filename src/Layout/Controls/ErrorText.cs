/*
 * Shows one error of a bound field or field property as message text, and an error kind filter can
 * narrow which errors count. Setting Definition binds a reference to the field, resolves the
 * answer-info and route system texts, and fills in the screen-reader and tooltip texts. Setting
 * DataObject clears the text, writes RouteErrorText into the field's first route error and shows
 * Field.Errors.FirstRelevant if the filter allows its kind. CultureInfo must be set before
 * Definition, because it is passed to the system text lookup. The ShouldSerialize methods keep
 * default values out of the XML, such as "Message" role names, an empty filter and a false
 * BindsToActiveField.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.RenderDefinition;

namespace PritaNor.Blaise.Layout.Controls
{
  public class ErrorText : TextRoleTextControl, IBindToActiveDataObject, IHasCultureInfo
  {
    bool _bindsToActiveField;
    /// <summary>
    /// Filled by the Definition setter. When it is present, AnswerInfoText returns its text in
    /// place of _answerInfoText.
    /// </summary>
    SystemText _answerInfoSystemText;
    /// <summary>
    /// Filled by the Definition setter only when the filter allows route errors. When it is
    /// present, RouteErrorText returns its text in place of _routeErrorText.
    /// </summary>
    SystemText _routeErrorSystemText;
    string _answerInfoText;
    string _routeErrorText;
    /// <summary>
    /// The object last accepted by the DataObject setter, or set through Field. Field reads it, and
    /// GetContextVariable returns it as it is.
    /// </summary>
    IDataValueObject _dataValueObject;

    /// <summary>
    /// Key of the filter in the property table, and also the name of its XML attribute.
    /// </summary>
    public const string ErrorKindFilterName = "ErrorKindFilter";

    public ErrorText()
    {
      // Starts as false, so ShouldSerializeBindsToActiveField leaves the attribute out unless it
      // is switched on.
      BindsToActiveField = false;
    }

    /// <summary>
    /// Passed to SystemTexts.GetAnswerInfoSystemText in the Definition setter, so it must be
    /// assigned before Definition.
    /// </summary>
    [XmlIgnore]
    public CultureInfo CultureInfo { get; set; }

    protected override void InitProperties()
    {
      base.InitProperties();
      // All three role names default to "Message". The matching ShouldSerialize overrides below
      // leave exactly this value out.
      RoleName.SetTypedExplicit("Message");
      ScreenReaderRoleName.SetTypedExplicit("Message");
      ToolTipRoleName.SetTypedExplicit("Message");
      // The filter starts empty, and IsAllowedErrorKind treats an empty filter as allowing every
      // error kind.
      AddProperty(ErrorKindFilterName, new Property<ErrorKindFilter>(new ErrorKindFilter()) { IsStyleable = false, IsEmptyAllowed = true });
    }

    [Description("The ErrorKindFilter determines which type of errors should be displayed")]
    public Property<ErrorKindFilter> ErrorKindFilter
    {
      get
      {
        return GetProperty(ErrorKindFilterName, true) as Property<ErrorKindFilter>;
      }
    }

    public bool ShouldSerializeErrorKindFilterProperty()
    {
      // The filter is written when it is not a simple value or holds at least one kind. An empty
      // simple filter, the default, is left out.
      return !ErrorKindFilter.HasSimpleValue || GetErrorKindFilter().Count > 0;
    }

    [XmlAttribute(ErrorKindFilterName)]
    public string ErrorKindFilterProperty
    {
      get
      {
        return ErrorKindFilter.ToString();
      }
      set
      {
        ErrorKindFilter.SetValue(value);
      }
    }

    public ErrorKindFilter GetErrorKindFilter()
    {
      return ErrorKindFilter.TypedValue;
    }

    public override bool ShouldSerializeRoleNameProperty()
    {
      // The role name is written unless it is explicit and equals "Message", ignoring case. For
      // example, an explicit "message" is left out, while an explicit "Alert" or any non-explicit
      // value is written.
      return !RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(RoleNameProperty, "Message");
    }

    public override bool ShouldSerializeScreenReaderRoleNameProperty()
    {
      return !ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Message");
    }

    public override bool ShouldSerializeToolTipRoleNameProperty()
    {
      return !ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Message");
    }

    public override ControlKind Kind
    {
      get
      {
        return ControlKind.ErrorText;
      }
    }

    public override DataKind DataKind
    {
      get
      {
        // The kind follows the reference type: a FieldPropertyReference gives FieldProperty, and
        // any other reference, null included, gives Field. The DataObject setter only accepts
        // objects of this kind.
        if (Reference is FieldPropertyReference)
        {
          return DataKind.FieldProperty;
        }
        return DataKind.Field;
      }
    }

    public override bool ShouldSerializeDataKind()
    {
      // DataKind is derived from Reference, so it is never written.
      return false;
    }

    [XmlAttribute(AttributeName = "BindsToActiveField")]
    public bool BindsToActiveField
    {
      get
      {
        return _bindsToActiveField;
      }
      set
      {
        _bindsToActiveField = value;
      }
    }

    public bool ShouldSerializeBindsToActiveField()
    {
      return BindsToActiveField;
    }

    public override bool Supports(ObjectDefinitionKind kind)
    {
      // Only field and field property definitions are accepted. The Definition setter ignores
      // every other kind.
      return kind == ObjectDefinitionKind.Field || kind == ObjectDefinitionKind.FieldProperty;
    }


    public override ObjectDefinition Definition
    {
      set
      {
        // A null or unsupported definition leaves the control untouched. A supported one clears
        // the displayed text first.
        if (value != null && Supports(value.Kind))
        {
          Text.TypedValue.Text = string.Empty;

          // For a field property, the reference is built from the parent route item's name and the
          // property's name. The answer-info text is resolved whenever a value type exists,
          // without consulting the filter, and the screen-reader and tooltip texts are not touched
          // in this branch.
          if (value.Kind == ObjectDefinitionKind.FieldProperty)
          {
            var definition = value as FieldPropertyDefinition;
            Reference = new FieldPropertyReference { FieldName = ((RouteItemDefinition)definition.Parent).Name, FieldPropertyName = definition.Name };
            if (definition.ValueType != null)
            {
              _answerInfoSystemText = SystemTexts.GetAnswerInfoSystemText(definition.ValueType, CultureInfo);
            }
          }
          else
          {
            var definition = value as FieldDefinition;
            Reference = new FieldReference { FieldName = definition.Name };
            // With an empty filter or a filter containing RangeCheck, the answer-info system text
            // is resolved for the field's value type.
            if (IsAllowedErrorKind(ErrorKind.RangeCheck))
            {
              _answerInfoSystemText = SystemTexts.GetAnswerInfoSystemText(definition.ValueType, CultureInfo);
            }
            if (IsAllowedErrorKind(ErrorKind.Route))
            {
              _routeErrorSystemText = CreateRouteText();
            }

            // Reset first, so that a value from an earlier definition does not remain when nothing
            // below assigns a new one.
            ScreenReaderTextDefinition = null;
            var index = -1;
            // For the Name, RoleName, CategorySystemText and CategoryText sources, the field's
            // role text named by ScreenReaderRoleName is looked up first. Any other source keeps
            // index at -1 and goes straight to the fallback switch.
            switch (ScreenReaderTextSource.TypedValue)
            {
              case TextRoleTextSource.Name:
              case TextRoleTextSource.RoleName:
              case TextRoleTextSource.CategorySystemText:
              case TextRoleTextSource.CategoryText:
                index = definition.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
                break;
            }
            if (index >= 0)
            {
              var screenReaderRoleText = definition.RoleTexts[index];
              // A found role text is used only if it has exactly one constant element. Otherwise
              // the text stays null, and the fallback is still skipped because index is not
              // negative.
              if (screenReaderRoleText != null && screenReaderRoleText.Elements.Count == 1)
              {
                var constantTextDefinition = screenReaderRoleText.Elements[0] as ConstantTextDefinition;
                if (constantTextDefinition != null)
                {
                  ScreenReaderTextDefinition = constantTextDefinition.Text;
                }
              }
            }
            else
            {
              // Fallback when no role text matched. Name sources use the field name, system text
              // sources create a SystemText keyed by ScreenReaderTextKey, and text sources use
              // GetScreenReaderText. The RoleName source has no case here, so it stays null.
              switch (ScreenReaderTextSourceProperty)
              {
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Name:
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CategoryName:
                  ScreenReaderTextDefinition = definition.Name;
                  break;
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText:
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CategorySystemText:
                  ScreenReaderSystemText = new SystemText();
                  ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                  break;
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Text:
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CategoryText:
                  ScreenReaderTextDefinition = GetScreenReaderText();
                  break;
              }
            }

            // The tooltip is resolved the same way, using ToolTipRoleName. A constant role text is
            // wrapped in a RichText, and the Text sources in the fallback reuse ToolTipText's
            // value.
            ToolTipDefinition = null;
            index = -1;
            switch (ToolTipTextSource.TypedValue)
            {
              case TextRoleTextSource.Name:
              case TextRoleTextSource.RoleName:
              case TextRoleTextSource.CategorySystemText:
              case TextRoleTextSource.CategoryText:
                index = definition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
                break;
            }
            if (index >= 0)
            {
              var toolTipRoleText = definition.RoleTexts[index];
              if (toolTipRoleText != null && toolTipRoleText.Elements.Count == 1)
              {
                var constantTextDefinition = toolTipRoleText.Elements[0] as ConstantTextDefinition;
                if (constantTextDefinition != null)
                {
                  ToolTipDefinition = new RichText(constantTextDefinition.Text);
                }
              }
            }
            else
            {
              switch (ToolTipTextSourceProperty)
              {
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Text:
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CategoryText:
                  ToolTipDefinition = ToolTipText.TypedValue;
                  break;
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Name:
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CategoryName:
                  ToolTipDefinition = new RichText(definition.Name);
                  break;
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText:
                case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CategorySystemText:
                  ToolTipSystemText = new SystemText();
                  ToolTipSystemText.Key = ToolTipKey.TypedValue;
                  break;
              }
            }
          }
        }
      }
    }

    public override bool ShouldSerializeRichTextProperty()
    {
      // The shown text is filled from errors at run time, so the rich text is never written.
      return false;
    }

    static SystemText CreateRouteText()
    {
      // Each call creates a new SystemText with the fixed key "txtAnswerRequired", so each control
      // owns its own instance.
      return new SystemText { Key = "txtAnswerRequired" };
    }

    [Obsolete]
    [XmlElement]
    public new StyleableFontDefinition FontDefinition
    {
      get
      {
        return null;
      }
      set
      {
        //no action needed here.
      }
    }

    /// <summary>
    /// An empty filter allows every kind; otherwise the filter is searched for a match. For
    /// example, with the filter {Route}, Route returns true and RangeCheck returns false.
    /// </summary>
    bool IsAllowedErrorKind(ErrorKind errorkind)
    {
      if (GetErrorKindFilter().Count == 0)
      {
        return true;
      }
      foreach (ErrorKind item in GetErrorKindFilter())
      {
        if (errorkind == item)
        {
          return true;
        }
      }
      return false;
    }

    public override IDataObject DataObject
    {
      set
      {
        // The text is cleared on every assignment, so a null or non-matching object leaves the
        // control empty.
        Text.TypedValue.Text = string.Empty;
        Error selectedError = null;
        if (value != null && value.Kind == DataKind)
        {
          _dataValueObject = value as IDataValueObject;
          if (value.Kind == DataKind.Field || value.Kind == DataKind.FieldProperty)
          {
            // Only the first error of kind Route gets its message replaced. The error object in
            // the field's list is changed in place.
            if (!string.IsNullOrEmpty(RouteErrorText))
            {
              foreach (var item in Field.Errors)
              {
                if (item.ErrorKind == ErrorKind.Route)
                {
                  item.Message = RouteErrorText; // this overrules any request route error texts from the datamodel...
                  break;
                }
              }
            }

            // Only the first relevant error is considered. If the filter rejects its kind, the
            // text stays empty rather than moving on to the next error.
            selectedError = Field.Errors.FirstRelevant;
            if (selectedError == null || IsAllowedErrorKind(selectedError.ErrorKind))
            {
              if (selectedError != null)
              {
                // A role text keyed by RoleName (default "Message") takes precedence. Otherwise
                // SetText builds the text from the error.
                if (selectedError.RoleTexts.ContainsKey(RoleName.TypedValue))
                {
                  Text.TypedValue.Text = selectedError.RoleTexts[RoleName.TypedValue];
                }
                else
                {
                  SetText(selectedError);
                }
              }
            }
          }
        }
        else
        {
          // A null object or one whose kind differs from DataKind makes the base drop its data
          // object. _dataValueObject keeps its earlier value.
          base.DataObject = null;
        }
      }
    }

    [XmlIgnore]
    public virtual DataField Field
    {
      get
      {
        if (_dataValueObject is FieldProperty)
        {
          return (_dataValueObject as FieldProperty).Field;
        }
        else
        {
          return _dataValueObject as DataField;
        }
      }
      internal set
      {
        _dataValueObject = value;
        if (value == null)
        {
          Visibility.SetTypedExplicit(Types.Visibility.Hidden);
        }
      }
    }

    [XmlAttribute]
    public string AnswerInfoText
    {
      get
      {
        // A resolved system text wins, so once Definition has resolved one, assigning
        // AnswerInfoText no longer changes what the getter returns.
        if (_answerInfoSystemText != null)
        {
          return _answerInfoSystemText.Text;
        }
        return _answerInfoText;
      }
      set
      {
        _answerInfoText = value;
      }
    }

    public bool ShouldSerializeAnswerInfoText()
    {
      // Checks the getter, so text taken from a resolved system text is written as well.
      return !string.IsNullOrEmpty(AnswerInfoText);
    }

    [XmlAttribute]
    public string RouteErrorText
    {
      get
      {
        if (_routeErrorSystemText != null)
        {
          return _routeErrorSystemText.Text;
        }
        return _routeErrorText;
      }
      set
      {
        _routeErrorText = value;
      }
    }

    public bool ShouldSerializeRouteErrorText()
    {
      // Like AnswerInfoText, this is written whenever the getter returns text, including text from
      // the route system text.
      return !string.IsNullOrEmpty(RouteErrorText);
    }

    /// <summary>
    /// Hides the base default. The font is plain except for an explicit red color.
    /// </summary>
    public new static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      StyleableFontDefinition fontDefinition = new StyleableFontDefinition(false);

      fontDefinition.Color.SetTypedExplicit(Colors.Red);
      return fontDefinition;
    }

    /// <summary>
    /// Appends the answer-info and route system texts after the ones from the base, and skips any
    /// that were never resolved.
    /// </summary>
    public override void AddSystemtexts(IList<PritaNor.Blaise.Layout.Shared.ISystemText> texts)
    {
      base.AddSystemtexts(texts);
      if (_answerInfoSystemText != null)
      {
        texts.Add(_answerInfoSystemText);
      }
      if (_routeErrorSystemText != null)
      {
        texts.Add(_routeErrorSystemText);
      }
    }

    protected override IDataObject GetContextVariable()
    {
      // The context is the bound object itself, which is the field property when bound to one, not
      // the owning field.
      return _dataValueObject;
    }
  }
}
