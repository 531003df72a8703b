/*
 * Shows either a role text or the name of a datamodel, and fills in screen reader and tooltip
 * texts from the same source. Assigning a Definition resolves texts from the datamodel
 * definition's role texts, with fallbacks chosen by each text source setting. Assigning a
 * DataObject then fills only what is still empty or null, so values set through Definition are
 * kept. The defaults set in InitProperties (centered, top-aligned, stretched, role names "Title")
 * are the values that the ShouldSerialize overrides treat as unchanged and leave out of the
 * serialized form.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
    using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.TextMarkup;
    using PritaNor.Blaise.Layout.Types;

    /// <summary>
    /// <see cref="DatamodelText"/> is a <see cref="TextRoleTextControl"/> that displays the datamodel name or a textbuilder with text
    /// from the Datamodel, depending on the bound role name.
    /// </summary>
    public class DatamodelText : TextRoleTextControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DatamodelText"/>.
        /// </summary>
        public DatamodelText()
        {
        }

        /// <summary>
        /// Initializes the properties of <see cref="DatamodelText"/>.
        /// </summary>
        protected override void InitProperties()
        {
            // The base runs first so these explicit values replace whatever it set; each one must
            // stay in step with the default that its matching ShouldSerialize override checks.
            base.InitProperties();
            this.HorizontalTextAlignment.SetTypedExplicit(PritaNor.Blaise.Layout.Types.HorizontalAlignment.Center);
            this.VerticalTextAlignment.SetTypedExplicit(PritaNor.Blaise.Layout.Types.VerticalAlignment.Top);
            this.Width.SetTypedExplicit(PritaNor.Blaise.Layout.Types.Unit.Stretch());
            // All three role names default to "Title"; the role name predicates below compare
            // against this string ignoring case.
            this.RoleName.SetTypedExplicit("Title");
            this.ScreenReaderRoleName.SetTypedExplicit("Title");
            this.ToolTipRoleName.SetTypedExplicit("Title");
        }

        /// <summary>
        /// Gets the kind of this object.
        /// </summary>
        public override PritaNor.Blaise.Layout.Controls.ControlKind Kind
        {
            get { return ControlKind.DatamodelText; }
        }

        /// <summary>
        /// Gets the kind of data bound on an instance of this type (if any).
        /// </summary>
        public override DataKind DataKind
        {
            // The bound data kind is fixed for this type, which is why ShouldSerializeDataKind
            // never writes it.
            get { return DataKind.Datamodel; }
        }

        /// <summary>
        /// DataKind is not serialized, because it is always the same for this type.
        /// </summary>
        public override bool ShouldSerializeDataKind()
        {
            return false;
        }

        /// <summary>
        /// Gets whether the kind of object definition is supported.
        /// </summary>
        /// <param name="kind">The kind of object definition.</param>
        public override bool Supports(ObjectDefinitionKind kind)
        {
            // Only datamodel definitions are accepted; the Definition setter ignores any other
            // kind.
            return kind == ObjectDefinitionKind.Datamodel;
        }

        /// <summary>
        /// Sets the definition.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                // A null definition or one of another kind leaves every text untouched, because
                // there is no else branch here.
                if (value != null && this.Supports(value.Kind))
                {
                    // The Kind check above is what this cast relies on to get a
                    // DatamodelDefinition.
                    DatamodelDefinition datamodelDefinition = value as DatamodelDefinition;

                    // The display text comes from the role text named by RoleName when the
                    // datamodel has one; otherwise the datamodel's own name is shown. For example,
                    // with RoleName "Title" and no Title role text, the control displays the
                    // datamodel name.
                    int roleTextIndex = datamodelDefinition.RoleTexts.IndexOf(this.RoleName.TypedValue);
                    if (roleTextIndex >= 0)
                    {
                        this.SetDefinedText(datamodelDefinition.RoleTexts[roleTextIndex]);
                    }
                    else
                    {
                        this.Text.TypedValue.Text = datamodelDefinition.Name;
                    }

                    // Both are reset so that a screen reader text from an earlier definition does
                    // not survive. The index -1 means no role text was found, which sends sources
                    // that never look up a role text into the fallback branch.
                    this.ScreenReaderTextDefinition = null;
                    roleTextIndex = -1;

                    // Only the four role-text-based sources search the role texts. Every other
                    // source keeps -1 and goes straight to its fallback.
                    switch (this.ScreenReaderTextSource.TypedValue)
                    {
                        case TextRoleTextSource.RoleText:
                        case TextRoleTextSource.RoleTextWithObjectNameFallback:
                        case TextRoleTextSource.RoleTextWithSystemTextFallback:
                        case TextRoleTextSource.RoleTextWithFixedTextFallback:
                            roleTextIndex = datamodelDefinition.RoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
                            break;
                        default:
                            break;
                    }

                    // Check if there is a matching role text on the Datamodel
                    if (roleTextIndex >= 0)
                    {
                        BaseTextDefinition roleText = datamodelDefinition.RoleTexts[roleTextIndex];

                        // A matching role text is used only when it has exactly one element and
                        // that element is constant text. Any other shape leaves
                        // ScreenReaderTextDefinition null, and the fallback below does not run, so
                        // the DataObject setter fills it later.
                        if (roleText != null && roleText.Elements.Count == 1)
                        {
                            ConstantTextDefinition constantTextDefinition = roleText.Elements[0] as ConstantTextDefinition;

                            if (constantTextDefinition != null)
                            {
                                this.ScreenReaderTextDefinition = constantTextDefinition.Text;
                            }
                        }
                    }
                    else
                    {
                        // This branch runs when no role text matched. For example,
                        // RoleTextWithObjectNameFallback with no matching role name gives the
                        // datamodel name. RoleText and Inherit match no case and leave the
                        // definition null.
                        switch (this.ScreenReaderTextSourceProperty)
                        {
                            case TextRoleTextSource.ObjectName:
                            case TextRoleTextSource.RoleTextWithObjectNameFallback:
                                this.ScreenReaderTextDefinition = datamodelDefinition.Name;
                                break;
                            case TextRoleTextSource.FixedText:
                            case TextRoleTextSource.RoleTextWithFixedTextFallback:
                                this.SetLiteralScreenReaderTextDefinition();
                                break;
                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.RoleTextWithSystemTextFallback:
                                // Only the key is stored here. The DataObject setter later reads
                                // the system text's Text into ScreenReaderTextDefinition.
                                this.ScreenReaderSystemText = new SystemText();
                                this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
                                break;
                        }
                    }

                    // The tooltip is resolved the same way as the screen reader text, except that
                    // constant and name results are wrapped in RichText.
                    this.ToolTipDefinition = null;
                    roleTextIndex = -1;

                    switch (this.ToolTipTextSource.TypedValue)
                    {
                        case TextRoleTextSource.RoleText:
                        case TextRoleTextSource.RoleTextWithObjectNameFallback:
                        case TextRoleTextSource.RoleTextWithSystemTextFallback:
                        case TextRoleTextSource.RoleTextWithFixedTextFallback:
                            roleTextIndex = datamodelDefinition.RoleTexts.IndexOf(this.ToolTipRoleName.TypedValue);
                            break;
                        default:
                            break;
                    }

                    if (roleTextIndex >= 0)
                    {
                        BaseTextDefinition roleText = datamodelDefinition.RoleTexts[roleTextIndex];

                        if (roleText != null && roleText.Elements.Count == 1)
                        {
                            ConstantTextDefinition constantTextDefinition = roleText.Elements[0] as ConstantTextDefinition;

                            if (constantTextDefinition != null)
                            {
                                this.ToolTipDefinition = new RichText(constantTextDefinition.Text);
                            }
                        }
                    }
                    else
                    {
                        switch (this.ToolTipTextSourceProperty)
                        {
                            // With no matching role text, these two sources leave the tooltip null
                            // for the DataObject setter to handle.
                            case TextRoleTextSource.Inherit:
                            case TextRoleTextSource.RoleText:
                                break;
                            case TextRoleTextSource.ObjectName:
                            case TextRoleTextSource.RoleTextWithObjectNameFallback:
                                this.ToolTipDefinition = new RichText(datamodelDefinition.Name);
                                break;
                            case TextRoleTextSource.FixedText:
                            case TextRoleTextSource.RoleTextWithFixedTextFallback:
                                this.SetLiteralToolTipDefinition();
                                break;
                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.RoleTextWithSystemTextFallback:
                                // As with the screen reader, only the key is stored; the text is
                                // read when a data object is bound.
                                this.ToolTipSystemText = new SystemText();
                                this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the data object.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                // The base setter runs before any check, so the object is bound even when it is of
                // the wrong kind.
                base.DataObject = value;

                // A null object or one of another data kind hides the control and changes no
                // texts.
                if (value != null && value.Kind == this.DataKind)
                {
                    Datamodel datamodel = value as Datamodel;

                    // Text resolved earlier through Definition is kept; the datamodel's role text
                    // is used only when no text is set yet.
                    if (this.Text.TypedValue.HasNoText)
                    {
                        string text = datamodel.GetRoleText(this.RoleName.TypedValue);

                        this.Text.TypedValue.Text = text;
                    }

                    // The screen reader text is filled only if Definition left it null. Precedence
                    // runs from a pending system text, to the datamodel's role text when the
                    // source is bindable and that role exists, to GetScreenReaderText. Inherit
                    // leaves it null.
                    if (this.ScreenReaderTextDefinition == null)
                    {
                        if (this.ScreenReaderSystemText != null)
                        {
                            this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                        }
                        else if (this.ScreenReaderTextSource.TypedValue != TextRoleTextSource.Inherit)
                        {
                            if (this.IsBindable(this.ScreenReaderTextSource.TypedValue) && datamodel.RoleTextExists(this.ScreenReaderRoleName.TypedValue))
                            {
                                this.ScreenReaderTextDefinition = datamodel.GetRoleText(this.ScreenReaderRoleName.TypedValue);
                            }
                            else
                            {
                                this.ScreenReaderTextDefinition = this.GetScreenReaderText();
                            }
                        }
                    }

                    // This follows the same precedence as the screen reader text. The final
                    // fallback is the ToolTipText property's own value instead of a computed text.
                    if (this.ToolTipDefinition == null)
                    {
                        if (this.ToolTipSystemText != null)
                        {
                            this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
                        }
                        else if (this.ToolTipTextSource.TypedValue != TextRoleTextSource.Inherit)
                        {
                            if (this.IsBindable(this.ToolTipTextSource.TypedValue) && datamodel.RoleTextExists(this.ToolTipRoleName.TypedValue))
                            {
                                this.ToolTipDefinition = new RichText(datamodel.GetRoleText(this.ToolTipRoleName.TypedValue));
                            }
                            else
                            {
                                this.ToolTipDefinition = this.ToolTipText.TypedValue;
                            }
                        }
                    }
                }
                else
                {
                    // The control collapses when no datamodel is bound, so the element is not
                    // rendered.
                    this.Visibility.SetTypedExplicit(PritaNor.Blaise.Layout.Types.Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// ShouldSerialize predicate for the Width property
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public override bool ShouldSerializeWidthProperty()
        {
            // A plain, unstyled width is written only when it differs from the Stretch default. A
            // styled or non-simple width is always written.
            if (this.Width.HasSimpleValue && !this.Width.UseStyle && !this.Width.UseControlStyle)
            {
                return this.Width.TypedValue.UnitType != UnitType.Stretch;
            }

            return true;
        }

        /// <summary>
        /// ShouldSerialize predicate for the HorizontalAlignment property.
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public override bool ShouldSerializeHorizontalTextAlignmentProperty()
        {
            // A conditional alignment is always written, and a styled one only when it names a
            // style key. A plain alignment is written only when it differs from the Center default
            // set in InitProperties.
            Property<HorizontalAlignment> horizontalAlignmentProperty = this.HorizontalTextAlignment;
            if (horizontalAlignmentProperty.UseConditionalValue)
            {
                // horizontal alignment is a conditional property
                return true;
            }

            if (horizontalAlignmentProperty.UseStyle)
            {
                // horizontal alignment is a data element property that is overridden by a style
                return !string.IsNullOrEmpty(horizontalAlignmentProperty.StyleKey);
            }

            return horizontalAlignmentProperty.TypedValue != Types.HorizontalAlignment.Center;
        }

        /// <summary>
        /// ShouldSerialize predicate for the VerticalAlignment property
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public override bool ShouldSerializeVerticalTextAlignmentProperty()
        {
            // This follows the same rule as horizontal alignment, with Top as the default that is
            // not written.
            Property<VerticalAlignment> verticalAlignmentProperty = this.VerticalTextAlignment;
            if (verticalAlignmentProperty.UseConditionalValue)
            {
                // vertical alignment is a conditional property
                return true;
            }

            if (verticalAlignmentProperty.UseStyle)
            {
                // vertical alignment is a data element property that is overridden by a style
                return !string.IsNullOrEmpty(verticalAlignmentProperty.StyleKey);
            }

            return verticalAlignmentProperty.TypedValue != Types.VerticalAlignment.Top;
        }

        /// <summary>
        /// ShouldSerialize predicate for the RoleName property
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public override bool ShouldSerializeRoleNameProperty()
        {
            // The role name is left out only when it is explicit and equals "Title" ignoring case.
            // For example, an explicit "title" is not written, but an inherited or styled value
            // always is.
            return !this.RoleName.UseExplicit || !System.StringComparer.OrdinalIgnoreCase.Equals(this.RoleNameProperty, "Title");
        }

        /// <summary>
        /// ShouldSerialize predicate for the ScreenReaderRoleName property
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public override bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            // A read-only screen reader role name is never written. Otherwise the same "Title"
            // rule as RoleName applies.
            return !this.IsScreenReaderRoleNameReadOnly() && (!this.ScreenReaderRoleName.UseExplicit
                    || !System.StringComparer.OrdinalIgnoreCase.Equals(
                        this.ScreenReaderRoleNameProperty,
                        "Title"));
        }

        /// <summary>
        /// ShouldSerialize predicate for the ToolTipRoleName property
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public override bool ShouldSerializeToolTipRoleNameProperty()
        {
            // The tooltip role name follows the same read-only and "Title" rules as the screen
            // reader role name.
            return !this.IsToolTipRoleNameReadOnly() && (!this.ToolTipRoleName.UseExplicit
                    || !System.StringComparer.OrdinalIgnoreCase.Equals(
                        this.ToolTipRoleNameProperty,
                        "Title"));
        }

        /// <summary>
        /// Gets the default font definition of a style that is shared between multiple controls.
        /// </summary>
        /// <returns>The default font definition.</returns>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            // The shared font definition sets only bold and size 20 explicitly and leaves its
            // other font settings untouched.
            var styleableFontDefinition = new StyleableFontDefinition(false);
            styleableFontDefinition.Bold.SetTypedExplicit(true);
            styleableFontDefinition.Size.SetTypedExplicit(20);
            return styleableFontDefinition;
        }
    }
}
