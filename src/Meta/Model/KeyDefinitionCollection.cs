/*
 * Holds the key definitions of a data model and creates them by name or by structure, or reads
 * them back from XML as a run of KeyDefinition elements. A KeyDefinition takes its primary or
 * secondary structure from its name, so the Add and Insert overloads rely on the name setter to
 * set the kind.
 */
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	internal class KeyDefinitionCollection : IdentifiableMetaObjectCollection<KeyDefinition, IKeyDefinition>, IKeyDefinitionCollection
	{
		protected internal override string XmlStartElementName
		{
			get { return "KeyDefinitionCollection"; }
		}		
		
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// Reading replaces the existing keys: it consumes consecutive KeyDefinition elements
			// and reports whether at least one was read.
			this.Clear();
			while (KeyDefinition.ReadStartElement(reader))
			{
				KeyDefinition item = new KeyDefinition();
				item.ReadXmlContent(reader);
				this.Add(item);
			}
			return this.Count > 0;
		}

		public IKeyDefinition Add(KeyStructure structure)
		{
			// The KeyDefinition name setter derives primary or secondary from these fixed names; a
			// trigram key then gets its kind, so this overload creates a key of the requested kind.
			if (structure == KeyStructure.Primary)
				return Add("PRIMARY");
			IKeyDefinition item = Add("SECONDARY");
			item.KeyStructure = structure;
			return item;
		}

		public IKeyDefinition Add(string name)
		{
			VerifyKey(name);
			IKeyDefinition item = new KeyDefinition();
			item.Name = name;
			base.Add(item);
			return item;
		}

		public IKeyDefinition Insert(int index, string name)
		{
			VerifyKey(name);
			IKeyDefinition item = new KeyDefinition();
			item.Name = name;
			base.Insert(index, item);
			return item;
		}

		#region UpdateChecksum

		/// <summary>
		/// Keys are hashed in collection order.
		/// </summary>
		internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
		{
			foreach (KeyDefinition def in this)
				def.UpdateChecksum(checksum, kind);
		}

		#endregion
	}
}
