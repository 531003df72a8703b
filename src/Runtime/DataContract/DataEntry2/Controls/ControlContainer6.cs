using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer6 control.</para>
	/// </summary>
	/// <version>2014/09</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/09")]
	[KnownType(typeof(Grid6))][KnownType(typeof(Panel6))]
	public abstract class ControlContainer6 : BaseControl6, IControlContainer, IControlContainerExplicit
	{ }
}
