/*
 * Gathers the fills used by composed role texts. Each variable element in a text becomes one
 * ComputedFill in the list of all fills, shared by variable name. The same fill is also added to
 * the collection for the text's role, so one fill may sit in several role collections. When local
 * indexes are given, they are substituted into the expression before the fill is created, while
 * the fill's name stays the text of the expression as written. XML covers only the list of all
 * fills, so reading needs an instance built from the same texts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;

using Blaise = PritaNor.Blaise;
using Shared = PritaNor.Blaise.Shared.Collections;
using Routing = PritaNor.Blaise.Runtime.Routing;
using DataStructure = PritaNor.Blaise.Data.DataStructure;
using Data = PritaNor.Blaise.Data;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Types = PritaNor.Blaise.Meta.Runtime.Types;
using Texts = PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal abstract class RoleTextsFillCollection : IXmlSerializable
    {
        private ComputedFillCollection _allFills;
        private ComputedFillCollectionDictionary _fillsDictionary;
        /// <summary>
        /// Null unless local indexes were passed in; names are compared without regard to case.
        /// </summary>
        Dictionary<string, decimal> _localIndexes = null;

        internal IEnumerable<ComputedFill> AllFills
        {
            get { return _allFills.Items; }
        }

        public IComputedFillCollectionDictionary FillsDictionary
        {
            get { return _fillsDictionary; }
        }

        protected ComputedFillCollectionDictionary GetFillsDictionary()
        {
            return _fillsDictionary;
        }

        internal RoleTextsFillCollection(Texts.IRoleTextsCollection roleTexts, System.Collections.Generic.IList<Blaise.Data.DataStructure.IndexVariable> localIndexes)
        {
            _allFills = new ComputedFillCollection();
            _fillsDictionary = new ComputedFillCollectionDictionary();
            if (localIndexes != null)
            {
                _localIndexes = new Dictionary<string, decimal>(StringComparer.OrdinalIgnoreCase);
                foreach (Blaise.Data.DataStructure.IndexVariable indexVar in localIndexes)
                {
                    // Dictionary.Add throws when two index variables have the same name, ignoring
                    // case.
                    _localIndexes.Add(indexVar.Name, indexVar.Value);
                }
            }
            // Runs last, because the expression substitution needs _localIndexes to be set
            // already.
            AddFills(roleTexts);
        }

        internal RoleTextsFillCollection(Texts.IRoleTextsCollection roleTexts)
            : this(roleTexts, null) 
        {
        }

        private void AddFills(Texts.IRoleTextsCollection roleTexts)
        {
            foreach (Texts.IRoleTexts texts in roleTexts)
            {
                AddFills(texts);
            }
        }

        private void AddFills(Texts.IRoleTexts texts)
        {
            foreach (Texts.IText text in texts.Texts)
            {
                // A role collection is created only when at least one of its texts has fills.
                if (ContainsFills(text))
                {
                    AddFills(_fillsDictionary.GetCollection(texts.Role), text);
                }
            }
        }

        private void AddFills(ComputedFillCollection collection, Texts.ITextCollection texts)
        {
            foreach (Texts.IText text in texts)
            {
                AddFills(collection, text);
            }
        }

        internal void AddFills(ComputedFillCollection collection, Texts.IText text)
        {
            // Texts that are not composed have no fills and add nothing.
            switch (text.TextType)
            {
                case Texts.TextType.Composed:
                    Texts.IComposedText composedText = text as Texts.IComposedText;
                    foreach (Texts.ITextElement element in composedText.TextElements)
                    {
                        AddFills(collection, element);
                    }
                    break;
            }
        }

        private void AddFills(ComputedFillCollection collection, Texts.ITextElement textElement)
        {
            // Only variable elements create fills; all other elements are skipped.
            switch (textElement.Structure)
            {
                case Texts.TextElementStructure.Variable:
                    IExpression definition = (textElement as Texts.IVariableTextElement).Name;

                    // The fill is keyed by the expression's unsubstituted text, so the same
                    // expression in a question text and in a help text gives a single fill.
                    // SetItem returns the existing fill the second time.
                    Routing.ComputedFill fill = _allFills.SetItem(GetExpressionInstance(definition), definition.ToString());
                    // checkIndex true keeps a fill from being added twice to the same role
                    // collection.
                    collection.Add(fill, true);
                    break;
                default:
                    break;
            }
        }

        private IExpression GetExpressionInstance(IExpression definition)
        {
            return Meta.Runtime.Expressions.ExpressionHelper.Substitute(definition, _localIndexes);
        }


        internal static bool ContainsFills(Texts.IText text)
        {
            // Any composed text counts as having fills, even one with no variable element, so a
            // role collection can end up empty.
            return text != null && text.TextType == Texts.TextType.Composed;
        }

        #region XMLSerializable Members
        /// <summary>
        /// This method is reserved and should not be used.
        /// </summary>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Reads only the values of fills that already exist in the list of all fills; the
            // dictionary comes from construction and is not stored in XML.
            _allFills.ReadXml(reader);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            _allFills.WriteXml(writer);
        }
        #endregion
    }
}
