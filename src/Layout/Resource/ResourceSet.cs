/*
 * Holds one named resource set: font definitions, media grouped by MediumType, texts, templates
 * grouped by TemplateTarget, page and design-size settings, and an optional boolean condition kept
 * in parsed form. Custom serialization in GetObjectData converts fonts, texts and templates into
 * Clipboard wrapper lists and the condition into text, and the serialization constructor reads the
 * same keys back. Validate runs the name checks for each collection in turn, appends ResourceError
 * entries to the caller's list, and passes fixErrors on to the template validation. The media and
 * templates dictionaries are seeded with one list per enum value, and CheckMedia, CheckTemplates
 * and Clone index them by every enum value.
 */
namespace PritaNor.Blaise.Layout.Resource
{
  using System;
  using System.Xml.Serialization;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using PritaNor.Blaise.Shared.Collections;
  using PritaNor.Blaise.Layout.Shared;
  using PritaNor.Blaise.Layout.Expressions;

  [Serializable]
  public class ResourceSet : ISerializable
  {
    #region Private members
    private string _name;

    private List<ResourceFontDefinition> _fontDefinitions;
    /// <summary>
    /// Holds a key for every MediumType once CreateMedia has run; CheckMedia and Clone look up each
    /// enum value directly, so a missing key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<MediumType, List<ResourceMedium>> _media;
    private List<ResourceText> _texts;
    /// <summary>
    /// Holds a key for every TemplateTarget once CreateTemplates has run; CheckTemplates and Clone
    /// rely on each target being present.
    /// </summary>
    private Dictionary<TemplateTarget, List<ResourceTemplate>> _templates;

    /// <summary>
    /// Defaults to 4 in the constructor.
    /// </summary>
    private int _numberOfPageItems;

    private int _designWidth;
    private int _designHeight;
    private ResizeMode _resizeMode;

    /// <summary>
    /// Parsed form of the Condition property; null means the set has no condition, and the property
    /// then reads as an empty string.
    /// </summary>
    private Expression _condition;

    private string _introPage;
    private string _receiptPage;

    private string _style;
    private bool _requiredStyle;

    private string _abortPage;

    /// <summary>
    /// Runtime only: To support locking the entry of this object in the UI.
    /// </summary>
    [XmlIgnore]
    public ResourceStatus Status { get; set; }

    /// <summary>
    /// Runtime only: To support associated runtime object in the UI.
    /// </summary>
    [XmlIgnore]
    public object Tag { get; set; }

    #endregion Private members


    #region Constructor

    public ResourceSet()
    {
      _name = "";

      _fontDefinitions = new List<ResourceFontDefinition>();
      // An empty list is added per MediumType so that later lookups by any enum value succeed
      // before anything has been added.
      _media = CreateMedia();
      _texts = new List<ResourceText>();
      // Likewise, each TemplateTarget starts with an empty list.
      _templates = CreateTemplates();

      _numberOfPageItems = 4;

      _designWidth = 800;
      _designHeight = 600;
      _resizeMode = ResizeMode.Auto;

      _condition = null;

      _introPage = "";
      _receiptPage = "";

      _style = "";
      _requiredStyle = false;
      _abortPage = "";

      Status = ResourceStatus.None;
    }

    #endregion Constructor

    #region Serialization

