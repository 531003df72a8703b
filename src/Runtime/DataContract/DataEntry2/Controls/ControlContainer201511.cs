using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer201511 control.</para>
	/// </summary>
	/// <version>2015/11</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2015/11")]
	[KnownType(typeof(Grid201511))][KnownType(typeof(Panel201511))]
	public abstract class ControlContainer201511 : BaseControl201511, IControlContainer, IControlContainerExplicit
	{ }
}
