/*
 * Typed procedure definition that reports separately whether it defines checks and whether it
 * defines a route.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.ValueTypes;
namespace PritaNor.Blaise.Meta.Model
{
	public interface IProcedureDefinition : IBaseProcedureDefinition,ITypedMetaDefinition
	{
		bool DefinesChecks
		{
			get;
		}

		bool DefinesRoute
		{
			get;
		}
	}
}