    /// <summary>
    /// Serialization constructor that reads back the keys written by GetObjectData; the key names
    /// in both methods must stay identical, or GetValue throws a SerializationException for the
    /// missing key.
    /// </summary>
    public ResourceSet(SerializationInfo info, StreamingContext ctxt)
    {
      _name = (string)info.GetValue("ResourceSetName", typeof(string));

      _fontDefinitions = new List<ResourceFontDefinition>();
      foreach (ClipboardResourceFontDefinition font in (List<ClipboardResourceFontDefinition>)info.GetValue("ResourceSetFontDefinitions", typeof(List<ClipboardResourceFontDefinition>)))
      {
        // Fonts are stored as ClipboardResourceFontDefinition wrappers and converted back into
        // ResourceFontDefinition objects here.
        _fontDefinitions.Add(font.GetResourceFontDefinition(false));
      }

      // Media are stored as the dictionary itself, without wrappers, so the restored dictionary
      // has exactly the keys that were written.
      _media = (Dictionary<MediumType, List<ResourceMedium>>)
            info.GetValue("ResourceSetMedia", typeof(Dictionary<MediumType, List<ResourceMedium>>));

      _texts = new List<ResourceText>();
      foreach (ClipboardResourceText text in (List<ClipboardResourceText>)info.GetValue("ResourceSetTexts", typeof(List<ClipboardResourceText>)))
      {
        _texts.Add(text.GetResourceText(false));
      }

      // Unlike the default constructor, this dictionary gets keys only for the targets present in
      // the stored data.
      _templates = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
      // The cast relies on GetObjectData having written a SerializableDictionary under this key.
      foreach (KeyValuePair<TemplateTarget, List<ClipboardResourceTemplate>> pair in (SerializableDictionary<TemplateTarget, List<ClipboardResourceTemplate>>)info.GetValue("ResourceSetTemplates", typeof(Dictionary<TemplateTarget, List<ClipboardResourceTemplate>>)))
      {
        List<ResourceTemplate> templates = new List<ResourceTemplate>();
        foreach (ClipboardResourceTemplate template in pair.Value)
        {
          templates.Add(template.GetResourceTemplate());
        }
        _templates.Add(pair.Key, templates);
      }

      _numberOfPageItems = (int)info.GetValue("NumberOfPageItems", typeof(int));

      _designWidth = (int)info.GetValue("DesignWidth", typeof(int));
      _designHeight = (int)info.GetValue("DesignHeight", typeof(int));
      _resizeMode = (ResizeMode)info.GetValue("ResizeMode", typeof(ResizeMode));

      // The condition travels as text, and an empty string stands for no condition.
      String condition = (string)info.GetValue("Condition", typeof(string));
      if (!String.IsNullOrEmpty(condition))
      {
        // Text that fails to parse is dropped and leaves the set without a condition, instead of
        // failing the whole deserialization. Only parsing is done here; the IsValid and bool
        // checks of the Condition setter are not applied.
        try
        {
          _condition = PritaNor.Blaise.Layout.ExpressionParser.ExpressionParser.ParseBooleanExpression(condition);
        }
        catch
        {
          _condition = null;
        }
      }
      else
      {
        _condition = null;
      }

      _introPage = (string)info.GetValue("IntroPage", typeof(string));
      _receiptPage = (string)info.GetValue("ReceiptPage", typeof(string));

      _style = (string)info.GetValue("Style", typeof(string));
      _requiredStyle = (bool)info.GetValue("RequiredStyle", typeof(bool));
      _abortPage = (string)info.GetValue("AbortPage", typeof(string));
    }

    /// <summary>
    /// Writes every field under a fixed key. Fonts, texts and templates are converted to Clipboard
    /// wrapper objects, while media are written directly.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("ResourceSetName", _name);

      List<ClipboardResourceFontDefinition> fonts = new List<ClipboardResourceFontDefinition>();
      foreach (ResourceFontDefinition fontDefinition in _fontDefinitions)
      {
        fonts.Add(new ClipboardResourceFontDefinition(fontDefinition));
      }
      info.AddValue("ResourceSetFontDefinitions", fonts);

      info.AddValue("ResourceSetMedia", _media);

      List<ClipboardResourceText> texts = new List<ClipboardResourceText>();
      foreach (ResourceText text in _texts)
      {
        texts.Add(new ClipboardResourceText(text));
      }
      info.AddValue("ResourceSetTexts", texts);

      // Templates keep their per-target grouping: each target maps to a list of
      // ClipboardResourceTemplate wrappers.
      SerializableDictionary<TemplateTarget, List<ClipboardResourceTemplate>> templates = new SerializableDictionary<TemplateTarget, List<ClipboardResourceTemplate>>();
      foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> pair in _templates)
      {
        List<ClipboardResourceTemplate> listTemplates = new List<ClipboardResourceTemplate>();
        foreach (ResourceTemplate template in pair.Value)
        {
          listTemplates.Add(new ClipboardResourceTemplate(template));
        }
        templates.Add(pair.Key, listTemplates);
      }
      info.AddValue("ResourceSetTemplates", templates);

