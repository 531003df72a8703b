/*
 * Defines a text control that shows a question group's label, screen-reader text and tooltip,
 * bound to group data. InitProperties adds a TextSource property that defaults to Text and presets
 * both role names to "Question". The ShouldSerialize methods leave those defaults out of the XML.
 * Setting Definition resolves all three texts from the route item definition's role texts, falling
 * back on the group name, a system text or an expression. Setting DataObject afterwards fills in
 * only what is still empty, using the bound route item, or collapses the control when the data is
 * not a group.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// This class represents the GroupText control.
    /// </summary>
    public class GroupText : RouteItemText
    {
        #region Constants

        /// <summary>
        /// The name of the TextSource property.
        /// </summary>
        public const string TextSourceName = "TextSource";

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        protected override void InitProperties()
        {
            // The role-name properties set below are not declared in this class, so the base
            // properties are initialised first.
            base.InitProperties();
            // Defaults to Text, which makes the displayed text come from the role text, with the
            // group name as fallback. It cannot be styled or made conditional.
            AddProperty(TextSourceName, new Property<TextSource>(Layout.Types.TextSource.Text) { IsStyleable = false, IsConditionalValueAllowed = false });

            // Both role names are set explicitly to "Question". The ShouldSerialize overrides for
            // these properties skip writing this value back, so it acts as the control's default.
            ScreenReaderRoleName.SetTypedExplicit("Question");
            ToolTipRoleName.SetTypedExplicit("Question");
        }
        #endregion
        #region Typed Field Properties

        /// <summary>
        /// A value that indicates what property of the bound element should be the source of the text to display.
        /// </summary>
        [DescriptionAttribute("A value that indicates what property of the bound element should be the source of the text to display")]
        public Property<TextSource> TextSource
        {
            // Looks up the property registered in InitProperties. The `as` cast yields null if a
            // property of another type was registered under this name.
            get { return GetProperty(TextSourceName, true) as Property<TextSource>; }
        }

        /// <summary>
        /// The string serialization of the TextSource property.
        /// </summary>
        [XmlAttribute("TextSource")]
        public TextSource TextSourceProperty
        {
            get { return TextSource.TypedValue; }
            // Assigning from XML makes the value explicit, the same as setting it in code.
            set { TextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Determines if the TextSourceProperty should be serialized
        /// </summary>
        /// <returns>true if the explicit value should be serialized</returns>
        public virtual bool ShouldSerializeTextSourceProperty()
        {
            // The default Text is not written, so a missing attribute reads back as Text through
            // the property's default.
            return TextSource.TypedValue != Layout.Types.TextSource.Text;
        }
        #endregion

        #region Overridden ControlBase Properties and Methods

        /// <summary>
        /// The ControlKind of this control.
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.GroupText; }
        }

        /// <summary>
        /// Determines whether the RoleName property is read only.
        /// </summary>
        /// <returns>True if the RoleName property is read only.</returns>
        public override bool IsRoleNameReadOnly()
        {
            // Only the RoleText and Text sources read a role text, so only they let the role name
            // be edited. For example, with Name or Empty the role name is read-only.
            return TextSource.TypedValue != Layout.Types.TextSource.RoleText
                && TextSource.TypedValue != Layout.Types.TextSource.Text;
        }

        /// <summary>
        /// Determines if the ScreenReaderRoleNameProperty should be serialized
        /// </summary>
        /// <returns>true if the explicit value should be serialized</returns>
        public override bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            // Writes the value unless it is explicitly "Question", compared case-insensitively.
            // For example, an explicit "question" is omitted, while an explicit "Help" or a
            // non-explicit value is written.
            return !ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Question");
        }


        /// <summary>
        /// Determines if the ToolTipRoleNameProperty should be serialized
        /// </summary>
        /// <returns>true if the explicit value should be serialized</returns>
        public override bool ShouldSerializeToolTipRoleNameProperty()
        {
            // Same rule as the screen-reader role name, applied to the tooltip role name.
            return !ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Question");
        }



        #region Rendering

        #region RenderInformation

        /// <summary>
        /// The kind of data object this control binds to.
        /// </summary>
        public override DataKind DataKind
        {
            // The DataObject setter compares the incoming object's Kind against this value and
            // collapses the control on a mismatch.
            get { return DataKind.Group; }
        }

        /// <summary>
        /// Determines whether the given definition kind is supported by this control.
        /// </summary>
        /// <param name="kind">The kind of the object definition.</param>
        /// <returns>True if the kind is supported.</returns>
        public override bool Supports(ObjectDefinitionKind kind)
        {
            // Group-based definitions are accepted; every other kind is ignored by the Definition
            // setter.
            switch (kind)
            {
                case ObjectDefinitionKind.SectionGroup:
                case ObjectDefinitionKind.TableGroup:
                case ObjectDefinitionKind.Loop:
                case ObjectDefinitionKind.Grid:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines what is rendered, acts as the blue print.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                // A null or unsupported definition changes nothing, so texts from an earlier
                // definition stay in place.
                if (value != null && Supports(value.Kind))
                {
                    // reference of the definition to the control
                    RouteItemDefinition routeItemDefinition = value as RouteItemDefinition;
                    // Only route item definitions carry role texts. The group name for the
                    // reference is read through a GroupDefinition cast of the same value.
                    if (routeItemDefinition != null)
                    {
                        Reference = new GroupReference
                        {
                            GroupName = (value as GroupDefinition).Name
                        };
                        // refresh text information
                        int index = -1;
                        // index stays -1 for sources that do not read role texts, which sends them
                        // straight to the fallback below.
                        switch (TextSourceProperty)
                        {
                            case Layout.Types.TextSource.RoleText:
                            case Layout.Types.TextSource.Text:
                                index = routeItemDefinition.RoleTexts.IndexOf(GetRoleName());
                                break;
                        }
                        // A role text that matches the control's role name takes precedence over
                        // every fallback.
                        if (index >= 0)
                        {
                            // role text is defined for the role name
                            SetDefinedText(routeItemDefinition.RoleTexts[index]);
                        }
                        else
                        {
                            // With no matching role text, Name and Text show the group name and
                            // Empty clears the text. RoleText with no match leaves the text
                            // unchanged. For example, Text with no "Question" role text shows the
                            // group name.
                            switch (TextSourceProperty)
                            {
                                case Layout.Types.TextSource.Name:
                                case Layout.Types.TextSource.Text:
                                    Text.TypedValue.Text = GetName(routeItemDefinition);
                                    break;

                                case Layout.Types.TextSource.Empty:
                                    Text.TypedValue.Text = null;
                                    break;
                            }
                        }

                        // Cleared first so a value from an earlier definition cannot remain. A
                        // null here also tells the DataObject setter to resolve it later.
                        ScreenReaderTextDefinition = null;
                        index = -1;

                        // RoleTextOrName_Or_Expression is not in this list, so it always takes the
                        // fallback and gets the group name.
                        switch (ScreenReaderTextSource.TypedValue)
                        {
                            case TextRoleTextSource.RoleTextOrExpression:
                            case TextRoleTextSource.RoleTextOrName:
                            case TextRoleTextSource.RoleTextOrSystemText:
                            case TextRoleTextSource.RoleTextOrSystemTextOrExpression:
                                index = routeItemDefinition.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
                                break;
                        }
                        if (index >= 0)
                        {
                            BaseTextDefinition textDef = routeItemDefinition.RoleTexts[index];
                            if (textDef != null)
                            {
                                // Only a role text made of exactly one constant element is copied
                                // as plain text. Any other role text leaves the definition null
                                // for the DataObject setter to resolve.
                                if (textDef.Elements.Count == 1)
                                {
                                    ConstantTextDefinition constDef =
                                        textDef.Elements[0] as ConstantTextDefinition;
                                    if (constDef != null)
                                        ScreenReaderTextDefinition = constDef.Text;
                                }
                            }
                        }
                        else
                        {
                            // RoleTextOrSystemTextOrExpression has no case here and falls to
                            // default, leaving the text null when no role text matched.
                            switch (ScreenReaderTextSourceProperty)
                            {
                                case TextRoleTextSource.Empty:
                                    break;
                                case TextRoleTextSource.RoleTextOrName:
                                case TextRoleTextSource.RoleTextOrName_Or_Expression:
                                    ScreenReaderTextDefinition = GetName(routeItemDefinition);
                                    break;

                                case TextRoleTextSource.SystemText:
                                case TextRoleTextSource.RoleTextOrSystemText:
                                    // Only the key is stored now. The DataObject setter reads the
                                    // system text's Text when the control is bound.
                                    ScreenReaderSystemText = new SystemText();
                                    ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                                    break;

                                case TextRoleTextSource.Expression:
                                case TextRoleTextSource.RoleTextOrExpression:
                                    SetLiteralScreenReaderTextDefinition();
                                    break;
                                default:// nothing
                                    break;
                            }
                        }

                        // The tooltip follows the same steps as the screen-reader text, but uses
                        // the tooltip role name and key and wraps the results in RichText.
                        ToolTipDefinition = null;
                        index = -1;
                        switch (ToolTipTextSource.TypedValue)
                        {
                            case TextRoleTextSource.RoleTextOrExpression:
                            case TextRoleTextSource.RoleTextOrName:
                            case TextRoleTextSource.RoleTextOrSystemText:
                            case TextRoleTextSource.RoleTextOrSystemTextOrExpression:
                                index = routeItemDefinition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
                                break;
                        }
                        if (index >= 0)
                        {
                            BaseTextDefinition textDef = routeItemDefinition.RoleTexts[index];
                            if (textDef != null)
                            {
                                if (textDef.Elements.Count == 1)
                                {
                                    ConstantTextDefinition constDef =
                                        textDef.Elements[0] as ConstantTextDefinition;
                                    // A single constant element becomes a RichText tooltip;
                                    // anything else leaves the tooltip null for the DataObject
                                    // setter.
                                    if (constDef != null)
                                        ToolTipDefinition =
                                            new RichText(constDef.Text);
                                }
                            }
                        }
                        else
                        {
                            switch (ToolTipTextSourceProperty)
                            {
                                case TextRoleTextSource.Empty:
                                    break;
                                case TextRoleTextSource.RoleTextOrName: 
                                case TextRoleTextSource.RoleTextOrName_Or_Expression:
                                    ToolTipDefinition = new RichText(GetName(routeItemDefinition));
                                    break;

                                case TextRoleTextSource.SystemText: 
                                case TextRoleTextSource.RoleTextOrSystemText:
                                    // The key comes from ToolTipKey, which is separate from the
                                    // screen-reader key.
                                    ToolTipSystemText = new SystemText();
                                    ToolTipSystemText.Key = ToolTipKey.TypedValue;
                                    break;

                                case TextRoleTextSource.Expression:
                                case TextRoleTextSource.RoleTextOrExpression:
                                    SetLiteralToolTipDefinition();
                                    break;
                                default:// nothing
                                    break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region DataObject - Bind

        /// <summary>
        /// Refreshes state of this control from the bound data object.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                // A null object or one that is not Group data is rejected and the control is
                // collapsed instead.
                if (value != null && value.Kind == DataKind)
                {
                    _dataObject = value;

                    // bind the data
                    RouteItem routeItem = value as RouteItem;
                    // The text is filled only when the Definition setter left it empty and the
                    // source is not Empty, so a text resolved from the definition is kept.
                    if (Text.TypedValue.HasNoText && TextSourceProperty != Layout.Types.TextSource.Empty)
                    {
                        // Unlike the Definition setter, which calls GetRoleName(), this reads the
                        // role text keyed by RoleName.TypedValue directly.
                        string s = TextSourceProperty == Layout.Types.TextSource.Name ? GetName(routeItem) :
                            routeItem.GetRoleText(RoleName.TypedValue);
                        // The name is used only when the Text source finds no role-text key at
                        // all. For example, a "Question" key mapped to an empty string keeps the
                        // text empty, while a missing key shows the group name.
                        if (string.IsNullOrEmpty(s) && TextSourceProperty == Layout.Types.TextSource.Text &&
                            !routeItem.RoleTexts.ContainsKey(RoleName.TypedValue))
                        {
                            // the role text is empty so use the bind name.
                            s = GetName(routeItem);
                        }
                        Text.TypedValue.Text = s;
                    }

                    // Runs only if the Definition setter produced nothing. A system text prepared
                    // there takes priority over role texts and expressions.
                    if (ScreenReaderTextDefinition == null)
                    {
                        if (ScreenReaderSystemText != null)
                        {
                            ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                        }
                        else
                        {
                            TextRoleTextSource screenReaderTextSource = ScreenReaderTextSource.TypedValue;
                            if (screenReaderTextSource != TextRoleTextSource.Empty)
                            {
                                // A role text is used only when the source allows binding and the
                                // role text exists; otherwise GetScreenReaderText supplies the
                                // value.
                                if (IsBindable(screenReaderTextSource) && 
                                    routeItem.RoleTextExists(ScreenReaderRoleName.TypedValue))
                                {
                                    ScreenReaderTextDefinition = routeItem.GetRoleText(ScreenReaderRoleName.TypedValue);
                                }
                                else
                                {
                                    ScreenReaderTextDefinition = GetScreenReaderText();
                                }
                            }
                        }
                    }
                    // The tooltip follows the same order as the screen-reader text: system text
                    // first, then a bindable role text, then the expression.
                    if (ToolTipDefinition == null)
                    {
                        if (ToolTipSystemText != null)
                        {
                            ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                        }
                        else
                        {
                            TextRoleTextSource toolTipTextSource = ToolTipTextSource.TypedValue;
                            if (toolTipTextSource != TextRoleTextSource.Empty)
                            {
                                if (IsBindable(toolTipTextSource) &&
                                    routeItem.RoleTextExists(ToolTipRoleName.TypedValue))
                                {
                                    ToolTipDefinition = new RichText(routeItem.GetRoleText(ToolTipRoleName.TypedValue));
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
                    // Setting the value explicitly hides the control when the bound object is null
                    // or the wrong kind.
                    Visibility.SetTypedExplicit(Layout.Types.Visibility.Collapsed);
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region Overridden RouteItemControlBase properties and methods
        /// <summary>
        /// Gets the name of the font that should be used for the text of the
        /// RoleName based on the name of the property of this control.
        /// </summary>
        /// <param name="propertyName">The name of the property that maps to the
        /// RoleText property/source.</param>
        /// <returns>The name of the font or null if no explicit default should be used.</returns>
        public override string GetRoleTextFontName(string propertyName)
        {
            // Only the Text property gets special treatment, matched case-insensitively. Every
            // other property name is handled by the base class.
            if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
            {
                // The RoleName font applies only when the role name is editable, that is for the
                // RoleText or Text sources. Otherwise null means no explicit default font.
                if (!IsRoleNameReadOnly())
                {
                    bool ignored;
                    // The out flag from GetFontName is not needed here and is discarded.
                    return BaseControl.GetFontName(RoleName, false, out ignored);
                }
                return null;
            }
            
            return base.GetRoleTextFontName(propertyName);
        }
        #endregion
        #region Implementation
        /// <summary>
        /// Gets the default values for control specific style properties.
        /// </summary>
        /// <returns>The default StyleableFontDefinition values.</returns>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            // The control adds no style values of its own beyond a StyleableFontDefinition created
            // with false.
            return new StyleableFontDefinition(false);
        }

        #endregion
    }
}
