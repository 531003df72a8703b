/*
 * Holds one SimpleText per language, either converted from an older model text collection or read
 * from XML. DetermineEnumTextType records the old texts and rates them None, Simple or Composed.
 * The parameterless Init then converts them and throws if it meets a non-constant text. A text
 * counts as constant when TextElementCollection.GetConstantText finds a literal, either directly
 * or through a named constant.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Expressions;
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// A collection of simple texts, one unique simple text for each distinct language
    /// </summary>
    internal class SimpleTextCollection : IdentifiableSerializableMetaEntityScopeCollection<SimpleText, ISimpleText>, ISimpleTextCollection
    {
        private const string xmlElement = "SimpleTextCollection";

        private Model.ITextCollection _oldTexts;

        /// <summary>
        /// The inner identifiable list keys each SimpleText by its Key, which is the Language.
        /// </summary>
        internal SimpleTextCollection() : base(new Shared.Collections.IdentifiableCollection<SimpleText>(new List<SimpleText>(), true)){}

        /// <summary>
        /// None takes the new value, and Simple turns into Composed only when the new value is
        /// Composed; any other current value stays as it is. For example, None, then Simple gives
        /// Simple, then Composed gives Composed, and a further Simple leaves it Composed.
        /// </summary>
        internal static void UpdateEnumTextType(EnumTextType newValue, ref EnumTextType currentValue)
        {               
            switch (currentValue)
            {
                case EnumTextType.None:
                    currentValue = newValue;
                    break;
                case EnumTextType.Simple:
                    if (newValue == EnumTextType.Composed)
                    {
                        currentValue = EnumTextType.Composed;
                    }
                    break;
            }                
        }

        internal EnumTextType DetermineEnumTextType(Model.ITextCollection oldTexts)
        {
            _oldTexts = oldTexts;
            EnumTextType result = EnumTextType.None;
            UpdateEnumTextType(oldTexts, ref result);
            return result;
        }

        /// <summary>
        /// An empty collection leaves result unchanged, so a fresh None result stays None.
        /// </summary>
        internal static void UpdateEnumTextType(Model.ITextCollection oldTexts, ref EnumTextType result)
        {
            foreach (Model.IText text in oldTexts)
            {
                if (TextElementCollection.GetConstantText(text.Expression) != null)
                {
                    UpdateEnumTextType(EnumTextType.Simple, ref result);
                }
                else
                {
                    UpdateEnumTextType(EnumTextType.Composed, ref result);
                }
            }
        }

        /// <summary>
        /// Set the texts according to options that were given when calling DetermineEnumTextType
        /// </summary>
        internal void Init()
        {
            if (_oldTexts != null)
            {
                Init(_oldTexts);
            }
        }

        /// <summary>
        /// Converts in order and throws ArgumentException at the first non-constant text, after the
        /// earlier constants have already been added. It therefore suits only texts rated Simple or
        /// None by DetermineEnumTextType.
        /// </summary>
        internal void Init(Model.ITextCollection oldTexts)
        {
            foreach (Model.IText text in oldTexts)
            {
                string constantText = TextElementCollection.GetConstantText(text.Expression);
                if (constantText != null)
                {
                    SimpleText simpleText = new SimpleText();
                    simpleText.Language = text.DerivedLanguage;
                    simpleText.Text = constantText;
                    Add(simpleText);
                }
                else
                {
                    throw new ArgumentException("Non constant text");
                }
            }
        }

        protected override SimpleText GetNextItem(XmlReader reader)
        {
            // When the TextType attribute says Composed, GetTextAhead returns a ComposedText, and
            // the as cast turns it into null, so only simple texts come back as items.
            return Text.GetTextAhead(reader) as SimpleText;
        }

        protected override string XmlStartElementName
        {
            get { return xmlElement; }
        }

        internal static bool IsSimpleTextCollectionAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElement);
        }

        #region ISimpleTextCollection Members

        int ISimpleTextCollection.Count
        {
            get { return base.Count; }
        }

        ISimpleText ISimpleTextCollection.this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }
}
