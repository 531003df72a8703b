/*
 * Meta definition with a settable Blaise type. The parameter, procedure and type definitions here
 * all extend it.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
namespace PritaNor.Blaise.Meta.Model
{
	public interface ITypedMetaDefinition : IMetaDefinition
	{
		IBlaiseType BlaiseType
		{
			get; 
			set;
		}
	}
}
