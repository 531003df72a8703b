/*
 * Base for area controls whose control kind ends in "Area". Each placeholder keeps design-time
 * width and height, a tab index and a list of default template references, and hides or suppresses
 * most layout properties it inherits. SupportedTemplates maps each area kind to the template
 * targets it accepts. The resource methods (has, count, list, rename, delete) first defer to the
 * base class, then, for template resources only, apply the same kind-plus-name match to the
 * default template list. A static table of property names shared by all placeholders steers both
 * property creation and explicit initialisation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Shared.Collections;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Actions;

namespace PritaNor.Blaise.Layout.Controls
{
    [Serializable()]
    public abstract class Placeholder : BaseControl, IHasTabIndex
    {
        #region Fields

        internal const string DesignWidthName = "DesignWidth", DesignHeightName = "DesignHeight",
            DefaultTemplatesName = "DefaultTemplates";

        /// <summary>
        /// Holds a name set explicitly through OriginalName; empty or null means "use the current
        /// name".
        /// </summary>
        private string _originalName;

        #endregion Fields


        #region Constructors

        public Placeholder() : base() { }

        #endregion Constructors


        #region Methods

        protected override void InitProperties()
        {
            base.InitProperties();

            // The 800 default must stay in step with the literal in
            // ShouldSerializeDesignWidthProperty, which compares against 800 rather than asking
            // the property whether it holds its default.
            AddProperty(DesignWidthName, new Property<int>(800) { IsStyleable = false, IsParameterizable = false });
            // Likewise, 600 must match ShouldSerializeDesignHeightProperty.
            AddProperty(DesignHeightName, new Property<int>(600) { IsStyleable = false, IsParameterizable = false });
            // Template references can be neither styled, parameterised nor conditional, so the
            // collection is always a plain list of references.
            AddProperty(DefaultTemplatesName, new Property<TemplateReferencePropertyCollection>(new TemplateReferencePropertyCollection()) { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.TemplateReferences });
            // Registered under the literal name "TabIndex"; the TabIndex accessors below use the
            // same literal, so any rename has to be made in all these places.
            AddProperty("TabIndex", new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
            // Size, tooltip and screen-reader properties stay defined but are hidden from the
            // property grid, since placeholders are sized by design width and height instead.
            Height.ShowInPropertyGrid = false;
            Width.ShowInPropertyGrid = false;
            ScreenReaderTextKey.ShowInPropertyGrid = false;
            ToolTipFontName.ShowInPropertyGrid = false;
            ToolTipKey.ShowInPropertyGrid = false;
            ToolTipText.ShowInPropertyGrid = false;
        }

        /// <summary>
        /// These overrides all return false, so margin, size limits, alignment and background are
        /// never written to XML for a placeholder, whatever their values.
        /// </summary>
        public override bool ShouldSerializeMarginProperty() { return false; }
        public override bool ShouldSerializeHeightProperty() { return false; }
        public override bool ShouldSerializeWidthProperty() { return false; }
        public override bool ShouldSerializeMinWidthProperty() { return false; }
        public override bool ShouldSerializeMinHeightProperty() { return false; }
        public override bool ShouldSerializeMaxWidthProperty() { return false; }
        public override bool ShouldSerializeMaxHeightProperty() { return false; }
        public override bool ShouldSerializeHorizontalAlignmentProperty() { return false; }
        public override bool ShouldSerializeVerticalAlignmentProperty() { return false; }
        public override bool ShouldSerializeBackgroundProperty() { return false; }

        #endregion Methods


        #region Properties

        [SizeProperty]
        [Description("A value in pixels in order to facilitate the design")]
        public Property<int> DesignWidth { get { return GetProperty(DesignWidthName) as Property<int>; } }

        [XmlAttribute(AttributeName = DesignWidthName)]
        public string DesignWidthProperty
        {
            get { return ((Property<int>)GetProperty(DesignWidthName)).ToString(); }
            set { ((Property<int>)GetProperty(DesignWidthName)).SetValue(value); }
        }
        /// <summary>
        /// Written only when the width differs from 800; for example, 1024 is serialised and 800 is
        /// not.
        /// </summary>
        public virtual bool ShouldSerializeDesignWidthProperty() { return GetDesignWidth() != 800; }
        
        public int GetDesignWidth()
        {
            return (int)((Property<int>)(GetProperty(DesignWidthName))).Value;
        }

        [Description("A value in pixels in order to facilitate the design")]
        [SizeProperty]
        public Property<int> DesignHeight { get { return GetProperty(DesignHeightName) as Property<int>; } }

        [XmlAttribute(AttributeName = DesignHeightName)]
        public string DesignHeightProperty
        {
            get { return ((Property<int>)GetProperty(DesignHeightName)).ToString(); }
            set { ((Property<int>)GetProperty(DesignHeightName)).SetValue(value); }
        }
        /// <summary>
        /// Written only when the height differs from 600.
        /// </summary>
        public virtual bool ShouldSerializeDesignHeightProperty() { return GetDesignHeight() != 600; }
        public int GetDesignHeight()
        {
            return (int)((Property<int>)(GetProperty(DesignHeightName))).Value;
        }

        public Property<int> TabIndex { get { return GetProperty("TabIndex") as Property<int>; } }

        [XmlAttribute(AttributeName = "TabIndex")]
        public string TabIndexProperty
        {
            get { return TabIndex.ToString(); }
            set { TabIndex.SetValue(value); }
        }
        /// <summary>
        /// Unlike the design sizes, this asks the property itself whether it still holds its
        /// default.
        /// </summary>
        public virtual bool ShouldSerializeTabIndexProperty() { return !TabIndex.HasDefaultValue; }
        

        public Property<TemplateReferencePropertyCollection> DefaultTemplatesProperty { get { return GetProperty(DefaultTemplatesName) as Property<TemplateReferencePropertyCollection>; } }

        [XmlArray(ElementName = DefaultTemplatesName), XmlArrayItem("TemplateReference", typeof(TemplateReferenceProperty))]
        public TemplateReferencePropertyCollection DefaultTemplatesElement { get { return DefaultTemplatesProperty.TypedValue; } }
        /// <summary>
        /// Omits the empty DefaultTemplates element when no references exist.
        /// </summary>
        public bool ShouldSerializeDefaultTemplatesElement() { return DefaultTemplatesElement.Count > 0; }

        [XmlIgnore()]
        [DescriptionAttribute("The DefaultTemplates collection determines which templates, differing from the standard, should be used to render layout of the placeholder")]
        public IList<ITemplateReference> DefaultTemplates { get { return new InterfaceCollection<TemplateReferenceProperty, ITemplateReference>(DefaultTemplatesProperty.TypedValue); } }
        public bool ShouldSerializeDefaultTemplates() { return DefaultTemplates.Count > 0; }

        public override bool IsScreenReaderTextKeyReadOnly() { return true; }
        public override bool IsToolTipKeyReadOnly() { return true; }

        [XmlIgnore()]
        public string OriginalName
        {
            // Falls back to the control's current name until a non-empty value is assigned, so
            // reading it never yields empty while a name exists.
            get { return String.IsNullOrEmpty(_originalName) ? GetName() : _originalName; }
            set { _originalName = value; }
        }
        #endregion Properties


        #region Methods

        public IList<TemplateTarget> SupportedTemplates()
        {
            // Uses this control's own Kind, so it throws for any kind the static overload does not
            // list.
            return SupportedTemplates(Kind);
        }
        /// <summary>
        /// Maps an area kind to the template targets its default templates may use; each case lists
        /// its targets in a fixed order, and kinds sharing a case label, such as ContentArea and
        /// RouteItemsArea, get identical lists.
        /// </summary>
        public static IList<TemplateTarget> SupportedTemplates(ControlKind placeHolderKind)
        {
            var result = new List<TemplateTarget>();
            switch (placeHolderKind)
            {
                case ControlKind.AnswerListArea:
                    result.Add(Shared.TemplateTarget.AnswerListControl);
                    result.Add(Shared.TemplateTarget.AnswerListEditorControl);
                    result.Add(Shared.TemplateTarget.MultilineAnswerListControl);
                    break;

                case ControlKind.AnswerListColumnHeaderArea:
                    result.Add(Shared.TemplateTarget.RadioButtonControl);
                    result.Add(Shared.TemplateTarget.CheckBoxControl);
                    result.Add(Shared.TemplateTarget.SelectCollectControl);
                    break;

                case ControlKind.CategoryArea:
                    result.Add(Shared.TemplateTarget.AnswerListControl);
                    result.Add(Shared.TemplateTarget.MultilineAnswerListControl);
                    break;

                case ControlKind.CategoryColumnHeaderArea:
                    result.Add(Shared.TemplateTarget.RadioButtonControl);
                    break;

                case ControlKind.ColumnHeadersArea:
                    result.Add(Shared.TemplateTarget.TextBoxControl);
                    result.Add(Shared.TemplateTarget.TextBoxDropDownControl);
                    result.Add(Shared.TemplateTarget.ListBoxControl);
                    break;

                case ControlKind.ContentArea:
                case ControlKind.RouteItemsArea:
                    result.Add(Shared.TemplateTarget.LabelControl);
                    result.Add(Shared.TemplateTarget.ImageControl);
                    result.Add(Shared.TemplateTarget.VectorGraphicControl);
                    result.Add(Shared.TemplateTarget.ContainerControl);
                    result.Add(Shared.TemplateTarget.StackPanelControl);
                    break;

                case ControlKind.DataValueArea:
                    result.Add(Shared.TemplateTarget.DataValueControl);
                    break;

                case ControlKind.FieldArea:
                    result.Add(Shared.TemplateTarget.LabelControl);
                    result.Add(Shared.TemplateTarget.MultilineAnswerListControl);
                    break;

                case ControlKind.FieldColumnHeaderArea:
                    result.Add(Shared.TemplateTarget.TextBoxControl);
                    break;

                case ControlKind.ResponseValueArea:
                    result.Add(Shared.TemplateTarget.ResponseValueControl);
                    break;

                case ControlKind.RowCellsArea:
                    result.Add(Shared.TemplateTarget.LabelControl);
                    result.Add(Shared.TemplateTarget.ImageControl);
                    result.Add(Shared.TemplateTarget.VectorGraphicControl);
                    result.Add(Shared.TemplateTarget.StackPanelControl);
                    break;

                case ControlKind.TableRowsArea:
                    result.Add(Shared.TemplateTarget.LabelControl);
                    result.Add(Shared.TemplateTarget.StackPanelControl);
                    result.Add(Shared.TemplateTarget.VectorGraphicControl);
                    break;

                case ControlKind.TableCellsArea:
                    result.Add(Shared.TemplateTarget.LabelControl);
                    result.Add(Shared.TemplateTarget.ImageControl);
                    result.Add(Shared.TemplateTarget.VectorGraphicControl);
                    result.Add(Shared.TemplateTarget.StackPanelControl);
                    break;

                case ControlKind.RowHeadersArea:
                    result.Add(Shared.TemplateTarget.DropDownControl);
                    result.Add(Shared.TemplateTarget.DateControl);
                    result.Add(Shared.TemplateTarget.TimeControl);
                    break;

                case ControlKind.SpecialAnswersArea:
                    result.Add(Shared.TemplateTarget.AnswerListEditorControl);
                    break;

                case ControlKind.LanguagesArea:
                    result.Add(Shared.TemplateTarget.LanguagesControl);
                    break;

                case ControlKind.ParallelsArea:
                    result.Add(Shared.TemplateTarget.ParallelsControl);
                    break;

                case ControlKind.IndexArea:
                case ControlKind.IndexItemsArea:
                    result.Add(Shared.TemplateTarget.IndexControl);
                    break;

                case ControlKind.FieldPropertiesArea:
                    result.Add(Shared.TemplateTarget.FieldPropertiesControl);
                    break;

                case ControlKind.FieldPropertiesAnswerListArea:
                    result.Add(Shared.TemplateTarget.FieldPropertyAnswerListControl);
                    break;

                default:
                    // Any kind without a case, including non-area kinds, is rejected rather than
                    // answered with an empty list.
                    throw new ArgumentException(String.Format("SupportedTemplates: Unexpected placeholder kind {0}", placeHolderKind));
            }

            return result;
        }
        /// <summary>
        /// Returns false as soon as any default template reference targets a kind outside
        /// SupportedTemplates for this placeholder; an empty reference list gives true.
        /// </summary>
        public bool AreAllTemplateReferencesValid()
        {
            var result = true;

            // The cast holds because the static overload always builds a List<TemplateTarget>.
            var supportedTemplateTargets = (List<TemplateTarget>)SupportedTemplates(Kind);
            var statement = new List<ITemplateReference>();

            foreach (var templateReference in DefaultTemplatesProperty.TypedValue)
            {
                if (!supportedTemplateTargets.Contains(templateReference.Kind))
                {
                    result = false;
                    statement.Add(templateReference);
                }
            }

            return result;
        }

        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);

            // Copies only an explicitly set name; otherwise the target keeps its own fallback to
            // its own name instead of receiving this control's current name as a fixed value.
            if (!String.IsNullOrEmpty(_originalName))
            {
                var asPlaceholder = target as Placeholder;
                if (asPlaceholder != null)
                {
                    asPlaceholder.OriginalName = OriginalName;
                }
            }
        }
        /// <summary>
        /// A template resource counts as used when any default template reference has the same
        /// target kind and a name equal to resourceName, ignoring case; the base check runs first
        /// and short-circuits.
        /// </summary>
        public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            if (base.HasResource(resourceKind, resourceName, resourceInfo))
            {
                return true;
            }
            else if (resourceKind == ResourceKind.Template)
            {
                // For template resources, resourceInfo must carry the TemplateTarget; any other
                // object fails this cast.
                var templateTarget = (TemplateTarget)resourceInfo;

                foreach (var refval in DefaultTemplatesProperty.TypedValue)
                {
                    if ((refval.Kind == templateTarget) && (refval.Name.Equals(resourceName, StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Adds one per matching default template reference to the base count, using the same kind
        /// and case-insensitive name match as HasResource; two references to "Main" for one target
        /// add 2.
        /// </summary>
        public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            int result = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);

            if (resourceKind == ResourceKind.Template)
            {
                var templateTarget = (TemplateTarget)resourceInfo;

                foreach (var refval in DefaultTemplatesProperty.TypedValue)
                {
                    if ((refval.Kind == templateTarget) && (refval.Name.Equals(resourceName, StringComparison.OrdinalIgnoreCase)))
                    {
                        result++;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Appends to the caller's shared result list. For template resources, an empty
        /// resourceName matches every reference of the given target kind, but references with an
        /// empty name are never reported.
        /// </summary>
        public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);

            if (resourceKind == ResourceKind.Template)
            {
                var templateTarget = (TemplateTarget)resourceInfo;

                foreach (var refval in DefaultTemplatesProperty.TypedValue)
                {
                    if (refval.Kind == templateTarget)
                    {
                        if (String.IsNullOrEmpty(resourceName) || (refval.Name.Equals(resourceName, StringComparison.OrdinalIgnoreCase)))
                        {
                            if (!String.IsNullOrEmpty(refval.Name))
                            {
                                var resourceReference = new ResourceReference();
                                resourceReference.ItemName = refval.Name;
                                resourceReference.ResourceSet = resourceSetName;
                                resourceReference.ResourceElementType = resourceElementType;
                                resourceReference.ResourceElementSubType = resourceElementSubType;
                                resourceReference.ResourceElementName = resourceElementName;
                                resourceReference.ControlName = controlName;
                                // Reports the property as DefaultTemplates rather than the
                                // caller's propertyName, since the reference lives in that
                                // collection.
                                resourceReference.PropertyName = DefaultTemplatesName;
                                resourceReference.EventName = eventName;
                                // Index is the 1-based position in the shared list; if result
                                // already holds 2 entries, this reference gets Index 3.
                                resourceReference.Index = result.Count + 1;
                                result.Add(resourceReference);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Renames every default template reference of the given target whose name matches
        /// oldResourceName case-insensitively; references for other targets with the same name are
        /// left alone.
        /// </summary>
        public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);

            if (resourceKind == ResourceKind.Template)
            {
                var templateTarget = (TemplateTarget)resourceInfo;

                foreach (var refval in DefaultTemplatesProperty.TypedValue)
                {
                    if ((refval.Kind == templateTarget) && (refval.Name.Equals(oldResourceName, StringComparison.OrdinalIgnoreCase)))
                    {
                        refval.Name = newResourceName;
                    }
                }
            }
        }
        /// <summary>
        /// Removes matching references in a second pass, so the collection is not changed while it
        /// is being enumerated.
        /// </summary>
        public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            base.DeleteResource(resourceKind, resourceName, resourceInfo);

            if (resourceKind == ResourceKind.Template)
            {
                var templateTarget = (TemplateTarget)resourceInfo;
                var candidates = new List<TemplateReferenceProperty>();

                foreach (var refval in DefaultTemplatesProperty.TypedValue)
                {
                    if ((refval.Kind == templateTarget) && (refval.Name.Equals(resourceName, StringComparison.OrdinalIgnoreCase)))
                    {
                        candidates.Add(refval);
                    }
                }

                foreach (var candidate in candidates)
                {
                    DefaultTemplatesProperty.TypedValue.Remove(candidate);
                }
            }
        }

        /// <summary>
        /// Offers type information only for template parameters whose source is User, and only when
        /// the root's context provider is a Template; otherwise, including when Root is null, it
        /// returns null.
        /// </summary>
        public PritaNor.Blaise.Layout.Types.IProvideTypeContext GetParameterTypeContextProvider()
        {
            var template = Root?.ContextProvider as Template;
            if (template != null)
            {
                return new ParametersTypeContextProvider(template.Parameters.TypedValue.Where(p => p.Source.TypedValue == ParameterSource.User));
            }
            return null;
        }

        /// <summary>
        /// Property names in the shared placeholder table yield no property here; the remaining
        /// names go to the base, and some of those are then adjusted for placeholders.
        /// </summary>
        protected override Property CreateProperty(string name)
        {
            if (PlaceholderDefaultPropertyValues.ContainsKey(name))
            {
                // only interested in BaseControl properties
                return null;
            }

            var result = base.CreateProperty(name);
            if (result != null)
            {
                switch (name)
                {
                    case VisibilityName:
                        // Visibility stays available but cannot come from a style.
                        result.IsStyleable = false;
                        break;
                    case ScreenReaderTextName:
                    case HorizontalAlignmentName:
                    case VerticalAlignmentName:
                    case BackgroundName:
                    case MarginName:
                    case MinWidthName:
                    case MinHeightName:
                    case MaxWidthName:
                    case MaxHeightName:
                        // These layout and accessibility properties are still created but hidden
                        // from the property grid, matching the ShouldSerialize overrides that keep
                        // most of them out of XML.
                        result.ShowInPropertyGrid = false;
                        break;
                    default:
                        return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a property for each name in the shared table before the base initialisation runs;
        /// the table is static, so its contents apply to every placeholder.
        /// </summary>
        public override void ExplicitInitProperties()
        {
            foreach (var name in PlaceholderDefaultPropertyValues.Keys)
            {
                AddProperty(name);
            }

            base.ExplicitInitProperties();
        }

        /// <summary>
        /// A table control accepts any placeholder with an empty error message; every other parent
        /// is left to the base rule.
        /// </summary>
        public override bool IsAllowedInside(ControlKind parentControlKind, out string errorMessage)
        {
            if (parentControlKind == ControlKind.TableControl)
            {
                errorMessage = string.Empty;
                return true;
            }
            else
            {
                return base.IsAllowedInside(parentControlKind, out errorMessage);
            }
        }

        public static bool IsPlaceholder(ControlKind kind)
        {
            // Decided purely by the enum member name, e.g. ContentArea gives true and Rectangle
            // gives false, so a new kind is treated as a placeholder just by ending its name with
            // "Area".
            return Enum.GetName(typeof(ControlKind), kind).EndsWith("Area");
        }

        #endregion Methods


        #region Fields

        /// <summary>
        /// Static and mutable, so every placeholder instance shares the same set of names and
        /// values.
        /// </summary>
        public static Dictionary<string, object> PlaceholderDefaultPropertyValues = new Dictionary<string, object>();

        #endregion Fields

    }
}