      info.AddValue("NumberOfPageItems", _numberOfPageItems);

      info.AddValue("DesignWidth", _designWidth);
      info.AddValue("DesignHeight", _designHeight);
      info.AddValue("ResizeMode", _resizeMode);

      // A null condition is written as an empty string, which the serialization constructor turns
      // back into null.
      if (_condition != null)
      {
        info.AddValue("Condition", _condition.ToString());
      }
      else
      {
        info.AddValue("Condition", string.Empty);
      }

      info.AddValue("IntroPage", _introPage);
      info.AddValue("ReceiptPage", _receiptPage);

      info.AddValue("Style", _style);
      info.AddValue("RequiredStyle", _requiredStyle);
      info.AddValue("AbortPage", _abortPage);
    }

    #endregion Serialization

    #region Validate

    /// <summary>
    /// Only to be called when saving a resource that is locked.
    /// Checks:
    /// * Font definitions for valid name.
    /// * Medium resources for valid names.
    /// * Text resources for valid names.
    /// * Template resources for valid names.
    /// * Controls for valid names.
    /// * Properties for valid values.
    /// </summary>
    /// <param name="errors"></param>
    /// <returns></returns>
    public bool Validate(List<ResourceError> errors, bool fixErrors)
    {
      // The checks run in a fixed order: fonts, media, texts, then templates. Only the template
      // check receives fixErrors, so only templates can be changed during validation.
      CheckFontDefinitions(errors);
      CheckMedia(errors);
      CheckTexts(errors);
      CheckTemplates(errors, fixErrors);

      // The result reflects the whole list, so a list that already holds errors on entry makes
      // this return false even when no new error was found.
      return errors.Count == 0;
    }

    /// <summary>
    /// Checks:
    /// * Font definitions for valid name.
    /// </summary>
    /// <param name="errors"></param>
    /// <returns></returns>
    private void CheckFontDefinitions(List<ResourceError> errors)
    {
      // Each font whose name fails Utils.IsValidIdentifier adds one error. Unlike template errors,
      // Severity and Index are not set here.
      foreach (ResourceFontDefinition fontDefinition in _fontDefinitions)
      {
        if (!Utils.IsValidIdentifier(fontDefinition.Name))
        {
          ResourceError error = new ResourceError();
          error.ResourceSet = this.Name;
          error.ResourceElementType = ResourceElementType.FontDefinition;
          error.ResourceElementSubType = fontDefinition.FontType.ToString();
          error.Error = String.Format("Font definition name {0} in Resource Set {1} is not valid.", fontDefinition.Name, this.Name);
          errors.Add(error);
        }
      }
    }

    /// <summary>
    /// Checks:
    /// * Medium resources for valid names.
    /// </summary>
    /// <param name="errors"></param>
    /// <returns></returns>
    private void CheckMedia(List<ResourceError> errors)
    {
      // Iterates the enum values rather than the dictionary keys, so each MediumType must be a key
      // of _media.
      foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
      {
        foreach (ResourceMedium resourceMedium in _media[mediumType])
        {
          if (!Utils.IsValidIdentifier(resourceMedium.Name))
          {
            ResourceError error = new ResourceError();
            error.ResourceSet = this.Name;
            error.ResourceElementType = ResourceElementType.Medium;
            error.ResourceElementSubType = resourceMedium.MediumType.ToString();
            error.Error = String.Format("Media name {0} in Resource Set {1} is not valid", resourceMedium.Name, this.Name);
            errors.Add(error);
          }
        }
      }
    }

    /// <summary>
    /// Checks:
    /// * Text resources for valid names.
    /// </summary>
    /// <param name="errors"></param>
    /// <returns></returns>
    private void CheckTexts(List<ResourceError> errors)
    {
      // Each text whose name fails Utils.IsValidIdentifier adds one error, tagged with its
      // TextType.
      foreach (ResourceText text in _texts)
      {
        if (!Utils.IsValidIdentifier(text.Name))
        {
          ResourceError error = new ResourceError();
          error.ResourceSet = this.Name;
          error.ResourceElementType = ResourceElementType.Text;
          error.ResourceElementSubType = text.TextType.ToString();
          error.Error = String.Format("Text name {0} in Resource Set {1} is not valid.", text.Name, this.Name);
          errors.Add(error);
        }
      }
    }

    /// <summary>
    /// Checks:
    /// * Template resources for valid names.
    /// * Controls for valid names.
    /// * Properties for valid values.
    /// </summary>
    /// <param name="errors"></param>
    /// <returns></returns>
    private void CheckTemplates(List<ResourceError> errors, bool fixErrors)
    {
      // For each target and template, the template name is checked first, and then each language
      // version of the template is validated separately.
      foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
      {
        // Throws KeyNotFoundException if _templates lacks an entry for this target, as can happen
        // after deserialization or after replacing Templates.
        foreach (ResourceTemplate template in _templates[templateTarget])
        {
          if (!Utils.IsValidIdentifier(template.Name))
          {
            ResourceError error = new ResourceError();
            error.ResourceSet = this.Name;
            error.ResourceElementType = ResourceElementType.Template;
            error.ResourceElementSubType = templateTarget.ToString();
            error.ResourceElementName = template.Name;
            error.Error = String.Format("Template name {0} for Template Target {1} in Resource Set {2} is not valid", template.Name, templateTarget, this.Name);
            error.Severity = ErrorSeverity.Error;
            // Index is the error's position in the list, taken before Add; for example, with two
            // errors already present the new one gets Index 2.
            error.Index = errors.Count;
            errors.Add(error);
          }

          //Check all templates for each of the languages.
          foreach (string language in template.Keys)
          {
            TemplateWrapper wrapper = template[language];
            List<Tuple<string, string, int>> controlErrors = new List<Tuple<string, string, int>>();
            List<Tuple<string, string, string, int>> propertyErrors = new List<Tuple<string, string, string, int>>();

            // As the loops below use them, control error tuples hold the control name, the message
            // and the severity, and property error tuples hold the control name, the property
            // name, the message and the severity.
            if (wrapper.Template.Validate(template.Name, controlErrors, fixErrors, this.Name, language, templateTarget, propertyErrors))
            {
              //In Resource Editor WYSIWYG control must be updated with fixed errors.
              wrapper.Template = wrapper.Template;
            }

            // Each control error becomes one ResourceError tagged with this template's target and
            // name.
            foreach (Tuple<string, string, int> controlError in controlErrors)
            {
              ResourceError error = new ResourceError();
              error.ResourceSet = this.Name;
              error.ResourceElementType = ResourceElementType.Template;
              error.ResourceElementSubType = templateTarget.ToString();
              error.ResourceElementName = template.Name;
              error.ControlName = controlError.Item1;
              error.Error = controlError.Item2;
              error.Severity = controlError.Item3;
              error.Index = errors.Count;
              errors.Add(error);
            }

            // Each property error becomes one ResourceError that also records the property name.
            foreach (Tuple<string, string, string, int> propertyError in propertyErrors)
            {
              ResourceError error = new ResourceError();
              error.ResourceSet = this.Name;
              error.ResourceElementType = ResourceElementType.Template;
              error.ResourceElementSubType = templateTarget.ToString();
              error.ResourceElementName = template.Name;
              error.ControlName = propertyError.Item1;
              error.PropertyName = propertyError.Item2;
              error.Error = propertyError.Item3;
              error.Severity = propertyError.Item4;
              error.Index = errors.Count;
              errors.Add(error);
            }
          }
        }
      }
    }

    #endregion Validate

    #region Private

    /// <summary>
    /// Builds the media dictionary with an empty list for each MediumType value, which the lookups
    /// elsewhere depend on.
    /// </summary>
    private Dictionary<MediumType, List<ResourceMedium>> CreateMedia()
    {
      Dictionary<MediumType, List<ResourceMedium>> Media = new Dictionary<MediumType, List<ResourceMedium>>();
      foreach (MediumType type in Enum.GetValues(typeof(MediumType)))
      {
        Media.Add(type, new List<ResourceMedium>());
      }
      return Media;
    }

    /// <summary>
    /// Builds the templates dictionary with an empty list for each TemplateTarget value.
    /// </summary>
    private Dictionary<TemplateTarget, List<ResourceTemplate>> CreateTemplates()
    {
      Dictionary<TemplateTarget, List<ResourceTemplate>> Templates = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
      foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
      {
        Templates.Add(templateTarget, new List<ResourceTemplate>());
      }
      return Templates;
    }

    /// <summary>
    /// Builds a new set with the same settings and element-wise clones of every font, medium, text
    /// and template. Status is set to New.
    /// </summary>
    public ResourceSet Clone()
    {
      ResourceSet target = new ResourceSet();

      target.Name = this.Name;

      target.NumberOfPageItems = this.NumberOfPageItems;

      target.DesignWidth = this.DesignWidth;
      target.DesignHeight = this.DesignHeight;
      target.ResizeMode = this.ResizeMode;

      // Condition is copied as text through the property setter, so it is parsed and type-checked
      // again, and the setter throws ArgumentException if that check fails.
      target.Condition = this.Condition;

      target.IntroPage = this.IntroPage;
      target.ReceiptPage = this.ReceiptPage;

      target.Style = this.Style;
      target.RequiredStyle = this.RequiredStyle;
      target.AbortPage = this.AbortPage;

      foreach (ResourceFontDefinition fontDefinition in this.FontDefinitions)
      {
        target.FontDefinitions.Add(fontDefinition.Clone());
      }

      foreach (KeyValuePair<MediumType, List<ResourceMedium>> pair in _media)
      {
        foreach (ResourceMedium medium in pair.Value)
        {
          // The new set already has every MediumType key from CreateMedia, so a key in _media that
          // is not an enum value would throw here.
          target.Media[pair.Key].Add(medium.Clone());
        }
      }

      foreach (ResourceText text in this.Texts)
      {
        target.Texts.Add(text.Clone());
      }

      foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> pair in _templates)
      {
        foreach (ResourceTemplate template in pair.Value)
        {
          // Relies in the same way on CreateTemplates having added every TemplateTarget to the new
          // set.
          target.Templates[pair.Key].Add(template.Clone());
        }
      }

      target.Status = ResourceStatus.New;
      return target;
    }

    /// <summary>
    /// Compares only the scalar settings and the condition text. Font definitions, media, texts and
    /// templates do not affect equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is ResourceSet)
      {
        ResourceSet resourceSet = obj as ResourceSet;
        return resourceSet.Name == this.Name &&
               resourceSet.NumberOfPageItems == this.NumberOfPageItems &&

               resourceSet.DesignWidth == this.DesignWidth &&
               resourceSet.DesignHeight == this.DesignHeight &&
               resourceSet.ResizeMode == this.ResizeMode &&

               resourceSet.Condition == this.Condition &&

               resourceSet.IntroPage == this.IntroPage &&
               resourceSet.ReceiptPage == this.ReceiptPage &&

               resourceSet.Style == this.Style &&
               resourceSet.RequiredStyle == this.RequiredStyle &&
               resourceSet.AbortPage == this.AbortPage;
      }
      return false;
    }

    /// <summary>
    /// Copies only the scalar settings and the condition into an existing set, leaving its
    /// collections untouched, and marks the target as New.
    /// </summary>
    public void CopyTo(ResourceSet target)
    {
      target.Name = this.Name;

      target.NumberOfPageItems = this.NumberOfPageItems;

      target.DesignWidth = this.DesignWidth;
      target.DesignHeight = this.DesignHeight;
      target.ResizeMode = this.ResizeMode;

      // Passes through the Condition setter, so the text is parsed and validated against the
      // target's type context.
      target.Condition = this.Condition;

      target.IntroPage = this.IntroPage;
      target.ReceiptPage = this.ReceiptPage;

      target.Style = this.Style;
      target.RequiredStyle = this.RequiredStyle;

      target.Status = ResourceStatus.New;
      target.AbortPage = this.AbortPage;
    }

    #endregion Private

    #region Public static methods

    /// <summary>
    /// Returns a set named "Default" with all other values at the constructor defaults.
    /// </summary>
    public static ResourceSet GenerateDefaultResourceSet()
    {
      ResourceSet resourceSet = new ResourceSet();
      resourceSet.Name = "Default";

      return resourceSet;
    }

    #endregion Public static methods

    #region Properties

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public List<ResourceFontDefinition> FontDefinitions
    {
      get { return _fontDefinitions; }
      set { _fontDefinitions = value; }
    }

    /// <summary>
    /// A replacement dictionary must hold a key for every MediumType, because CheckMedia and Clone
    /// look up each enum value.
    /// </summary>
    public Dictionary<MediumType, List<ResourceMedium>> Media
    {
      get { return _media; }
      set { _media = value; }
    }

    public List<ResourceText> Texts
    {
      get { return _texts; }
      set { _texts = value; }
    }

    /// <summary>
    /// A replacement dictionary must hold a key for every TemplateTarget, for the same reason.
    /// </summary>
    public Dictionary<TemplateTarget, List<ResourceTemplate>> Templates
    {
      get { return _templates; }
      set { _templates = value; }
    }

    /// <summary>
    /// Builds the type context used to check conditions. It registers the variable Client with the
    /// type ClientFeatures.
    /// </summary>
    private ITypeContext GetTypeContext()
    {
      TypeContext typeContext = new TypeContext();

      Type type;
      type = typeof(PritaNor.Blaise.Layout.RenderInformation.ClientFeatures);
      typeContext.VariableTypes.Add("Client", type);

      return typeContext;
    }

    /// <summary>
    /// For each of the two session pages. 
    /// </summary>
    public int NumberOfPageItems
    {
      get { return _numberOfPageItems; }
      set { _numberOfPageItems = value; }
    }

    /// <summary>
    /// The original size of the designer texts and images.
    /// Used when scaling images and fonts.
    /// </summary>
    public int DesignWidth
    {
      get { return _designWidth; }
      set { _designWidth = value; }
    }

    /// <summary>
    /// The original size of the designer texts and images.
    /// Used when scaling images and fonts.
    /// </summary>
    public int DesignHeight
    {
      get { return _designHeight; }
      set { _designHeight = value; }
    }

    public ResizeMode ResizeMode
    {
      get { return _resizeMode; }
      set { _resizeMode = value; }
    }

    /// <summary>
    /// Exposes the condition as text. The getter returns the parsed expression's ToString, or an
    /// empty string when there is none.
    /// </summary>
    public string Condition
    {
      get
      {
        if (_condition != null)
        {
          return _condition.ToString();
        }
        return string.Empty;
      }
      set
      {
        // Null or empty text clears the condition. Any other text is parsed first, so exceptions
        // from ParseBooleanExpression propagate and are not caught here.
        if (!String.IsNullOrEmpty(value))
        {
          _condition = PritaNor.Blaise.Layout.ExpressionParser.ExpressionParser.ParseBooleanExpression(value);

          ITypeContext typeContext = GetTypeContext();
          Type type;
          string errorMessage;
          // If the expression does not type-check, or its result is not bool, the condition is
          // cleared before ArgumentException is thrown. A failed assignment therefore leaves no
          // condition rather than the previous one.
          if (!_condition.IsValid(typeContext, out type, out errorMessage))
          {
            _condition = null;
            throw (new ArgumentException(errorMessage));
          }
          else if (type != typeof(bool))
          {
            _condition = null;
            throw (new ArgumentException("Boolean expression expected"));
          }
        }
        else
        {
          _condition = null;
        }
      }
    }

    public string IntroPage
    {
      get { return _introPage; }
      set { _introPage = value; }
    }

    public string ReceiptPage
    {
      get { return _receiptPage; }
      set { _receiptPage = value; }
    }

    public string Style
    {
      get { return _style; }
      set { _style = value; }
    }

    public bool RequiredStyle
    {
      get { return _requiredStyle; }
      set { _requiredStyle = value; }
    }

    public string AbortPage
    {
      get { return _abortPage; }
      set { _abortPage = value; }
    }

    #endregion Properties
  }
}
