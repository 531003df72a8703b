/*
 * A text control bound to one category that shows the category code, its name or a role text,
 * depending on TextSource; it also fills screen-reader and tooltip text. Text is resolved in two
 * steps. First, the Definition setter reads the category definition and sets the reference, main
 * text, screen-reader definition and tooltip definition. Later, the DataObject setter fills
 * whatever is still empty from the bound data object, or collapses the control when the object
 * does not match. The role names default to Category, and the ShouldSerialize methods leave out
 * values that still hold their defaults.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CategoryText : TextRoleTextControl, IBindToActiveDataObject
    {
        #region Initialization
        internal const string TextSourceName   = "TextSource";

        /// <summary>
        /// Backs BindsToActiveField, which the constructor sets to false and which is written to
        /// XML only when true.
        /// </summary>
        private bool _bindsToActiveField;
        public CategoryText()
        {
            BindsToActiveField = false;
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // TextSource defaults to CategoryCodeAndName and is neither styleable nor conditional.
            // ShouldSerializeTextSourceProperty compares against this same default.
            AddProperty(CategoryText.TextSourceName, new Property<CategoryTextSource>(CategoryTextSource.CategoryCodeAndName) { IsStyleable = false, IsConditionalValueAllowed = false });
            // override default rolename property
            RoleName.SetTypedExplicit("Category");
            // All three role names start as an explicit Category. The matching ShouldSerialize
            // overrides treat exactly this explicit value as the default.
            ScreenReaderRoleName.SetTypedExplicit("Category");
            ToolTipRoleName.SetTypedExplicit("Category");
        }

        #endregion Initialization
        #region Overrides

        public override ControlKind Kind
        {
            get
            {
                return ControlKind.CategoryText;
            }
        }

        [Description("A value that indicates what property of the bound element should be the source of the text to display")]
        public Property<CategoryTextSource> TextSource
        {
            get { return GetProperty(TextSourceName, true) as Property<CategoryTextSource>; }
        }

        [XmlAttribute("TextSource")]
        public CategoryTextSource TextSourceProperty
        {
            get { return this.TextSource.TypedValue; }
            set { this.TextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeTextSourceProperty()
        {
            return TextSource.TypedValue != CategoryTextSource.CategoryCodeAndName;
        }

        /// <summary>
        /// The role name is written unless it is explicit and equals Category, ignoring case. For
        /// example, an explicit value of category is omitted, while a value that is not explicit is
        /// always written.
        /// </summary>
        public override bool ShouldSerializeRoleNameProperty()
        {
            return !RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(RoleNameProperty, "Category");
        }

        public override bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            return !ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Category");
        }

        public override bool ShouldSerializeToolTipRoleNameProperty()
        {
            return !ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Category");
        }

        /// <summary>
        /// DataKind is derived from the reference type: FieldPropertyCategory when Reference is a
        /// FieldPropertyCategoryReference, None otherwise. The DataObject setter only accepts
        /// objects of this kind.
        /// </summary>
        public override DataKind DataKind
        {
            get
            {
                if (Reference is FieldPropertyCategoryReference)
                    return DataKind.FieldPropertyCategory;
                return DataKind.None;
            }
        }

        /// <summary>
        /// Never serialized, because the value is recomputed from Reference.
        /// </summary>
        public override bool ShouldSerializeDataKind()
        {
            return false;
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
        /// Supports field-property category and plain category definitions; the Definition setter
        /// ignores every other kind.
        /// </summary>
        public override bool Supports(ObjectDefinitionKind kind)
        {
            return (
                        kind == ObjectDefinitionKind.FieldPropertyCategory ||
                        kind == ObjectDefinitionKind.Category
                   );
        }

        /// <summary>
        /// A null or unsupported definition is ignored and earlier values stay. Otherwise the
        /// reference is rebuilt from the definition, then the main text, screen-reader text and
        /// tooltip are resolved in that order.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                if (value != null && Supports(value.Kind))
                {
                    ICategoryDefinition def = value as ICategoryDefinition;
                    Reference = CategoryControl.CreateReference(def);

                    int index;


                    //--------------------------------------------
                    //  Text / TextDefinition

                    switch (this.TextSource.TypedValue)
                    {

                        // The code and name sources copy the raw value. Every other source,
                        // including CategoryCodeAndName, first looks for a role text named by
                        // RoleName.
                        case CategoryTextSource.CategoryCode:
                            Text.TypedValue.Text = def.Code.ToString();
                            break;

                        case CategoryTextSource.CategoryName:
                            Text.TypedValue.Text = def.Name;
                            break;

                        default:
                            index = def.RoleTexts.IndexOf(this.RoleName.TypedValue);
                            if (index >= 0) // A role text exists
                            {
                                SetDefinedText(def.RoleTexts[index]);
                            }
                            else
                            {
                                // When no role text matches, CategoryCodeAndName falls back to the
                                // category name and every other source leaves the text null. For
                                // LabelRoleText, the DataObject setter retries from the data
                                // object.
                                if (this.TextSource.TypedValue == CategoryTextSource.CategoryCodeAndName)
                                    Text.TypedValue.Text = def.Name;
                                else
                                    Text.TypedValue.Text = null;
                            }
                            break;
                    }


                    //--------------------------------------------
                    //  ScreenReaderText / ScreenReaderTextDefinition

                    this.ScreenReaderTextDefinition = null;
                    // The definition is cleared and the index reset to -1, so a role text is
                    // looked up only for the four role-text sources; any other source goes to the
                    // fallback switch.
                    index = -1;
                    switch (this.ScreenReaderTextSource.TypedValue)
                    {
                        case TextRoleTextSource.LabelRoleText:
                        case TextRoleTextSource.SoundTipRoleText:
                        case TextRoleTextSource.AssistantRoleText:
                        case TextRoleTextSource.AdviceRoleText:
                            index = def.RoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
                            break;
                    }

                    // A found role text is used only when it holds exactly one element that is a
                    // ConstantTextDefinition. Otherwise the definition stays null even though the
                    // fallback is skipped, and the DataObject setter may fill it later.
                    if (index >= 0) // A role text exists
                    {
                        BaseTextDefinition roletextdefinition = def.RoleTexts[index];
                        if (roletextdefinition != null)
                            if (roletextdefinition.Elements.Count == 1)
                            {
                                ConstantTextDefinition constant = roletextdefinition.Elements[0] as ConstantTextDefinition; // Expecting : RichText class with one ConstantTextDefinition element.
                                if (constant != null)
                                {
                                    this.ScreenReaderTextDefinition = constant.Text;
                                }
                            }
                    }
                    else
                    { // there's no category role text found. Try in section ScreenReaderText.
                        // Fallback by source: Name and LabelRoleText use the category name.
                        // RoleText and SystemText create a system text keyed by
                        // ScreenReaderTextKey, whose text the DataObject setter reads later.
                        // Literal and Expression use the helper. None leaves the text empty.
                        switch (this.ScreenReaderTextSourceProperty)
                        {
                            case TextRoleTextSource.None:
                                break;

                            case TextRoleTextSource.Name:
                            case TextRoleTextSource.LabelRoleText:
                                this.ScreenReaderTextDefinition = def.Name;
                                break;

                            case TextRoleTextSource.RoleText:
                            case TextRoleTextSource.SystemText:
                                this.ScreenReaderSystemText = new SystemText();
                                this.ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                                break;

                            case TextRoleTextSource.Literal:
                            case TextRoleTextSource.Expression:
                                SetLiteralScreenReaderTextDefinition();
                                break;
                        }
                    }

                    //--------------------------------------------
                    //  ToolTip / ToolTipDefinition

                    this.ToolTipDefinition = null;
                    // The tooltip is resolved the same way as the screen-reader text, using
                    // ToolTipRoleName and ToolTipKey, except that each result is wrapped in a
                    // RichText.
                    index = -1;
                    switch (this.ToolTipTextSource.TypedValue)
                    {
                        case TextRoleTextSource.LabelRoleText:
                        case TextRoleTextSource.SoundTipRoleText:
                        case TextRoleTextSource.AssistantRoleText:
                        case TextRoleTextSource.AdviceRoleText:
                          index = def.RoleTexts.IndexOf(this.ToolTipRoleName.TypedValue);
                          break;
                    }

                    if (index >= 0) // A role text exists
                    {
                        BaseTextDefinition roletextdefinition = def.RoleTexts[index];
                        if (roletextdefinition != null)
                            if (roletextdefinition.Elements.Count == 1)
                            {
                                ConstantTextDefinition constant = roletextdefinition.Elements[0] as ConstantTextDefinition;
                                if (constant != null)
                                {
                                    this.ToolTipDefinition = new RichText(constant.Text);
                                }
                            }
                    }
                    else
                    { // there's no category role text found. Try in section ToolTip.
                        switch (this.ToolTipTextSourceProperty)
                        {
                            case TextRoleTextSource.None:
                                break;
                            case TextRoleTextSource.Name:
                            case TextRoleTextSource.LabelRoleText:
                                this.ToolTipDefinition = new RichText(def.Name);
                                break;
                            case TextRoleTextSource.RoleText:
                            case TextRoleTextSource.SystemText:
                                this.ToolTipSystemText = new SystemText();
                                this.ToolTipSystemText.Key = ToolTipKey.TypedValue;
                                break;
                            case TextRoleTextSource.Literal:
                            case TextRoleTextSource.Expression:
                                SetLiteralToolTipDefinition();
                                break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The object is taken only if its Kind equals DataKind; any other value, including null,
        /// collapses the control instead. Because this setter only fills values that are still
        /// empty, text resolved earlier by the Definition setter is kept.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                if (value != null && value.Kind == this.DataKind)
                {
                    _dataObject = value;
                    BaseCategory dataobject = value as BaseCategory;

                    // UsesRoleText limits this retry to CategoryCodeAndName and LabelRoleText.
                    if (this.Text.TypedValue.HasNoText && UsesRoleText(this.TextSource.TypedValue))
                    {
                        //  The control shows one of the label-sources. The definition was not available at ::SetBound() time.
                        //  Copy the text again and place it in the preview-control.

                        this.Text.TypedValue.Text = dataobject.GetRoleText(this.RoleName.TypedValue);
                    }

                    // Screen-reader text is filled in this order: a pending system text first.
                    // Then, unless the source is None, a role text from the data object when the
                    // source is bindable and that role exists, and GetScreenReaderText otherwise.
                    if (this.ScreenReaderTextDefinition == null)
                    {
                        if (this.ScreenReaderSystemText != null)
                            this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                        else
                        {
                            if (this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.None)
                            {
                                if (IsBindable(this.ScreenReaderTextSource.TypedValue) &&
                                    dataobject.RoleTextExists(this.ScreenReaderRoleName.TypedValue))
                                {
                                    this.ScreenReaderTextDefinition = dataobject.GetRoleText(this.ScreenReaderRoleName.TypedValue);
                                }
                                else
                                {
                                    this.ScreenReaderTextDefinition = GetScreenReaderText();
                                }
                            }
                        }
                    }

                    // The tooltip follows the same order, wrapping each result in RichText and
                    // falling back to SetToolTipDefinitionFromExpression.
                    if (this.ToolTipDefinition == null)
                    {
                        if (this.ToolTipSystemText != null)
                            this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);

                        else if (this.ToolTipTextSource.TypedValue != TextRoleTextSource.None)
                        {
                            if (IsBindable(this.ToolTipTextSource.TypedValue) &&
                                dataobject.RoleTextExists(this.ToolTipRoleName.TypedValue))
                            {
                                this.ToolTipDefinition = new RichText(dataobject.GetRoleText(this.ToolTipRoleName.TypedValue));
                            }
                            else
                                SetToolTipDefinitionFromExpression();
                        }
                    }
                }
                else
                {
                    this.Visibility.SetTypedExplicit(Types.Visibility.Collapsed);
                }

            }
        }

        /// <summary>
        /// True only for the two sources whose text can come from a role text: CategoryCodeAndName
        /// and LabelRoleText.
        /// </summary>
        public static bool UsesRoleText(CategoryTextSource source)
        {
            return (source == CategoryTextSource.CategoryCodeAndName ||
                    source == CategoryTextSource.LabelRoleText);
        }

        /// <summary>
        /// For the Text property, the font follows the role name only when the role name is
        /// read-only, and null is returned otherwise. Other properties use the base lookup.
        /// </summary>
        public override string GetRoleTextFontName(string propertyName)
        {
            if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
            {
                if (IsRoleNameReadOnly())
                {
                    bool isstyled;
                    return BaseControl.GetFontName(RoleName, false, out isstyled);
                }
                return null;
            }
            return base.GetRoleTextFontName(propertyName);
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// A missing category counts as collapsed; otherwise visibility follows the category's
        /// field through RouteItemText.
        /// </summary>
        internal static Visibility ExtractVisibility(RenderInformation.Category category)
        {
            if (category == null)
                return Types.Visibility.Collapsed;
            return RouteItemText.ExtractVisibility(category.Field);
        }
        #endregion Overrides
    }
}
