/*
 * Holds one text per language, converted from the older model or read from XML. A Constant
 * expression becomes a SimpleText, and any other expression becomes a ComposedText built from its
 * parts. Items read from XML are created by Text.GetTextAhead from their TextType attribute.
 * UpdateChecksum lets each text add its own share.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System.Collections.Generic;
    using System.Linq;
	using System.Xml;

	using PritaNor.Blaise.Meta.Model;
	using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;

    /// <summary>
    /// A collection of texts, one text for each distinct language
    /// </summary>
    internal class TextCollection : IdentifiableSerializableMetaEntityScopeCollection<Text, IText>, ITextCollection
    {
        private const string xmlElement = "TextCollection";

        internal TextCollection() : base(new Shared.Collections.IdentifiableCollection<Text>(new List<Text>(), true)){}

        internal void Init(Model.ITextCollection oldTexts)
        {
            foreach (Model.IText text in oldTexts)
            {
                // Only the Constant structure gives a SimpleText here, so a name that refers to a
                // constant takes the ComposedText path, unlike in SimpleTextCollection.
                ExpressionStructure structure = text.Expression.ExpressionStructure;
                if (structure == ExpressionStructure.Constant)
                {
                    SimpleText simpleText = new SimpleText
                                                {
                                                    Language = text.DerivedLanguage,
                                                    Text = (text.Expression as IConstantExpression).Text
                                                };
                    Add(simpleText);
                }
                else
                {
                    // The ComposedText receives this collection's MetaEntity and ObjectScope
                    // before Init, whereas the SimpleText above receives neither.
                    ComposedText composedText = new ComposedText { MetaEntity = MetaEntity, ObjectScope = ObjectScope };
                    composedText.Language = text.DerivedLanguage;
                    composedText.Init(text.Expression);
                    Add(composedText);
                }
            }
        }

        protected override Text GetNextItem(XmlReader reader)
        {
            return Text.GetTextAhead(reader);
        }

        internal static bool IsTextCollectionAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElement);
        }

        protected override string XmlStartElementName
        {
            get { return xmlElement; }
        }

        internal void UpdateChecksum(Checksum checksum)
        {
            // Each item calls its virtual UpdateChecksum; the base Text version adds nothing, so
            // only texts that override it contribute.
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ((Text)enumerator.Current).UpdateChecksum(checksum);
                }
            }
        }

        internal bool ContainsComposedTexts
        {
            // False for an empty collection.
            get { return this.Any(t => t.TextType == TextType.Composed); }
        }

        #region ITextCollection Members

        int ITextCollection.Count
        {
            get { return base.Count; }
        }

        IText ITextCollection.this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }
}
