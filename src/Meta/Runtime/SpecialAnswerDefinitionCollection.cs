/*
 * Collection of special answer definitions looked up by name. It is filled either from the model's
 * special answers through Init or from XML through GetNextItem. The count and the indexer are also
 * exposed under ISpecialAnswerDefinitionCollection.
 */
using System.Xml;
using PritaNor.Blaise.Shared.Collections;
using Model = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class SpecialAnswerDefinitionCollection : IdentifiableSerializableMetaEntityCollection<SpecialAnswerDefinition, ISpecialAnswerDefinition>, ISpecialAnswerDefinitionCollection
    {
        internal void Init(Model.ISpecialAnswerCollection oldDefs)
        {
            // A null source leaves the collection unchanged.
            if (oldDefs != null)
                foreach (Model.ISpecialAnswer d in oldDefs)
                {
                    // MetaEntity is set before Init, and the definition's setter passes it to its
                    // text collections; base.Add then sets it again.
                    SpecialAnswerDefinition def = new SpecialAnswerDefinition() { MetaEntity = MetaEntity };
                    def.Init(d);
                    base.Add(def);
                }
        }

        protected override SpecialAnswerDefinition GetNextItem(XmlReader reader)
        {
            // A null result means the reader is not on a SpecialAnswerDefinition element.
            return SpecialAnswerDefinition.SpecialAnswerDefinitionAhead(reader);
        }

        protected override string XmlStartElementName
        {
            get { return "SpecialAnswerDefinitionCollection"; }
        }

        #region ISpecialAnswerDefinitionCollection Members

        int ISpecialAnswerDefinitionCollection.Count
        {
            get { return base.Count; }
        }

        /// <summary>
        /// Returns the stored definition itself under the interface type, not a view of it.
        /// </summary>
        ISpecialAnswerDefinition ISpecialAnswerDefinitionCollection.this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }
}
