/*
 * Builds the item list of a drop-down input control from the categories and allowed special
 * answers of the object it is bound to, and fills in the item texts from role texts, category
 * codes or names, or system texts. Assigning Definition rebuilds the list from scratch. Assigning
 * Field afterwards registers special-answer system texts, trims special answers when they are
 * excluded, ensures the empty leading item and fills any item still without text. Both setters
 * register special-answer texts only on a control that has no system texts yet. RichTextItems is
 * serialized, parsed, simplified and scanned for system texts along with the base control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Resources;

namespace PritaNor.Blaise.Layout.Controls
{

    /// <summary>
    /// Drop-down input control whose entries are RichTextItems: an optional empty first entry, one
    /// entry per category, then any special answers.
    /// </summary>
    public class DropDownList
        : WatermarkInputControl
    {

        #region Constructors

        public DropDownList()
        {
            // The item list exists from construction on, so the Definition and Field setters,
            // Parse and the serializer can use it without null checks.
            this._richTextItems = new List<RichTextItem>();
        }

        #endregion

        #region InputControl

        protected override void InitSystemTexts(PritaNor.Blaise.Meta.ValueTypes.ValueType valuetype)
        {
            // Registers txtSelect whatever the value type. The Field setter gives SystemTexts[0]
            // to the empty leading item and counts special-answer texts from index 1.
            AddSystemText("txtSelect");
        }

        #endregion

        #region Control

        public override ControlKind Kind
        {
            get { return ControlKind.DropDownList; }
        }

        #endregion

        #region Part01 Init Properties

        internal const string TextSourceName = "TextSource";
        public const string RoleNameName = "RoleName";
        internal const string ExcludeSpecialAnswersName = "ExcludeSpecialAnswers";

        protected override void InitProperties()
        {
            base.InitProperties();
            // Registers the three drop-down settings with their defaults: texts come from role
            // texts, the role is the category role constant, and special answers are not excluded.
            // None can be styled, and the first two also forbid conditional values.
            AddProperty(TextSourceName, new Property<CategoryTextSource>(CategoryTextSource.RoleText) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(RoleNameName, new Property<string>(Constants.TextRoles.CategoryRole) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.RoleName });
            AddProperty(ExcludeSpecialAnswersName, new Property<bool>(false) { IsStyleable = false });
        }

        #endregion

        #region Properties

        #region TextSource Property

        [Description("A value that indicates what property of the bound element should be the source of the texts to populate the list")]
        public Property<CategoryTextSource> TextSource
        {
            get { return this.GetProperty(TextSourceName) as Property<CategoryTextSource>; }
        }

        [XmlAttribute(AttributeName = TextSourceName)]
        public CategoryTextSource TextSourceProperty
        {
            get { return this.TextSource.TypedValue; }
            set { this.TextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeTextSourceProperty()
        {
            // Omits the attribute when the text source is RoleText, the value the property is
            // registered with.
            return this.TextSource.TypedValue != CategoryTextSource.RoleText;
        }

        #endregion

        #region RoleName Property

        [Description("The value indicates which text role of the control should be used to determine the texts to populate the list")]
        public Property<string> RoleName
        {
            get { return this.GetProperty(RoleNameName) as Property<string>; }

        }

        [XmlAttribute(AttributeName = RoleNameName)]
        public string RoleNameProperty
        {
            get
            {
                return this.RoleName.TypedValue;
            }
            set
            {
                this.RoleName.SetTypedExplicit(value);
            }
        }

        public virtual bool ShouldSerializeRoleNameProperty()
        {
            // A role name that is not explicit is always written; an explicit one is written
            // unless it equals "Category" in any letter case.
            return !this.RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.RoleNameProperty, "Category");
        }

        public string GetRoleName()
        {
            return (this.GetProperty(RoleNameName) as Property<string>).TypedValue;
        }

        #endregion

        #region ExcludeSpecialAnswers Property

        [Description("Determines whether the dropdownlist should not display special answers (i.e. DontKnow)")]
        public Property<bool> ExcludeSpecialAnswers
        {
            get { return this.GetProperty(ExcludeSpecialAnswersName) as Property<bool>; }
        }

        [XmlAttribute(AttributeName = ExcludeSpecialAnswersName)]
        public string ExcludeSpecialAnswersProperty
        {
            get
            {
                // Exposed to XML as text: the getter gives the property's string form and the
                // setter passes the raw string to SetValue.
                return this.ExcludeSpecialAnswers.ToString();
            }
            set
            {
                this.ExcludeSpecialAnswers.SetValue(value);
            }
        }

        public virtual bool ShouldSerializeExcludeSpecialAnswersProperty()
        {
            // Written only when the property no longer holds its default.
            return !this.ExcludeSpecialAnswers.HasDefaultValue;
        }

        #endregion

        #endregion

        #region RenderInformation

        public override ObjectDefinition Definition
        {
            set
            {
                // True when no system texts are registered yet. It is read before the base setter
                // runs, and it gates the special-answer system texts below so they are only
                // registered on a control that has none.
                var containsSystemTexts = this.SystemTexts.Count == 0;

                base.Definition = value;

                // The list is rebuilt on every assignment, so a null or unsupported definition
                // leaves it empty.
                this._richTextItems.Clear();

                if (value != null && this.Supports(value.Kind))
                {
                    // The cast result is used without a null check, so every supported kind is
                    // expected to implement IHasValueType.
                    var valueTypeObj = value as IHasValueType;

                    // With no watermark text source, an item with an empty name goes first; the
                    // Field setter counts it when mapping indices and gives it SystemTexts[0].
                    if (this.WatermarkTextSource.TypedValue == InputControlTextSource.None)
                    {
                        var item = new RichTextItem { Name = string.Empty };
                        this._richTextItems.Add(item);
                    }

                    foreach (var cat in valueTypeObj.GetCategories())
                    {
                        // Each category item is named by its code, which the Field setter later
                        // parses back as an integer key.
                        var item = new RichTextItem { Name = cat.Code.ToString() };
                        var roleTextIndex = -1;
                        // Role texts are looked up only when TextSource is RoleText. A role the
                        // category lacks leaves the index at -1 and falls through to the switch,
                        // where RoleText falls back to the category name.
                        if (TextSource.TypedValue == CategoryTextSource.RoleText)
                        {
                            roleTextIndex = cat.RoleTexts.IndexOf(this.GetRoleName());
                        }
                        if (roleTextIndex >= 0)
                        {
                            item.SetDefinedText(cat.RoleTexts[roleTextIndex]);
                        }
                        else
                        {
                            // CategoryCode shows the code and Name or RoleText shows the category
                            // name; any other source leaves the text empty for the Field setter to
                            // fill.
                            switch (this.TextSource.TypedValue)
                            {
                                case CategoryTextSource.CategoryCode:
                                    item.RichText.Text = cat.Code.ToString();
                                    break;

                                case CategoryTextSource.Name:
                                case CategoryTextSource.RoleText:
                                    item.RichText.Text = cat.Name;
                                    break;
                            }
                        }
                        this._richTextItems.Add(item);
                    }

                    // add SpecialAnswers
                    if (!this.ExcludeSpecialAnswers.UseExplicit || !this.ExcludeSpecialAnswers.TypedValue)
                    {
                        // Special answers are added unless ExcludeSpecialAnswers was set
                        // explicitly to true, and only for Field definitions, which are cast to
                        // FieldDefinition to reach AllowedSpecialAnswers.
                        if (value.Kind == ObjectDefinitionKind.Field)
                        {
                            var fieldValueType = valueTypeObj as FieldDefinition;

                            foreach (var specialAnswer in fieldValueType.AllowedSpecialAnswers)
                            {
                                var item = new RichTextItem { Name = specialAnswer.Name };
                                this._richTextItems.Add(item);
                                // A "SpecialAnswer" role text is used when present. Otherwise the
                                // text stays empty and a txt-prefixed system text is registered,
                                // but only if the control had no system texts before this
                                // assignment.
                                var specialRoleTextIndex = specialAnswer.RoleTexts.IndexOf("SpecialAnswer");
                                if (specialRoleTextIndex >= 0)
                                {
                                    item.SetDefinedText(specialAnswer.RoleTexts[specialRoleTextIndex]);
                                }
                                else if(containsSystemTexts)
                                {
                                    // specialAnswer as systemtext
                                    this.AddSystemText(GetTextKey(specialAnswer.Name));
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion #RenderInformation

        #region Field

        [XmlIgnore]
        public override DataField Field
        {
            get
            {
                return base.Field;
            }
            internal set
            {
                // Computed before the base setter runs. Unlike the Definition setter, this reads
                // the value of ExcludeSpecialAnswers whether or not it was set explicitly.
                var containsSystemTexts = this.SystemTexts.Count == 0 && !this.ExcludeSpecialAnswers.TypedValue;

                base.Field = value;

                // add SpecialAnswers
                if (value != null && containsSystemTexts)
                {
                    // Adds one system text per special answer in Field.SpecialAnswers order; the
                    // filling loop below maps trailing items to SystemTexts by that same order.
                    foreach (string specialAnswer in value.SpecialAnswers)
                    {
                        // specialAnswer as systemtext
                        AddSystemText(GetTextKey(specialAnswer));
                    }
                }

                if (value == null)
                {
                    // A null field leaves the items built by the Definition setter as they are.
                    return;
                }

                // precalculate some list counts
                var categories = this.Field.Categories;
                // categoriesCount becomes the index of the first special-answer item once the
                // optional empty leading item is counted.
                var categoriesCount = categories.Count;
                
                if (this.ExcludeSpecialAnswers.TypedValue && this._richTextItems.Count > categoriesCount)
                {
                    // When special answers are excluded and the list is longer than the categories
                    // alone, matching trailing special-answer items are removed.
                    this.HideSpecialAnswers();
                }

                // add WatermarkText, add one for the 'None' item at the start of the list
                if (this.WatermarkTextSource.TypedValue == InputControlTextSource.None)
                {
                    // Counts the empty leading item, and inserts one if the list is non-empty and
                    // its first entry has a name.
                    categoriesCount++;
                    if (this._richTextItems.Count > 0 && !String.IsNullOrEmpty(_richTextItems[0].Name))
                        this._richTextItems.Insert(0, new RichTextItem { Name = string.Empty });
                }

                // add system texts for specialAnswers
                for (int i = 0; i < this._richTextItems.Count; i++)
                {
                    var richTextItem = this._richTextItems[i];
                    // Only items still without text are filled; texts set earlier are left alone.
                    if (string.IsNullOrEmpty(richTextItem.RichText.Text))
                    {
                        if (i >= categoriesCount)
                        {
                            // With 3 categories plus the empty item, categoriesCount is 4, so the
                            // item at i = 4 takes SystemTexts[1] and i = 5 takes SystemTexts[2].
                            // An index past the end leaves the item empty.
                            var index = i - categoriesCount + 1;
                            // index 0 is empty text (watermarktext)
                            if (this.SystemTexts.Count > index)
                            {
                                richTextItem.RichText.SetSystemText(this.SystemTexts[index]);
                            }
                        }
                        else if (!String.IsNullOrEmpty(richTextItem.Name))
                        {
                            var name = 0;
                            // A name that is not an integer or not a category key leaves the item
                            // without text; otherwise the category's text for RoleName is used if
                            // it has one.
                            if (Int32.TryParse(richTextItem.Name, out name) && categories.ContainsKey(name))
                            {
                                var baseCategory = categories[name];

                                if (baseCategory.RoleTexts.ContainsKey(this.RoleName.TypedValue))
                                {
                                    richTextItem.RichText.Text = baseCategory.RoleTexts[this.RoleName.TypedValue];
                                }
                            }
                        }
                        else if(i == 0 && this.SystemTexts.Count > 0) 
                        {
                            // The empty leading item gets the first system text.
                            richTextItem.RichText.SetSystemText(this.SystemTexts[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes trailing items whose names match Field.SpecialAnswers, assuming those answers
        /// sit at the end of the list in the same order. With 6 items and 2 special answers,
        /// startIndex is 4 and items 5 then 4 are checked; walking backward keeps the lower index
        /// valid after a removal. Nothing happens when the list is shorter than the special
        /// answers.
        /// </summary>
        public void HideSpecialAnswers()
        {
            if (Field != null && Field.SpecialAnswers.Count > 0)
            {
                var startIndex = this._richTextItems.Count - Field.SpecialAnswers.Count;
                if (startIndex >= 0)
                {
                    for (var sa = Field.SpecialAnswers.Count - 1; sa >= 0; sa--)
                    {
                        if (this._richTextItems[startIndex + sa].Name == Field.SpecialAnswers[sa])
                            this._richTextItems.RemoveAt(startIndex + sa);
                    }
                }
            }
        }

        #endregion

        #region RichTextItems

        /// <summary>
        /// Created in the constructor and only cleared or filled in place, so RichTextItems always
        /// hands out the same list.
        /// </summary>
        private List<RichTextItem> _richTextItems;

        /// <summary>
        /// Serialized as an XML array of RichTextItem elements, and only when it is non-empty.
        /// </summary>
        [XmlArrayItem(typeof(RichTextItem))]
        public List<RichTextItem> RichTextItems
        {
            get { return _richTextItems; }
        }

        public bool ShouldSerializeRichTextItems()
        {
            return this.RichTextItems.Count > 0;
        }

        #endregion

        #region Parse

        public override void Parse(Parser parser, bool allowExpressionFonts, bool parseCombinedFonts = false)
        {
            base.Parse(parser, allowExpressionFonts, parseCombinedFonts);

            // fonts stays null until the first unparsed item is met, so GetPropertyFontNames runs
            // at most once per call, and not at all when every item is already parsed;
            // isExpression comes from that same call.
            IEnumerable<string> fonts = null;
            bool isExpression = false;

            foreach (RichTextItem item in this.RichTextItems)
            {
                if (!item.RichText.IsParsed)
                {
                    //expensive to call so we do it only once
                    if (fonts == null)
                    {
                        fonts = GetPropertyFontNames(TextName, allowExpressionFonts, out isExpression, false, true);
                    }

                    // Unless expression fonts are allowed, items whose text font is an expression
                    // are skipped and stay unparsed.
                    if (allowExpressionFonts || !isExpression)
                    {
                        item.RichText.Parse(parser, fonts, HorizontalTextAlignment.TypedValue);
                    }

                }
            }

        }

        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            // Collects the base control's system texts first, then those used in each item's rich
            // text, into the shared list.
            base.AddSystemtexts(texts);

            foreach (var richtext in this.RichTextItems)
            {
                RichTextProperty.AddSystemtexts(texts, richtext.RichText);
            }
        }

        #endregion

        #region Simplify

        public override void Simplify()
        {
            // Simplifies the base control first, then each item's rich text.
            base.Simplify();
            foreach (var item in this.RichTextItems)
            {
                item.RichText.Simplify();
            }
        }

        #endregion

        #region private methods

        private string GetTextKey(string specialAnswer)
        {
            // Builds a special answer's system text key with the txt prefix, so an answer named
            // DontKnow gives txtDontKnow.
            return string.Format("txt{0}", specialAnswer);
        }

        #endregion
        #region Default Control Styleable Font

        /// <summary>
        /// Defines the default font for the control without inheriting any defaults from the renderprocess.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new Types.StyleableFontDefinition(false);
        }

        #endregion
    }


}
