/*
 * Keeps a named list of classification levels. Add checks the name with VerifyKey before adding.
 * Reading clears the existing levels first, then reads consecutive level elements until another
 * element appears. It returns true when at least one level was read.
 */
using PritaNor.Blaise.API.Meta;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ClassificationLevelCollection : IdentifiableMetaObjectCollection<ClassificationLevel,IBaseClassificationLevel>, IClassificationLevelCollection
	{
		public IBaseClassificationLevel Add(string name)
		{
			VerifyKey(name);
			ClassificationLevel cl = new ClassificationLevel();
			cl.Name = name;
			Add(cl);
			return cl;
		}
		protected internal override string XmlStartElementName
		{
			get
			{
				return "ClassificationLevelCollection";
			}
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			this.Clear();
			while(ClassificationLevel.ReadStartElement(reader))
			{
				ClassificationLevel cl = new ClassificationLevel();
				cl.ReadXmlContent(reader);
				Add(cl);
			}
			return this.Count >0 ;
		}
	}
}
