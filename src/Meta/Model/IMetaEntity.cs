/*
 * Named entity with a structure kind and texts that writes itself to a file, a string or a
 * compressed stream, with or without document settings, and that offers Validate alongside an
 * IsValidated flag.
 */
using System.IO;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaEntity : INamedMetaObject, IDataModelContext
	{
		MetaEntityStructure EntityStructure { get;}
		ITextCollection Texts { get;}
		void WriteToFile (string fileName);
		void WriteToFile (string fileName, IDocumentSettings settings);
		string WriteToString (IDocumentSettings documentSettings);
		void WriteCompressedToStream (IDocumentSettings documentSettings, Stream targetStream);
		bool IsValidated { get;}
		void Validate ();
	}
}
