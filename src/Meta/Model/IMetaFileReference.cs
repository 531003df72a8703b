/*
 * File reference that reports the referenced entity, its structure kind, and local and derived
 * file names.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaFileReference : IFileReference
	{
		MetaEntityStructure EntityStructure { get;}
		IMetaEntity Entity { get;}
		string LocalFileName { get;}
		string DerivedFileName { get;}
	}
}
