/*
 * Holds the XML-serializable definitions of an instrument layout: pages, categories, checks,
 * classification items, languages, layout sets and the text pieces they are built from. Page
 * definitions own a root control container, and setting it passes that container on as the type
 * context of their action handlers and shortcuts. Text lookups pick a mode-specific or
 * role-specific list first and fall back to the plain list. ComputablePropertyDefinition finds its
 * control in a page's tree and copies the layout's conditional value into its own value. The
 * ShouldSerialize methods keep empty or default values out of the written XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions;
using ConditionalPropertyValue = PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue;
using ExpressionPropertyValue = PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ExpressionPropertyValue;
using PropertyValue = PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.PropertyValue;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.InstrumentDefinition
{
	/// <summary>
	/// Shared base for pages: one root control, an OnLoad action handler and a shortcut collection
	/// that must all refer to the same container, plus field lookup and removal that each subclass
	/// defines over its own storage.
	/// </summary>
	public abstract class BasePageDefinition : IFindFieldDefinition
	{
		private ActionsEventHandler _onLoad;
		private ControlContainer _container;
		private ShortcutDefinitionCollection _shortcuts;

		public BasePageDefinition()
		{
			_onLoad = new ActionsEventHandler();
			this.CanVisibilityChangeDetermined = false;

			_shortcuts = new ShortcutDefinitionCollection();
		}

		/// <summary>
		/// Maps each element name to a control type: Grid, Panel or TableControl each give their
		/// own type, and UnknownControl is read as a plain ControlContainer.
		/// </summary>
		[XmlElement("Grid", typeof(Grid))]
		[XmlElement("Panel", typeof(Panel))]
		[XmlElement("TableControl", typeof(TableControl))]
		[XmlElement("UnknownControl", typeof(ControlContainer))]
		public ControlContainer Control
		{
			get
			{
				return _container;
			}
			set
			{
				// The setter goes through SetControl, so a container read from XML reaches the
				// handler and the shortcuts as well.
				SetControl(value);
			}
		}

		/// <summary>
		/// Keeps the OnLoad actions and the shortcuts pointing at the current container as their
		/// type context; a null value is passed on too. Overrides must call this base so the link
		/// is kept.
		/// </summary>
		protected virtual void SetControl(ControlContainer value)
		{
			_container = value;
			_onLoad.Actions.TypeContextProvider = value;
			_shortcuts.TypeContextProvider = value;
		}

		[XmlIgnore]
		public ActionsEventHandler OnLoad
		{
			get
			{
				return _onLoad;
			}
		}

		/// <summary>
		/// OnLoad is ignored by the serializer, so this attribute is the only route its actions
		/// take to and from XML: ToString writes them, and SetValue rebuilds them from the text.
		/// </summary>
		[XmlAttribute(AttributeName="OnLoad")]
		public string OnLoadEvent
		{
			get
			{
				return this.OnLoad.ToString();
			}
			set
			{
				this.OnLoad.SetValue(value);
			}
		}

		/// <summary>
		/// The OnLoad attribute is left out when there are no actions.
		/// </summary>
		public bool ShouldSerializeOnLoadEvent()
		{
			return OnLoad.HasActions;
		}

		[XmlAttribute("cvcd")]
		public bool CanVisibilityChangeDetermined { get; set; }

		/// <summary>
		/// Only true is written; a missing attribute reads back as the false default set in the
		/// constructor.
		/// </summary>
		public bool ShouldSerializeCanVisibilityChangeDetermined()
		{
			return CanVisibilityChangeDetermined;
		}

		[XmlArrayItem(typeof(ShortcutDefinition))]
		public ShortcutDefinitionCollection Shortcuts
		{
			get
			{
				return _shortcuts;
			}
		}

		/// <summary>
		/// An empty shortcut collection is not written.
		/// </summary>
		public bool ShouldSerializeShortcuts()
		{
			return _shortcuts.Count > 0;
		}

        public abstract FieldDefinition FindFieldDefinition(string fieldName);

        public abstract void RemoveFieldDefinition(FieldDefinition field);
    }

	/// <summary>
	/// A coded category whose display texts can be overridden per mode.
	/// </summary>
	public class CategoryDefinition
    {
        private List<LanguageTextDefinition> _texts;
        private List<ModeTextsDefinition> _modeTexts;

        public CategoryDefinition()
        {
            _texts = new List<LanguageTextDefinition>();
            _modeTexts = new List<ModeTextsDefinition>();
        }

        [XmlAttribute]
        public int Code { get; set; }

        [XmlArrayItem(typeof(LanguageTextDefinition))]
        public List<LanguageTextDefinition> Texts
        {
            get { return _texts; }
        }

        public bool ShouldSerializeTexts()
        {
            return Texts.Count > 0;
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlArrayItem(typeof(ModeTextsDefinition))]
        public List<ModeTextsDefinition> ModeTexts
        {
            get { return _modeTexts; }
        }

        public bool ShouldSerializeModeTexts()
        {
            return ModeTexts.Count > 0;
        }

        /// <summary>
        /// Mode matching ignores case, and List.Find returns the first match. Example: with mode
        /// texts for "Edit", the active mode "edit" returns those texts, while "View", null or ""
        /// returns Texts. Every mode entry needs a non-null Mode, because Equals is called on it.
        /// </summary>
        public IEnumerable<LanguageTextDefinition> GetTexts(string activeMode)
        {
            if (ModeTexts.Count > 0 && !string.IsNullOrEmpty(activeMode))
            {
                ModeTextsDefinition def = this.ModeTexts.Find(m => m.Mode.Equals(activeMode, StringComparison.OrdinalIgnoreCase));
                if (def != null)
                    return def.Texts;
                else
                    return this.Texts;
            }
            return this.Texts;
        }
    }

	/// <summary>
	/// A named check whose messages are grouped by role and can be overridden per mode.
	/// </summary>
	public class CheckDefinition
    {
        private List<LanguageTextDefinition> _texts;
        private List<RoleTextsDefinition> _roleTexts;
        private List<ModeRoleTextsDefinition> _modeRoleTexts;

        public CheckDefinition()
        {
            _texts = new List<LanguageTextDefinition>();
            _roleTexts = new List<RoleTextsDefinition>();
            _modeRoleTexts = new List<ModeRoleTextsDefinition>();
        }

        [XmlArrayItem(typeof(LanguageTextDefinition))]
        public List<LanguageTextDefinition> Texts
        {
            get { return _texts; }
        }

        /// <summary>
        /// Texts are read from XML but never written; GetRoleTexts presents them as a Message role
        /// instead.
        /// </summary>
        public bool ShouldSerializeTexts()
        {
            return false;
        }

        [XmlArrayItem(typeof(RoleTextsDefinition))]
        public List<RoleTextsDefinition> RoleTexts
        {
            get { return _roleTexts; }
        }

        public bool ShouldSerializeRoleTexts()
        {
            return RoleTexts.Count > 0;
        }

        [XmlArrayItem(typeof(ModeRoleTextsDefinition))]
        public List<ModeRoleTextsDefinition> ModeRoleTexts
        {
            get { return _modeRoleTexts; }
        }

        public bool ShouldSerializeModeRoleTexts()
        {
            return ModeRoleTexts.Count > 0;
        }

        /// <summary>
        /// If only plain Texts exist, they are wrapped in a new RoleTextsDefinition with role
        /// "Message", built on each call and not stored. Example: 2 texts and no role texts give
        /// one role, "Message", holding both texts. Once any role text exists, Texts are ignored.
        /// </summary>
        public IEnumerable<RoleTextsDefinition> GetRoleTexts()
        {
            if (Texts.Count > 0 && RoleTexts.Count == 0)
            {
                RoleTextsDefinition def = new RoleTextsDefinition();
                def.Role = "Message";
                foreach (LanguageTextDefinition t in Texts)
                    def.Texts.Add(t);
                return new RoleTextsDefinition[] {def};
            }
            return RoleTexts;
        }

        /// <summary>
        /// With mode texts and an active mode, a miss returns RoleTexts directly, without the
        /// Message wrapping of plain Texts. That wrapping applies only when there are no mode texts
        /// or the mode is null or empty.
        /// </summary>
        public IEnumerable<RoleTextsDefinition> GetRoleTexts(string activeMode)
        {
            if (ModeRoleTexts.Count > 0 && !string.IsNullOrEmpty(activeMode))
            {
                ModeRoleTextsDefinition def = this.ModeRoleTexts.Find(m => m.Mode.Equals(activeMode, StringComparison.OrdinalIgnoreCase));
                if (def != null)
                    return def.RoleTexts;
                else
                    return this.RoleTexts;
            }
            return GetRoleTexts();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int MaxIndex { get; set; }

        [XmlAttribute]
        public int MinIndex { get; set; }

        [XmlAttribute]
        public string LocalName { get; set; }
    }

	/// <summary>
	/// Texts has no ShouldSerialize method, so the list element is written even when it is empty.
	/// </summary>
	public class ClassificationItemDefinition
    {
        private List<LanguageTextDefinition> _texts;

        public ClassificationItemDefinition()
        {
            _texts = new List<LanguageTextDefinition>();
        }

        [XmlAttribute]
        public string Code { get; set; }

        [XmlArrayItem(typeof(LanguageTextDefinition))]
        public List<LanguageTextDefinition> Texts
        {
            get { return _texts; }
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool HasChildren { get; set; }
    }

	/// <summary>
	/// A fixed piece of text inside a LanguageTextDefinition, as opposed to a
	/// VariableTextDefinition, which inserts a variable's value.
	/// </summary>
	public class ConstantTextDefinition : TextElementDefinition
    {
        [XmlAttribute]
        public string Text { get; set; }
    }

	/// <summary>
	/// A page whose fields are kept in its own flat list, next to a data model, instead of in page
	/// objects.
	/// </summary>
	public class CustomPageDefinition : BasePageDefinition
    {
        List<FieldDefinition> _fields;

        public CustomPageDefinition()
        {
            _fields = new List<FieldDefinition>();
            // The data model starts non-null; reading XML replaces it when the element is present.
            Datamodel = new DatamodelDefinition();
        }

        [XmlAttribute]
        public string ResourceSetName
        {
            get;
            set;
        }

        public DatamodelDefinition Datamodel
        {
            get;
            set;
        }

        [XmlArrayItem(typeof(FieldDefinition))]
        public List<FieldDefinition> Fields
        {
            get
            {
                return _fields;
            }
        }

        public override FieldDefinition FindFieldDefinition(string fieldName)
        {
            // Uses an ordinal, case-insensitive match and returns the first field found, or null.
            // A null fieldName matches a field whose Name is also null.
            return this.Fields.FirstOrDefault(def => StringComparer.OrdinalIgnoreCase.Equals(def.Name, fieldName));
        }

        public override void RemoveFieldDefinition(FieldDefinition field)
        {
            // Removes the first entry equal to field; when there is no such entry the list is left
            // unchanged.
            this.Fields.Remove(field);
        }
    }

	public class FieldRef
    {
        [XmlAttribute]
        public string FieldName { get; set; }

        [XmlAttribute]
        public DataType DataType { get; set; }
    }

	/// <summary>
	/// The constructor's defaults are what a reader gets for any attribute missing from the XML.
	/// </summary>
	public class Language
    {
        public Language()
        {
            Name = string.Empty;
            Description = string.Empty;
            IsLeftToRight = true;
            CultureID = string.Empty;
            MappedLanguage = string.Empty;
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public bool IsLeftToRight { get; set; }

        /// <summary>
        /// Left-to-right is the default, so the attribute is written only for right-to-left
        /// languages.
        /// </summary>
        public bool ShouldSerializeIsLeftToRight()
        {
            return !IsLeftToRight;
        }

        [XmlAttribute]
        public string CultureID { get; set; }

        [XmlAttribute]
        public string MappedLanguage { get; set; }
    }

	public class LanguageTextDefinition
    {
        private List<TextElementDefinition> _textElements;

        public LanguageTextDefinition()
        {
            _textElements = new List<TextElementDefinition>();
        }

        [XmlAttribute]
        public string Language { get; set; }

        [XmlArrayItem(typeof(VariableTextDefinition))]
        [XmlArrayItem(typeof(ConstantTextDefinition))]
        public List<TextElementDefinition> TextElements
        {
            get { return _textElements; }
        }
    }

	public class LayoutSet
    {
        public LayoutSet()
        {
            Name = string.Empty;
            ResourceSetName = string.Empty;
            StyleName = string.Empty;
            ScaleInfo = new Shared.ScaleInfo();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ResourceSetName { get; set; }

        [XmlAttribute]
        public string StyleName { get; set; }

        [XmlAttribute]
        public bool RequiredStyle { get; set; }

        public Shared.ScaleInfo ScaleInfo { get; set; }

        public bool ShouldSerializeScaleInfo()
        {
            // The type test also acts as a null check, so a null ScaleInfo is not written and its
            // ShouldSerialize is not called.
            return (ScaleInfo is Shared.ScaleInfo) && ScaleInfo.ShouldSerialize();
        }
    }

	public class LayoutSetGroup
    {
        private List<string> _layoutSetNames;

        public LayoutSetGroup()
        {
            _layoutSetNames = new List<string>();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DataEntrySettingsName { get; set; }

        /// <summary>
        /// XmlElement on a list writes each name as its own repeated element directly under the
        /// group, without a wrapping array element.
        /// </summary>
        [XmlElement]
        public List<string> LayoutSetNames
        {
            get { return _layoutSetNames; }
        }
    }

	public class ModeRoleTextsDefinition
    {
        private List<RoleTextsDefinition> _roleTexts;

        public ModeRoleTextsDefinition()
        {
            _roleTexts = new List<RoleTextsDefinition>();
        }

        [XmlAttribute]
        public string Mode { get; set; }

        [XmlArrayItem(typeof(RoleTextsDefinition))]
        public List<RoleTextsDefinition> RoleTexts
        {
            get { return _roleTexts; }
        }
    }

	public class ModeTextsDefinition
    {
        private List<LanguageTextDefinition> _texts;

        public ModeTextsDefinition()
        {
            _texts = new List<LanguageTextDefinition>();
        }

        [XmlAttribute]
        public string Mode { get; set; }

        [XmlArrayItem(typeof(LanguageTextDefinition))]
        public List<LanguageTextDefinition> Texts
        {
            get { return _texts; }
        }
    }

	/// <summary>
	/// A page built from page objects, with computable property values, rules, referenced fields
	/// and an extra OnEndParallel action handler.
	/// </summary>
	public class PageDefinition : BasePageDefinition
    {
        private List<ComputablePropertyDefinition> _computablePropertyDefinitions;
        private RuleCollection _rules;
        private List<FieldRef> _fieldNames;
        private ActionsEventHandler _onEndParallel;

        public PageDefinition()
        {
            PageObjects = new PageObjectsDefinition();
            _computablePropertyDefinitions = new List<ComputablePropertyDefinition>();
            _rules = new RuleCollection();
            _fieldNames = new List<FieldRef>();

            _onEndParallel = new ActionsEventHandler();
        }

        public PageObjectsDefinition PageObjects
        {
            get;
            set;
        }

        [XmlArrayItem(typeof(ComputablePropertyDefinition))]
        public List<ComputablePropertyDefinition> ComputablePropertyDefinitions
        {
            get
            {
                return _computablePropertyDefinitions;
            }
        }

        public bool ShouldSerializeComputablePropertyDefinitions()
        {
            return _computablePropertyDefinitions.Count > 0;
        }

        /// <summary>
        /// A rule item is read as a FieldAssignment or a ConditionalRule, depending on its element
        /// name.
        /// </summary>
        [XmlArrayItem(typeof(FieldAssignment))]
        [XmlArrayItem(typeof(ConditionalRule))]
        public RuleCollection Rules
        {
            get
            {
                return _rules;
            }
        }

        public bool ShouldSerializeRules()
        {
            return this.Rules.Count > 0;
        }

        [XmlIgnore]
        public ActionsEventHandler OnEndParallel
        {
            get
            {
                return _onEndParallel;
            }
        }

        /// <summary>
        /// Same string round trip as OnLoadEvent: ToString writes the actions and SetValue parses
        /// them.
        /// </summary>
        [XmlAttribute(AttributeName = "OnEndParallel")]
        public string OnEndParallelEvent
        {
            get
            {
                return this.OnEndParallel.ToString();
            }
            set
            {
                this.OnEndParallel.SetValue(value);
            }
        }

        public bool ShouldSerializeOnEndParallelEvent()
        {
            return OnEndParallel.HasActions;
        }

        /// <summary>
        /// Adds OnEndParallel to the handlers that follow the container, after the base has updated
        /// OnLoad and the shortcuts.
        /// </summary>
        protected override void SetControl(ControlContainer value)
        {
            base.SetControl(value);
            _onEndParallel.Actions.TypeContextProvider = value;
        }

        public List<FieldRef> FieldNames
        {
            get
            {
                return _fieldNames;
            }
        }

        public bool ShouldSerializeFieldNames()
        {
            return FieldNames.Count > 0;
        }

        /// <summary>
        /// Returns null when PageObjects has been set to null; otherwise the search goes to the
        /// page objects.
        /// </summary>
        public override FieldDefinition FindFieldDefinition(string fieldName)
        {
            if (PageObjects == null)
            {
                return null;
            }

            return PageObjects.FindFieldDefinition(fieldName);
        }

        /// <summary>
        /// Removes the field from the route items; does nothing when there are no page objects.
        /// </summary>
        public override void RemoveFieldDefinition(FieldDefinition field)
        {
            if (PageObjects != null)
            {
                PageObjects.RouteItems.Remove(field);
            }
        }
    }

	/// <summary>
	/// Ties a control, found by ID and position path, and one of its property names to either a
	/// conditional or an expression value. After SetValue it records whether that pairing applies
	/// to the current layout.
	/// </summary>
	public class ComputablePropertyDefinition
    {
        private ControlPosition _controlPosition;
        private bool _isRelevant;
        private Controls.BaseControl _control;

        public ComputablePropertyDefinition()
        {
        }

        /// <summary>
        /// This constructor fills PropertyValue, and the expression overload fills
        /// ExpressionProperty, so exactly one of them is set.
        /// </summary>
        public ComputablePropertyDefinition(string controlID, IEnumerable<int> position, string propertyName, ConditionalPropertyValue propertyValue)
        {
            this.ControlID = controlID;
            this._controlPosition = new ControlPosition(position);
            this.PropertyName = propertyName;
            this.PropertyValue = propertyValue;
        }

        public ComputablePropertyDefinition(string controlID, IEnumerable<int> position, string propertyName, ExpressionPropertyValue propertyValue)
        {
            this.ControlID = controlID;
            this._controlPosition = new ControlPosition(position);
            this.PropertyName = propertyName;
            this.ExpressionProperty = propertyValue;
        }

        [XmlAttribute]
        public string ControlID { get; set; }

        [XmlAttribute]
        public string PropertyName { get; set; }

        /// <summary>
        /// Serializes the position as text; with no position the result is an empty string. The
        /// setter always builds a new ControlPosition, even from an empty string.
        /// </summary>
        [XmlAttribute]
        public string ControlPositionString
        {
            get
            {
                if (this._controlPosition != null)
                {
                    return this._controlPosition.ValueAsString;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                this._controlPosition = new ControlPosition(value);
            }
        }

        [XmlElement]
        public ConditionalPropertyValue PropertyValue { get; set; }

        [XmlElement]
        public ExpressionPropertyValue ExpressionProperty { get; set; }

        /// <summary>
        /// Prefers the conditional value, and falls back to the expression value, which may itself
        /// be null.
        /// </summary>
        public PropertyValue GetPropertyValue()
        {
            if (this.PropertyValue != null)
            {
                return this.PropertyValue;
            }
            return this.ExpressionProperty;
        }

        /// <summary>
        /// The position must already be set, by a constructor or ControlPositionString, because
        /// FindControl is called on it. The position path is tried first, and its hit is kept only
        /// if the IDs agree. Otherwise GetControls searches the root by ID and takes the first hit.
        /// A found control with a conditional property receives the layout's then and else values.
        /// An expression property stays relevant without copying anything, and any other property
        /// kind makes the definition not relevant.
        /// </summary>
        public void SetValue(Controls.ControlContainer rootControl, Expressions.IContext context)
        {
            var container = this._controlPosition.FindControl(rootControl);
            if (container == null || container.ID != this.ControlID)
            {
                var foundControls = rootControl.GetControls(c => c.ID == this.ControlID, true);
                if (foundControls.Count > 0)
                {
                    container = foundControls[0];
                }
                else
                {
                    container = null;
                }
            }
            this._control = container;
            this._isRelevant = container != null;
            if (this._isRelevant)
            {
                var foundProperty = container.GetProperty(this.PropertyName, true);
                if (foundProperty.UseConditionalValue)
                {
                    this.PropertyValue.SetValue(foundProperty.PropertyValue, container, context);
                }
                else if (!foundProperty.UseExpression)
                {
                    this._isRelevant = false;
                }
            }
        }

        /// <summary>
        /// Result of the last SetValue call; false before the first call.
        /// </summary>
        public bool IsRelevant
        {
            get
            {
                return this._isRelevant;
            }
        }

        /// <summary>
        /// The control that the last SetValue found, or null.
        /// </summary>
        [XmlIgnore]
        public Controls.BaseControl Control
        {
            get
            {
                return this._control;
            }
        }
    }

	public class ReplacementSize
    {
        public ReplacementSize()
        {
            MaxColumnIndex = 0;
            MaxRowIndex = 0;
        }

        public int MaxColumnIndex { get; set; }

        public int MaxRowIndex { get; set; }

        /// <summary>
        /// Any positive index asks for extra space. Example: (2, -1) is true, while (0, 0) and (-1,
        /// 0) are false.
        /// </summary>
        public bool DefinesAdditionalSpace
        {
            get
            {
                return ((MaxColumnIndex > 0) || (MaxRowIndex > 0));
            }
        }

        /// <summary>
        /// Both indices must be negative. Example: (-1, -1) is true, while (-1, 0) is false, so a
        /// size can define neither extra space nor no space.
        /// </summary>
        public bool DefinesNoSpace
        {
            get
            {
                return ((MaxColumnIndex < 0) && (MaxRowIndex < 0));
            }
        }
    }

	public class RoleTextsDefinition
    {
        private List<LanguageTextDefinition> _texts;

        public RoleTextsDefinition()
        {
            _texts = new List<LanguageTextDefinition>();
        }

        [XmlAttribute]
        public string Role { get; set; }

        [XmlArrayItem(typeof(LanguageTextDefinition))]
        public List<LanguageTextDefinition> Texts
        {
            get { return _texts; }
        }
    }

	/// <summary>
	/// Base type for the pieces of a language text; the TextElements list accepts only its variable
	/// and constant subtypes.
	/// </summary>
	public abstract class TextElementDefinition
    {
    }

	public class VariableTextDefinition : TextElementDefinition
    {
        public VariableTextDefinition()
        {
            DataType = DataType.String;
            IsRichText = false;
            NumberOfDecimals = 0;
        }

        [XmlAttribute]
        public string VariableName { get; set; }

        [XmlAttribute]
        public DataType DataType { get; set; }

        [XmlAttribute]
        public int NumberOfDecimals { get; set; }

        /// <summary>
        /// Zero decimals is the constructor default, so only a positive count is written.
        /// </summary>
        public bool ShouldSerializeNumberOfDecimals()
        {
            return NumberOfDecimals > 0;
        }

        [XmlAttribute]
        public bool IsRichText { get; set; }

        /// <summary>
        /// Written only when true, because false is the default after reading.
        /// </summary>
        public bool ShouldSerializeIsRichText()
        {
            return IsRichText;
        }
    }
}
