using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// The ControlContainer control
	/// </summary>
	/// <version>2013/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/03")]
	[KnownType(typeof(Grid))][KnownType(typeof(Panel))]
	public abstract class ControlContainer : BaseControl, IControlContainer, IControlContainerExplicit
	{ }
}
