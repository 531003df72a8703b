using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para> The ControlContainer3 control.</para>
	/// </summary>
	/// <version>2013/12</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/12")]
	[KnownType(typeof(Grid3))][KnownType(typeof(Panel3))]
	public abstract class ControlContainer3 : BaseControl3, IControlContainer, IControlContainerExplicit
	{ }
}
