using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer5 control.</para>
	/// </summary>
	/// <version>2014/06</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/06")]
	[KnownType(typeof(Grid5))][KnownType(typeof(Panel5))]
	public abstract class ControlContainer5 : BaseControl5, IControlContainer, IControlContainerExplicit
	{ }
}
