/*
 * A named collection of type definitions tagged with one type structure. The structure is written
 * and read as an attribute of the IdentifiableTypeCollection element. Items are read one after
 * another through TypeDefinition.TypeDefinitionAhead. The checksum is built by letting each
 * definition update it in collection order.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class IdentifiableTypeCollection: IdentifiableSerializableMetaEntityCollection<TypeDefinition, ITypeDefinition>, IIdentifiableTypeCollection
	{
		private TypeStructure _typeStructure;
		private const String xmlIdentifiableTypeCollection = "IdentifiableTypeCollection";

		#region IIdentifiableTypeCollection Members

		public TypeStructure TypeStructure
		{
			get
			{
				return this._typeStructure;
			}
		}

		#endregion

		internal IdentifiableTypeCollection(TypeStructure typeStructure)
		{
			this._typeStructure = typeStructure;
		}

		/// <summary>
		/// Hides the base indexer and returns null for an unknown name instead of failing.
		/// </summary>
		new public ITypeDefinition this[String name]
		{
			get
			{
				Int32 index = this.IndexOf(name);
				if (index >= 0)
				{
					return base[index];
				}
				return null;
			}
		}

		#region Implementation of SerializableMetaEntityCollection<TypeDefinition,ITypeDefinition>

		protected override String XmlStartElementName	{			get { return xmlIdentifiableTypeCollection; } }
		/// <summary>
		/// Used to look ahead in the XML. It returns a collection carrying the structure read by
		/// XmlUtil.ReadTypeStructure when the reader is on an IdentifiableTypeCollection start
		/// element, and null otherwise.
		/// </summary>
		internal static IdentifiableTypeCollection GetIdentifiableTypeCollectionAhead(XmlReader reader)
		{
			if (reader.IsStartElement(xmlIdentifiableTypeCollection))
			{
				return new IdentifiableTypeCollection(XmlUtil.ReadTypeStructure(reader));
			}
			return null;
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			XmlUtil.Write(writer, TypeStructure);
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			this._typeStructure = XmlUtil.ReadTypeStructure(reader);
		}

		protected override TypeDefinition GetNextItem(XmlReader reader)		{			return TypeDefinition.TypeDefinitionAhead(reader);		}
		#endregion

		#region IUpdateChecksum Members

		internal void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			// Each definition adds its part in collection order.
			foreach (TypeDefinition typeDefinition in this)
			{
				typeDefinition.UpdateChecksum(checksum, kind, hasSpecialAnswers);
			}
		}
		#endregion


        #region IIdentifiableTypeCollection Members


        /// <summary>
        /// The explicit interface member forwards to the collection's own Count.
        /// </summary>
        int IIdentifiableTypeCollection.Count
        {
            get { return this.Count; }
        }

        #endregion
    }
}
