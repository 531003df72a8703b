/*
 * Radio-button category control that hides Background from the property grid and defaults both
 * role names to "Category". It resolves screen reader and tooltip text in two stages. The
 * Definition setter fills them from a matching single-constant role text, the definition name, a
 * system text key or a literal. The DataObject setter then fills whichever is still null from that
 * system text, the live category's role text or an expression. Because DataObject only fills
 * nulls, a Definition assigned first takes precedence.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CategoryRadioButton : CategoryControl
    {
        protected override void InitProperties()
        {
            base.InitProperties();

            // Explicit defaults that the serialization overrides below treat as unchanged, so a
            // fresh control writes no role name attributes.
            ScreenReaderRoleName.SetTypedExplicit("Category");
            ToolTipRoleName.SetTypedExplicit("Category");
        }
        protected override Property CreateProperty(string name)
        {
            Property property = base.CreateProperty(name);

            if (name == BackgroundName)
            {
                // The Background property is still created; it is only hidden from the property
                // grid.
                property.ShowInPropertyGrid = false;
            }

            return property;
        }

        public override ControlKind Kind
        {
            get { return ControlKind.CategoryRadioButton; }
        }

        public override bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            // Written when editable and either not explicitly set or set to something other than
            // "Category", ignoring case. Example: an explicit "category" is skipped, while "Label"
            // is written.
            return !IsScreenReaderRoleNameReadOnly()
                   && (!ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ScreenReaderRoleNameProperty, "Category"));
        }

        public override bool ShouldSerializeToolTipRoleNameProperty()
        {
            return !IsToolTipRoleNameReadOnly()
                   && (!ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(ToolTipRoleNameProperty, "Category"));
        }

        public override ObjectDefinition Definition
        {
            set
            {
                base.Definition = value; // Do this first, because it initializes the Reference

                if (value != null && Supports(value.Kind))
                {
                    ICategoryDefinition definition = (value as ICategoryDefinition);

                    // Cleared so a text from an earlier definition cannot survive, and so the
                    // DataObject setter can fill it if nothing below does.
                    ScreenReaderTextDefinition = null;
                    int roleTextIndex = -1;

                    // Only sources with an editable role name look the role text up by name. The
                    // others keep index -1 and go straight to the fallback switch.
                    switch (ScreenReaderTextSource.TypedValue)
                    {
                        case TextRoleTextSource.ObjectDefinition:
                        case TextRoleTextSource.RoleTextLiteral:
                        case TextRoleTextSource.RoleTextExpression:
                        case TextRoleTextSource.Literal:
                            roleTextIndex = definition.RoleTexts.IndexOf(ScreenReaderRoleName.TypedValue);
                            break;
                    }

                    if (roleTextIndex >= 0)
                    {
                        var roleText = definition.RoleTexts[roleTextIndex];

                        // A matching role text is used only when it holds exactly one element and
                        // that element is a ConstantTextDefinition. Otherwise the text stays null
                        // here, and the fallback switch is not reached.
                        if (roleText != null && roleText.Elements.Count == 1)
                        {
                            var type = roleText.Elements[0] as ConstantTextDefinition;

                            if (type != null)
                                ScreenReaderTextDefinition = type.Text;
                        }
                    }
                    else
                    {
                        // ObjectDefinition and Name take the definition name. Variable and
                        // RoleTextLiteral create a SystemText holding only the key, whose Text the
                        // DataObject setter reads later. SystemText and RoleTextExpression use the
                        // literal. Literal and None leave the text null.
                        switch (ScreenReaderTextSourceProperty)
                        {
                            case TextRoleTextSource.ObjectDefinition:
                            case TextRoleTextSource.Name:
                                ScreenReaderTextDefinition = definition.Name;
                                break;

                            case TextRoleTextSource.Variable:
                            case TextRoleTextSource.RoleTextLiteral:
                                ScreenReaderSystemText = new SystemText();
                                ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                                break;

                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.RoleTextExpression:
                                SetLiteralScreenReaderTextDefinition();
                                break;
                        }
                    }

                    // The tooltip goes through the same steps as the screen reader text, except
                    // that constant text and names are wrapped in RichText.
                    ToolTipDefinition = null;
                    roleTextIndex = -1;

                    switch (ToolTipTextSource.TypedValue)
                    {
                        case TextRoleTextSource.ObjectDefinition:
                        case TextRoleTextSource.RoleTextLiteral:
                        case TextRoleTextSource.RoleTextExpression:
                        case TextRoleTextSource.Literal:
                            roleTextIndex = definition.RoleTexts.IndexOf(ToolTipRoleName.TypedValue);
                            break;
                    }

                    if (roleTextIndex >= 0)
                    {
                        var roleText = definition.RoleTexts[roleTextIndex];

                        if (roleText != null && roleText.Elements.Count == 1)
                        {
                            var type = roleText.Elements[0] as ConstantTextDefinition;

                            if (type != null)
                                ToolTipDefinition = new RichText(type.Text);
                        }
                    }
                    else
                    {
                        switch (ToolTipTextSourceProperty)
                        {
                            case TextRoleTextSource.ObjectDefinition:
                            case TextRoleTextSource.Name:
                                ToolTipDefinition = new RichText(definition.Name);
                                break;

                            case TextRoleTextSource.Variable:
                            case TextRoleTextSource.RoleTextLiteral:
                                ToolTipSystemText = new SystemText();
                                ToolTipSystemText.Key = ToolTipKey.TypedValue;
                                break;

                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.RoleTextExpression:
                                SetLiteralToolTipDefinition();
                                break;
                        }
                    }
                }
            }
        }

        public override IDataObject DataObject
        {
            set
            {
                // The base setter runs first so that Category holds the new value before it is
                // read below.
                base.DataObject = value;

                if (value != null && value.Kind == DataKind)
                {
                    // Only a text the Definition setter left unset is filled. A pending system
                    // text is preferred, and a None source leaves it null.
                    if (ScreenReaderTextDefinition == null)
                    {
                        if (ScreenReaderSystemText != null)
                        {
                            ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                        }
                        else if (ScreenReaderTextSource.TypedValue != TextRoleTextSource.None)
                        {
                            // When the source is bindable, the category's own role text is used if
                            // it has one by that name. Otherwise the text comes from
                            // GetScreenReaderText.
                            if (IsBindable(ScreenReaderTextSource.TypedValue) && Category.RoleTextExists(ScreenReaderRoleName.TypedValue))
                            {
                                ScreenReaderTextDefinition = Category.GetRoleText(ScreenReaderRoleName.TypedValue);
                            }
                            else
                            {
                                ScreenReaderTextDefinition = GetScreenReaderText();
                            }
                        }
                    }

                    if (ToolTipDefinition == null)
                    {
                        if (ToolTipSystemText != null)
                        {
                            ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                        }
                        else if (ToolTipTextSource.TypedValue != TextRoleTextSource.None)
                        {
                            // Same order as the screen reader text. A missing or unbindable role
                            // text falls back to the expression-based tooltip.
                            if (IsBindable(ToolTipTextSource.TypedValue) && Category.RoleTextExists(ToolTipRoleName.TypedValue))
                            {
                                ToolTipDefinition = new RichText(Category.GetRoleText(ToolTipRoleName.TypedValue));
                            }
                            else
                            {
                                SetToolTipDefinitionFromExpression();
                            }
                        }
                    }
                }
            }
        }

        #region Default control style definition

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            // Returns a new instance on each call.
            return new StyleableFontDefinition(false);
        }

        #endregion
    }
}
