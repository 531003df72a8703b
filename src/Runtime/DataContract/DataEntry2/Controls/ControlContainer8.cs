using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer8 control.</para>
	/// </summary>
	/// <version>2015/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2015/06")]
	[KnownType(typeof(Grid8))][KnownType(typeof(Panel8))]
	public abstract class ControlContainer8 : BaseControl8, IControlContainer, IControlContainerExplicit
	{ }
}
