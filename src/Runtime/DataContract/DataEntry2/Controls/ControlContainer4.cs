using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para>The ControlContainer4 control.</para>
	/// </summary>
	/// <version>2014/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/03")]
	[KnownType(typeof(Grid4))][KnownType(typeof(Panel4))]
	public abstract class ControlContainer4 : BaseControl4, IControlContainer, IControlContainerExplicit
	{ }
}
