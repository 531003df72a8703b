using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer201603 control.</para>
	/// </summary>
	/// <version>2016/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2016/03")]
	[KnownType(typeof(Grid201603))][KnownType(typeof(Panel201603))][KnownType(typeof(TableControl201603))][KnownType(typeof(TableRowControl201603))]
	public abstract class ControlContainer201603 : BaseControl201603, IControlContainer, IControlContainerExplicit
	{ }
}
