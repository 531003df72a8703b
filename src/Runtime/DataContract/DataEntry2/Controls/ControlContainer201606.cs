using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer201606 control.</para>
	/// </summary>
	/// <version>2016/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2016/06")]
	[KnownType(typeof(Grid201606))][KnownType(typeof(Panel201606))][KnownType(typeof(TableControl201606))][KnownType(typeof(TableRowControl201606))]
	public abstract class ControlContainer201606 : BaseControl201606, IControlContainer
	{ }
}
