using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer7 control.</para>
	/// </summary>
	/// <version>2014/12</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/12")]
	[KnownType(typeof(Grid7))][KnownType(typeof(Panel7))]
	public abstract class ControlContainer7 : BaseControl7, IControlContainer, IControlContainerExplicit
	{ }
}
