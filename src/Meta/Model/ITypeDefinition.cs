/*
 * Typed definition of a named type that exposes its hierarchical name and its multi-mode special
 * answer settings.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Shared.Collections;
using System.Xml.Schema;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.Parsing;
namespace PritaNor.Blaise.Meta.Model
{
	public interface ITypeDefinition : ITypedMetaDefinition
	{
		string HierarchicalName
		{
			get;
		}

		IMultiModeSpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get;
		}
	}
}
