/*
 * Generic collection of file references whose concrete item type comes from the subclass's
 * CreateItem, used both when adding by name and when reading FileReference elements from XML.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	internal abstract class MetaFileReferenceCollection<T>: IdentifiableMetaObjectCollection<MetaFileReference<T>, IMetaFileReference>, IMetaFileReferenceCollection where T: IMetaEntity
	{
		protected abstract MetaFileReference<T> CreateItem();
		internal MetaFileReferenceCollection()
		{
		}
		#region IMetaFileReferenceCollection Members

		public IMetaFileReference Add(string name)
		{
			VerifyKey(name);
			IMetaFileReference obj = CreateItem();
			obj.Name = name;
			base.Add(obj);
			return obj;
		}

		public IMetaFileReference Insert(int index, string name)
		{
			VerifyKey(name);
			IMetaFileReference obj = CreateItem();
			obj.Name = name;
			base.Insert(index, obj);
			return obj;
		}

		#endregion

#region xml support

		protected internal override bool ReadXmlElements(System.Xml.XmlReader reader)
		{
			// Reading discards the current items and stops at the first element that is not a
			// FileReference; it returns whether any were read.
			this.Clear();
			while (MetaFileReference<T>.ReadStartElement(reader))
			{
				MetaFileReference<T> item = CreateItem();
				item.ReadXmlContent(reader);
				this.Add(item);
			}
			return this.Count > 0;
		}
#endregion
	}
}
