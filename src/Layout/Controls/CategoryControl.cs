/*
 * Abstract base for controls bound to one category of a field, or of a field property. Its state
 * comes from two setters. Definition builds the serializable Reference through CreateReference.
 * DataObject accepts a live category only when its kind matches the DataKind derived from that
 * Reference, and otherwise marks the control NonExistent. Settings are registered by name in
 * InitProperties and read back through typed accessors. String or enum wrappers carry them to and
 * from XML attributes, gated by ShouldSerialize methods. AddVariables publishes the bound category
 * to expression contexts under the name of its DataKind.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class CategoryControl : BaseControl, IBindToDataObject, IHaveObjectReference, IBindToActiveDataObject, IBindToObjectDefinition, IHasTabIndex
    {
        #region Constructors

        public CategoryControl() : base()
        {
            // Starts false, so ShouldSerializeBindsToActiveField omits the attribute unless a
            // caller or the XML turns it on.
            BindsToActiveField = false;
        }

        /// <summary>
        /// Returns true for Literal, RoleTextLiteral, RoleTextExpression and ObjectDefinition,
        /// which is the same set that makes the role names editable. The default branch only adds
        /// ObjectDefinition, so every other source, None included, gives false.
        /// </summary>
        protected bool IsBindable(TextRoleTextSource textRoleTextSource)
        {
            switch (textRoleTextSource)
            {
                case TextRoleTextSource.Literal:
                case TextRoleTextSource.RoleTextLiteral:
                case TextRoleTextSource.RoleTextExpression:
                    return true;
                default:
                    return (textRoleTextSource == TextRoleTextSource.ObjectDefinition);
            }
        }

        /// <summary>
        /// Each property is stored under a string key, and the typed accessors below fetch it with
        /// the same key, so a renamed key must change in both places.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(AutoEnterName, new Property<bool>(false));
            // The default None is what ShouldSerializeScreenReaderTextSourceProperty compares
            // against, so a control with no screen reader text writes no attribute.
            AddProperty(ScreenReaderTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.None)
                                                    {
                                                        IsStyleable = false,
                                                        IsConditionalValueAllowed = false
                                                    });
            // The empty default is allowed. ShouldSerializeScreenReaderRoleNameProperty skips
            // writing an empty name.
            AddProperty(ScreenReaderRoleNameName, new Property<string>("")
                                                  {
                                                      IsStyleable = false,
                                                      IsEmptyAllowed = true,
                                                      IsConditionalValueAllowed = false,
                                                      PropertyEditor = PropertyEditor.RoleTextEditor
                                                  });
            AddProperty(ToolTipTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.None)
                                               {
                                                   IsStyleable = false,
                                                   IsConditionalValueAllowed = false
                                               });
            AddProperty(ToolTipRoleNameName, new Property<string>("")
                                             {
                                                 IsStyleable = false,
                                                 IsEmptyAllowed = true,
                                                 IsConditionalValueAllowed = false,
                                                 PropertyEditor = PropertyEditor.RoleTextEditor
                                             });
            // The default 0 still counts as numbered in SetTabIndex, because only a negative value
            // takes a control out of tab renumbering.
            AddProperty("TabIndex", new Property<Int32>(0)
                                    {
                                        IsStyleable = false,
                                        IsConditionalValueAllowed = false
                                    });
        }

        #endregion

        #region Variables

        private bool _bindsToActiveField;
        /// <summary>
        /// Set only by the DataObject setter; stays null until a data object of the matching kind
        /// is assigned.
        /// </summary>
        private BaseCategory _category;

        /// <summary>
        /// These constants serve both as property or event keys and as XML attribute names.
        /// </summary>
        internal const string AutoEnterName = "AutoEnter";
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ScreenReaderRoleNameName = "ScreenReaderRoleName";
        internal const string ToolTipTextSourceName = "ToolTipTextSource";
        internal const string ToolTipRoleNameName = "ToolTipRoleName";
        internal const string OnValueChangedName = "OnValueChanged";

        #endregion

        #region Properties

        public BaseCategory Category
        {
            get { return _category; }
        }

        [XmlIgnore]
        public int Code { get; set; }

        /// <summary>
        /// Derived from the runtime type of Reference. A FieldPropertyCategoryReference gives
        /// FieldPropertyCategory, and any other reference, or null, gives Category. The DataObject
        /// setter and AddVariables both depend on this value.
        /// </summary>
        public DataKind DataKind
        {
            get
            {
                return (Reference is FieldPropertyCategoryReference ? DataKind.FieldPropertyCategory : DataKind.Category);
            }
        }

        public virtual IDataObject DataObject
        {
            // A null data object or one of another kind does not clear _category; it only sets
            // Visibility explicitly to NonExistent. Example: Reference is a CategoryReference and
            // the value has kind FieldPropertyCategory, so the control becomes NonExistent.
            set
            {
                if ((value != null) && (value.Kind == DataKind))
                {
                    _category = value as BaseCategory;
                }
                else
                {
                    Visibility.SetTypedExplicit(PritaNor.Blaise.Layout.Types.Visibility.NonExistent);
                }
            }
        }

        /// <summary>
        /// XmlSerializer writes Reference under the element name matching its runtime type, and on
        /// reading picks the type from the element name. Any new reference type needs its own entry
        /// here.
        /// </summary>
        [XmlElement("FieldReference", typeof(FieldReference)),
         XmlElement("CategoryReference", typeof(CategoryReference)),
         XmlElement("SpecialAnswerReference", typeof(SpecialAnswerReference)),
         XmlElement("ActiveFieldReference", typeof(ActiveFieldReference)),
         XmlElement("InterviewStateReference", typeof(InterviewStateReference)),
         XmlElement("FieldPropertyCategoryReference", typeof(FieldPropertyCategoryReference))]
        public ObjectReference Reference { get; set; }

        public bool ShouldSerializeReference()
        {
            return !(Reference == null);
        }

        [XmlAttribute(AttributeName = "BindsToActiveField")]
        public bool BindsToActiveField
        {
            get { return _bindsToActiveField; }
            set { _bindsToActiveField = value; }
        }

        public bool ShouldSerializeBindsToActiveField()
        {
            return BindsToActiveField;
        }

        /// <summary>
        /// A null value, or one whose kind Supports rejects, leaves the existing Reference
        /// untouched.
        /// </summary>
        public virtual ObjectDefinition Definition
        {
            set
            {
                if ((value != null) && Supports(value.Kind))
                {
                    Reference = CreateReference(value as ICategoryDefinition);
                }
            }
        }

        /// <summary>
        /// A FieldPropertyCategory definition yields a FieldPropertyCategoryReference that also
        /// carries the field property's name. Every other kind yields a plain CategoryReference.
        /// Both get the definition's Code and FieldName. The reference type chosen here later
        /// decides DataKind.
        /// </summary>
        internal static BaseCategoryReference CreateReference(ICategoryDefinition definition)
        {
            BaseCategoryReference result;

            if (definition.Kind == ObjectDefinitionKind.FieldPropertyCategory)
            {
                FieldPropertyCategoryReference fieldPropertyReference =
                    new FieldPropertyCategoryReference
                    {
                        FieldPropertyName = (definition as FieldPropertyCategoryDefinition).FieldProperty.Name
                    };
                result = fieldPropertyReference;
            }
            else
            {
                result = new CategoryReference();
            }

            result.Code = definition.Code;
            result.FieldName = definition.FieldName;
            return result;
        }

        public Property<bool> AutoEnter
        {
            get { return GetProperty(AutoEnterName, true) as Property<bool>; }
        }

        [XmlAttribute(AttributeName = AutoEnterName)]
        public string AutoEnterProperty
        {
            // Serialized through the property's string form; the setter parses the attribute text
            // back through SetValue.
            get { return AutoEnter.ToString(); }
            set { AutoEnter.SetValue(value); }
        }

        public virtual bool ShouldSerializeAutoEnterProperty()
        {
            // Written only when AutoEnter differs from its default of false.
            return !AutoEnter.HasDefaultValue;
        }

        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen " +
                     "reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<TextRoleTextSource> ScreenReaderTextSource
        {
            get { return GetProperty(ScreenReaderTextSourceName, true) as Property<TextRoleTextSource>; }
        }

        [XmlAttribute("ScreenReaderTextSource")]
        public TextRoleTextSource ScreenReaderTextSourceProperty
        {
            get { return ScreenReaderTextSource.TypedValue; }
            // Sets an explicit value instead of leaving the property on its default or inherited
            // value.
            set { ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
        {
            return !(ScreenReaderTextSource.TypedValue == TextRoleTextSource.None);
        }

        public Property<string> ScreenReaderRoleName
        {
            get { return GetProperty(ScreenReaderRoleNameName, true) as Property<string>; }
        }

        [XmlAttribute(AttributeName = ScreenReaderRoleNameName)]
        public string ScreenReaderRoleNameProperty
        {
            get { return ScreenReaderRoleName.TypedValue; }
            set { ScreenReaderRoleName.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            // Written only when the current source makes the role name editable and the name is
            // non-empty.
            return !IsScreenReaderRoleNameReadOnly()
                   && !string.IsNullOrEmpty(GetScreenReaderRoleName());
        }

        public string GetScreenReaderRoleName()
        {
            return (GetProperty(ScreenReaderRoleNameName, true) as Property<string>).TypedValue;
        }

        /// <summary>
        /// The role name is editable only for Literal, RoleTextLiteral, RoleTextExpression and
        /// ObjectDefinition.
        /// </summary>
        public virtual bool IsScreenReaderRoleNameReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != TextRoleTextSource.Literal
                  && ScreenReaderTextSource.TypedValue != TextRoleTextSource.RoleTextLiteral
                  && ScreenReaderTextSource.TypedValue != TextRoleTextSource.RoleTextExpression
                  && ScreenReaderTextSource.TypedValue != TextRoleTextSource.ObjectDefinition;
        }

        /// <summary>
        /// The text itself is editable only for SystemText and RoleTextExpression. With
        /// RoleTextExpression, the role name and the text are both editable.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != TextRoleTextSource.SystemText
                  && ScreenReaderTextSource.TypedValue != TextRoleTextSource.RoleTextExpression;
        }

        /// <summary>
        /// The key is editable only for Variable and RoleTextLiteral, so RoleTextLiteral enables
        /// both the role name and the key.
        /// </summary>
        public override bool IsScreenReaderTextKeyReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != TextRoleTextSource.Variable
                  && ScreenReaderTextSource.TypedValue != TextRoleTextSource.RoleTextLiteral;
        }

        [Description("With the ToolTipTextSource property you can set whether there should be a tool tip and if so " +
                     "which bound element should be its source")]
        [SizeProperty]
        public Property<TextRoleTextSource> ToolTipTextSource
        {
            get { return GetProperty(ToolTipTextSourceName, true) as Property<TextRoleTextSource>; }
        }

        [XmlAttribute("ToolTipTextSource")]
        public TextRoleTextSource ToolTipTextSourceProperty
        {
            get { return ToolTipTextSource.TypedValue; }
            set { ToolTipTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipTextSourceProperty()
        {
            return !(ToolTipTextSource.TypedValue == TextRoleTextSource.None);
        }

        public Property<string> ToolTipRoleName
        {
            get { return GetProperty(ToolTipRoleNameName, true) as Property<string>; }
        }

        [XmlAttribute(AttributeName = ToolTipRoleNameName)]
        public string ToolTipRoleNameProperty
        {
            get { return ToolTipRoleName.TypedValue; }
            set { ToolTipRoleName.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipRoleNameProperty()
        {
            // Mirrors the screen reader rule: written only when the tooltip role name is editable
            // and non-empty.
            return !IsToolTipRoleNameReadOnly()
                   && !string.IsNullOrEmpty(GetToolTipRoleName());
        }

        public string GetToolTipRoleName()
        {
            return (GetProperty(ToolTipRoleNameName, true) as Property<string>).TypedValue;
        }

        /// <summary>
        /// Uses the same four editable sources as the screen reader role name.
        /// </summary>
        public virtual bool IsToolTipRoleNameReadOnly()
        {
            return ToolTipTextSource.TypedValue != TextRoleTextSource.Literal
                  && ToolTipTextSource.TypedValue != TextRoleTextSource.RoleTextLiteral
                  && ToolTipTextSource.TypedValue != TextRoleTextSource.RoleTextExpression
                  && ToolTipTextSource.TypedValue != TextRoleTextSource.ObjectDefinition;
        }

        public override bool IsToolTipTextReadOnly()
        {
            return ToolTipTextSource.TypedValue != TextRoleTextSource.SystemText
                  && ToolTipTextSource.TypedValue != TextRoleTextSource.RoleTextExpression;
        }

        public override bool IsToolTipKeyReadOnly()
        {
            return ToolTipTextSource.TypedValue != TextRoleTextSource.Variable
                  && ToolTipTextSource.TypedValue != TextRoleTextSource.RoleTextLiteral;
        }

        [Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one " +
                     "control to another by pressing the TAB key"), ]
        public Property<int> TabIndex
        {
            get { return GetProperty("TabIndex", true) as Property<int>; }
        }

        [XmlAttribute(AttributeName = "TabIndex")]
        public String TabIndexProperty
        {
            get { return TabIndex.ToString(); }
            set { TabIndex.SetValue(value); }
        }

        public virtual Boolean ShouldSerializeTabIndexProperty()
        {
            return !TabIndex.HasDefaultValue;
        }

        /// <summary>
        /// Hands out the running counter and advances it. Example: a counter of 5 gives this
        /// control 5 and leaves 6 for the next control. A negative TabIndex keeps its value and
        /// consumes no number.
        /// </summary>
        internal override void SetTabIndex(ref Int32 tabIndex)
        {
            if (TabIndex.TypedValue >= 0)
            {
                TabIndex.SetTypedExplicit(tabIndex);
                tabIndex += 1;
            }
        }

        internal override Int32 GetTabIndex()
        {
            // A positive base value wins. Otherwise this control's own TabIndex is used, so base 0
            // with own 3 returns 3.
            Int32 tabIndex = base.GetTabIndex();

            return (tabIndex > 0 ? tabIndex : TabIndex.TypedValue);
        }

        #endregion

        /// <summary>
        /// The font of the text element referenced by the ToolTipText property
        /// </summary>
        /// <returns>Font name</returns>
        public override string GetRoleTextFontName(string propertyName)
        {
            // Only the ToolTipText property is handled here, matched case-insensitively. It
            // returns null when the current tooltip source makes the role name read-only;
            // otherwise it returns the font of ToolTipRoleName and discards the
            // derived-from-parent flag.
            if (propertyName.Equals(ToolTipTextName, StringComparison.OrdinalIgnoreCase))
            {
                if (!IsToolTipRoleNameReadOnly())
                {
                    bool isDerivedFromTheParent;
                    return GetFontName(ToolTipRoleName, false, out isDerivedFromTheParent);
                }

                return null;
            }

            return base.GetRoleTextFontName(propertyName);
        }

        #region Events

        protected override void InitEvents()
        {
            base.InitEvents();

            // Registered by name so OnValueChanged and its XML wrapper resolve the same handler.
            AddEvent(OnValueChangedName, new ActionsEventHandler());
        }

        [XmlIgnore,
         Description("The OnValueChanged event is raised when the DataValue of the InoutControl has changed")]
        public ActionsEventHandler OnValueChanged
        {
            get { return GetEvent(OnValueChangedName) as ActionsEventHandler; }
        }

        [XmlAttribute(AttributeName = OnValueChangedName)]
        public string OnValueChangedEvent
        {
            get { return OnValueChanged.ToString(); }
            set { OnValueChanged.SetValue(value); }
        }

        public bool ShouldSerializeOnValueChangedEvent()
        {
            // The attribute is written only when at least one action is attached.
            return OnValueChanged.HasActions;
        }

        #endregion

        public bool Supports(ObjectDefinitionKind kind)
        {
            // Only Category and FieldPropertyCategory definitions can bind, which gates the
            // Definition setters here and in subclasses.
            return (kind == ObjectDefinitionKind.Category)
                   || (kind == ObjectDefinitionKind.FieldPropertyCategory);
        }

        #region IHaveVariables Members

        internal override void AddVariables(NestedTypeContext typecontext)
        {
            // Both category kinds are checked, so any enclosing category variable of either kind
            // suppresses this declaration. Otherwise the variable is named after the enum member,
            // for example "FieldPropertyCategory".
            if (!InputControl.ContextDefinesVariable(typecontext, DataKind.Category) &&
                !InputControl.ContextDefinesVariable(typecontext, DataKind.FieldPropertyCategory))
            {
                typecontext.AddVariable(Enum.GetName(typeof(DataKind), DataKind), NamedDataObject.GetDataObjectType(DataKind));
            }

            base.AddVariables(typecontext);
        }

        internal override void AddVariables(NestedContext context)
        {
            // This check covers only the current DataKind. The value added is _category, which is
            // still null if no matching data object has been assigned.
            if (!InputControl.ContextDefinesVariable(context, DataKind))
            {
                context.AddVariable(Enum.GetName(typeof(DataKind), DataKind), _category);
            }

            base.AddVariables(context);
        }

        #endregion
    }
}
