/*
 * Base for simple types; its ReadXmlAttributes override reads no attributes.
 */
using System.Xml;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal abstract class SimpleType : BaseType
	{
		protected override void ReadXmlAttributes(XmlReader reader)
		{
		}

	}
}
