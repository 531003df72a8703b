/*
 * Drives a button bound to a parallel definition, whose text comes from the parallel's name or
 * from one of its role texts, as chosen by TextSource and RoleName. Definition resolves the text
 * from the definition's role text list, and DataObject later fills it from ParallelInfo only if it
 * is still empty. TextSource also decides which of SelectedName and RoleName are editable and
 * serialized.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

using System.ComponentModel.Design;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ParallelButton : TextRoleButton
    {
        /// <summary>
        /// TextSource is registered here with the button-specific enum, defaulting to Name, and the
        /// role defaults to the description role, stored as an explicit value.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(TextSourceName,
                        new Property<TextRoleButtonTextSource>(TextRoleButtonTextSource.Name)
                        {
                            IsStyleable = false,
                            IsConditionalValueAllowed = false
                        });


            RoleName.SetTypedExplicit(Constants.TextRoles.DescriptionRole);
        }

        #region properties

        [Description("A value that indicates what property of the bound element should be the source of the text to display")]
        public Property<TextRoleButtonTextSource> TextSource
        {
            get { return GetProperty(TextSourceName) as Property<TextRoleButtonTextSource>; }
        }

        [XmlAttribute("TextSource")]
        public TextRoleButtonTextSource TextSourceProperty
        {
            get { return TextSource.TypedValue; }
            set { TextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Name is the default, so it is omitted from the XML.
        /// </summary>
        public virtual bool ShouldSerializeTextSourceProperty()
        {
            return TextSource.TypedValue != TextRoleButtonTextSource.Name;
        }


        #endregion properties
        /// <summary>
        /// SelectedName, which picks the local or display name, matters only for the sources that
        /// can show a name: Name and SelectedItemName.
        /// </summary>
        public override bool IsSelectedNameReadOnly()
        {
            return TextSource.TypedValue != TextRoleButtonTextSource.Name && TextSource.TypedValue != TextRoleButtonTextSource.SelectedItemName;
        }

        /// <summary>
        /// RoleName is written only when it is editable and differs from Description, compared
        /// case-insensitively, so the default role is left out.
        /// </summary>
        public override bool ShouldSerializeRoleNameProperty()
        {
            return !IsRoleNameReadOnly() && !StringComparer.OrdinalIgnoreCase.Equals(RoleNameProperty, "Description");
        }

        /// <summary>
        /// The role matters only for sources that read role texts: Text and SelectedItemName.
        /// </summary>
        public override bool IsRoleNameReadOnly()
        {
            return TextSource.TypedValue != TextRoleButtonTextSource.Text && TextSource.TypedValue != TextRoleButtonTextSource.SelectedItemName;
        }

        #region Definition

        public override DataKind DataKind
        {
            get { return DataKind.ParallelInfo; }
        }

        public override bool Supports(ObjectDefinitionKind kind)
        {
            return kind == ObjectDefinitionKind.Parallel;
        }

        public override ObjectDefinition Definition
        {
            set
            {
                // Base handling runs first; this override then sets the parallel reference and the
                // text.
                base.Definition = value;

                if (value != null && Supports(value.Kind))
                {
                    ParallelDefinition parallelDefinition = value as ParallelDefinition;

                    Reference = new ParallelReference { ParallelName = parallelDefinition.Name };
                    if (TextSourceProperty != TextRoleButtonTextSource.None)
                    {
                        // An index of -1 forces the name path for the Name source; other sources
                        // look up the role's position in RoleTexts. For example, SelectedItemName
                        // with a role missing from RoleTexts gives -1 and falls back to the name,
                        // while Text with the same missing role clears the text.
                        int index = TextSourceProperty == TextRoleButtonTextSource.Name ? -1 : parallelDefinition.RoleTexts.IndexOf(GetRoleName());
                        
                        if (index >= 0)
                        {
                            SetDefinedText(parallelDefinition.RoleTexts[index]);
                        }
                        else if (TextSourceProperty != TextRoleButtonTextSource.Text)
                        {
                            Text.TypedValue.Text = GetName(parallelDefinition);
                        }
                        else
                        {
                            Text.TypedValue.Text = null;
                        }
                    }
                    else
                    {
                        // The None source clears the text.
                        Text.TypedValue.Text = null;
                    }

                }
            }
        }

        /// <summary>
        /// LocalName selects the local name; any other SelectedName value gives the display name.
        /// </summary>
        protected string GetName(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ParallelDefinition item)
        {
            switch (SelectedNameProperty)
            {
                case DisplayName.LocalName:
                    return item.LocalName;
                default:
                    return item.DisplayName;
            }
        }

        /// <summary>
        /// Same rule, applied to runtime ParallelInfo data.
        /// </summary>
        protected string GetName(PritaNor.Blaise.Layout.RenderInformation.ParallelInfo parallelInfo)
        {
            switch (SelectedNameProperty)
            {
                case DisplayName.LocalName:
                    return parallelInfo.LocalName;
                default:
                    return parallelInfo.DisplayName;
            }
        }

        #endregion Definition

        /// <summary>
        /// Acts only on data objects whose kind is ParallelInfo, and keeps the object in
        /// _dataObject.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                base.DataObject = value;

                if( value != null && value.Kind == DataKind)
                {
                    _dataObject = value;
                    ParallelInfo parallelInfo = value as ParallelInfo;

                    // Text already set, for example from a role text by Definition, is kept; only
                    // empty text is filled from the runtime data.
                    if (Text.TypedValue.HasNoText && TextSourceProperty != TextRoleButtonTextSource.None)
                    {
                        
                        string text = TextSourceProperty == TextRoleButtonTextSource.Name ? GetName(parallelInfo) : parallelInfo.GetRoleText(RoleName.TypedValue);
                        // SelectedItemName falls back to the name only when the role is absent
                        // from RoleTexts, so a role that is present with empty text stays empty;
                        // the Text source has no fallback.
                        if (string.IsNullOrEmpty(text) && TextSourceProperty == TextRoleButtonTextSource.SelectedItemName && !parallelInfo.RoleTexts.ContainsKey(RoleName.TypedValue))
                        {
                            text = GetName(parallelInfo);
                        }

                        Text.TypedValue.Text = text;
                    }
                }
            }
        }

        public override ControlKind Kind
        {
            get { return ControlKind.ParallelButton; }
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
