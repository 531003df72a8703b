/*
 * Creates LibraryReference items and looks up a type definition across all referenced libraries.
 */
using System;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	internal class LibraryReferenceCollection: MetaFileReferenceCollection<ILibrary>, ILibraryReferenceCollection
	{
		internal LibraryReferenceCollection()
		{
		}

		protected internal override string XmlStartElementName
		{
			get {return "Libraries";}
		}

		protected override MetaFileReference<ILibrary> CreateItem()
		{
			return new LibraryReference();
		}

        public IMetaDefinition GetTypeDefinition(string name, out string libraryName)
        {
            IMetaDefinition result = null;
            libraryName = null;
            // Libraries are searched in collection order, and the first one that returns a
            // definition ends the loop.
            for (int i = 0; result == null && i < Count; i++)
                result = GetItem(i).GetDefinition(name, DefinitionKind.Type, true, out libraryName);
            return result;
        }
    }
}
