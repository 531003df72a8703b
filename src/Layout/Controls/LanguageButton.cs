/*
 * Drives a button bound to a language definition: design-time properties choose where its text,
 * screen reader text and tooltip come from, and setting Definition resolves those choices against
 * a LanguageInfo. Sources drawn from system texts cannot be resolved there, so Definition creates
 * SystemText objects keyed by the configured keys, and the DataObject setter later copies their
 * text into the control. TextSource also decides which of Key and Text are editable and whether
 * Key is written to XML.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

using System.ComponentModel.Design;

namespace PritaNor.Blaise.Layout.Controls
{
    public class LanguageButton : BindableButton
    {
        public const string TextSourceName = "TextSource";
        public const string KeyName = "Key";

        private LanguageInfo _languageInfo;

        /// <summary>
        /// Base properties are created first because the last line changes Text, which must already
        /// exist; both new properties reject styles and conditional values, and Key may stay empty.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(TextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.Name) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(KeyName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.SystemTextEditorName });
            Text.ShowInPropertyGrid = true;
        }

        #region properties

        [Description("A value that indicates what property of the bound element should be the source of the text to display")]
        public Property<TextRoleTextSource> TextSource
        {
            get { return GetProperty(TextSourceName) as Property<TextRoleTextSource>; }
        }

        /// <summary>
        /// XML bridge for TextSource; reads and writes go through the typed property, so a loaded
        /// value counts as explicitly set.
        /// </summary>
        [XmlAttribute(AttributeName = "TextSource")]
        public TextRoleTextSource TextSourceProperty
        {
            get { return TextSource.TypedValue; }
            set { TextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Name is the default given in InitProperties, so it is left out of the XML and restored
        /// on load.
        /// </summary>
        public virtual bool ShouldSerializeTextSourceProperty()
        {
            return TextSource.TypedValue != TextRoleTextSource.Name;
        }

        [Description("The Key refers to a text identifier of a user defined translatable text")]
        public Property<string> Key
        {
            get { return GetProperty(KeyName) as Property<string>; }
        }

        [XmlAttribute(AttributeName = "Key")]
        public string KeyProperty
        {
            get { return Key.TypedValue; }
            set { Key.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Key is written only when the current source makes it editable and it is not empty, so a
        /// key left over from an earlier source choice is dropped.
        /// </summary>
        public bool ShouldSerializeKeyProperty()
        {
            return !IsKeyReadOnly() && !string.IsNullOrEmpty(Key.TypedValue);
        }

        public string GetKey()
        {
            return Key.TypedValue;
        }

        /// <summary>
        /// Key is editable only for SystemText and LanguageSystemText, the sources whose text is
        /// looked up by key; every other source makes it read-only.
        /// </summary>
        public virtual bool IsKeyReadOnly()
        {
            switch (TextSource.TypedValue)
            {
                case TextRoleTextSource.SystemText:
                case TextRoleTextSource.LanguageSystemText:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Only UserDefined and LanguageUserDefined leave Text editable; every other source makes
        /// it read-only.
        /// </summary>
        public bool IsTextReadOnly()
        {
            switch (TextSource.TypedValue)
            {
                case TextRoleTextSource.UserDefined:
                case TextRoleTextSource.LanguageUserDefined:
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Created by the Definition setter for system text sources and read by the DataObject
        /// setter; it is written as an element only when present.
        /// </summary>
        [XmlElement]
        public SystemText SystemText { get; set; }

        public bool ShouldSerializeSystemText()
        {
            return SystemText != null;
        }

        /// <summary>
        /// Appends this button's own system text after the base class's texts, and skips it when
        /// none exists.
        /// </summary>
        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            base.AddSystemtexts(texts);

            if (SystemText != null)
            {
                texts.Add(SystemText);
            }
        }

        #endregion properties

        #region Definition

        /// <summary>
        /// Null or non-language definitions are ignored and all state stays unchanged. Otherwise
        /// the setter rebuilds the reference and the three texts, and first clears SystemText,
        /// ScreenReaderTextDefinition and ToolTipDefinition so results from a previous definition
        /// do not linger.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                if (value != null && Supports(value.Kind))
                {
                    _languageInfo = value as LanguageInfo;
                    Reference = new LanguageReference { LanguageName = _languageInfo.Name };
                    SystemText = null;


                    string definedText = null;

                    // Description-like sources take the language description; None blanks the text
                    // at once.
                    switch (TextSource.TypedValue)
                    {
                        case TextRoleTextSource.Description:
                        case TextRoleTextSource.LocalDescription:
                        case TextRoleTextSource.LanguageDescription:
                        case TextRoleTextSource.LanguageLocalDescription:
                            definedText = _languageInfo.Description;
                            break;
                        case TextRoleTextSource.None:
                            Text.TypedValue.Text = string.Empty;
                            break;
                    }

                    // Runs only when no description was found: Name and LocalName both resolve to
                    // the language name, and system text sources create a SystemText whose text is
                    // filled in later. A description source with an empty description matches
                    // nothing here and leaves Text as it was.
                    if (string.IsNullOrEmpty(definedText))
                    {
                        switch (TextSource.TypedValue)
                        {

                            case TextRoleTextSource.LocalName:
                            case TextRoleTextSource.Name:
                                definedText = _languageInfo.Name;
                                break;
                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.LanguageSystemText:
                                // Without a key no SystemText is created, so Text keeps its
                                // current value.
                                if (!string.IsNullOrEmpty(Key.TypedValue))
                                {
                                    SystemText = new SystemText();
                                    SystemText.Key = Key.TypedValue;
                                }
                                break;
                        }
                    }

                    // Text is overwritten only with a non-empty result, so user-defined and system
                    // text sources keep the current value at this point.
                    if (!string.IsNullOrEmpty(definedText))
                    {
                        Text.TypedValue.Text = definedText;
                    }



                    ScreenReaderTextDefinition = null;
                    string definedScreenReaderText = null;

                    // Screen reader text follows the same pattern as Text: a non-empty language
                    // description wins; otherwise the source picks a name, a system text key or
                    // the literal screen reader text.
                    switch (ScreenReaderTextSource.TypedValue)
                    {
                        case TextRoleTextSource.Description:
                        case TextRoleTextSource.LocalDescription:
                        case TextRoleTextSource.LanguageDescription:
                        case TextRoleTextSource.LanguageLocalDescription:
                            definedScreenReaderText = _languageInfo.Description;
                            break;
                    }

                    if (!string.IsNullOrEmpty(definedScreenReaderText))
                    {
                        ScreenReaderTextDefinition = definedScreenReaderText;
                    }
                    else
                    {
                        switch (ScreenReaderTextSourceProperty)
                        {
                            case TextRoleTextSource.LocalName:
                            case TextRoleTextSource.Name:
                                // The name comes from the definition through IName, so nothing is
                                // set if the definition does not implement IName.
                                var screenReaderName = value as IName;
                                if (screenReaderName != null)
                                {
                                    ScreenReaderTextDefinition = screenReaderName.Name;
                                }
                                break;
                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.LanguageSystemText:
                                // Unlike Text, a screen reader system text is created even when
                                // its key is empty; its text is copied in by DataObject.
                                ScreenReaderSystemText = new SystemText();
                                ScreenReaderSystemText.Key = ScreenReaderTextKey.TypedValue;
                                break;
                            case TextRoleTextSource.UserDefined:
                            case TextRoleTextSource.LanguageUserDefined:
                                SetLiteralScreenReaderTextDefinition();
                                break;
                        }
                    }

                    ToolTipDefinition = null;
                    string definedToolTip = null;

                    // Tooltip resolution repeats the screen reader steps and wraps each resolved
                    // string in RichText.
                    switch (ToolTipTextSource.TypedValue)
                    {
                        case TextRoleTextSource.Description:
                        case TextRoleTextSource.LocalDescription:
                        case TextRoleTextSource.LanguageDescription:
                        case TextRoleTextSource.LanguageLocalDescription:
                            definedToolTip = _languageInfo.Description;
                            break;
                    }

                    if (!string.IsNullOrEmpty(definedToolTip))
                    {
                        ToolTipDefinition = new RichText(definedToolTip);
                    }
                    else
                    {
                        switch (ToolTipTextSourceProperty)
                        {
                                
                            case TextRoleTextSource.LocalName:
                            case TextRoleTextSource.Name:
                                var name = value as IName;
                                if (name != null)
                                {
                                    ToolTipDefinition = new RichText(name.Name);
                                }
                                break;
                            case TextRoleTextSource.SystemText:
                            case TextRoleTextSource.LanguageSystemText:
                                ToolTipSystemText = new SystemText();
                                ToolTipSystemText.Key = ToolTipKey.TypedValue;
                                break;
                            case TextRoleTextSource.UserDefined:
                            case TextRoleTextSource.LanguageUserDefined:
                                SetLiteralToolTipDefinition();
                                break;
                        }
                    }
                }
            }
        }

        public override bool Supports(ObjectDefinitionKind kind)
        {
            return kind == ObjectDefinitionKind.Language;
        }

        #endregion Definition

        public override ControlKind Kind
        {
            get { return ControlKind.LanguageButton; }
        }

        public override DataKind DataKind
        {
            get { return DataKind.LanguageInfo; }
        }

        /// <summary>
        /// The assigned value is not used. The setter only moves text out of SystemText objects
        /// already present, such as those Definition creates, so it changes nothing when there are
        /// none.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                if (SystemText != null)
                {
                    Text.TypedValue.SetSystemText(SystemText);
                }

                // Screen reader and tooltip system texts apply only when Definition left no direct
                // text, so a description or name resolved earlier is not replaced.
                if (ScreenReaderTextDefinition == null && ScreenReaderSystemText != null)
                {
                    ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                }


                if (ToolTipDefinition == null && ToolTipSystemText != null)
                {
                    ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                }
            }
        }

        /// <summary>
        /// Returns a new instance on each call, so one caller's changes do not reach another's.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
