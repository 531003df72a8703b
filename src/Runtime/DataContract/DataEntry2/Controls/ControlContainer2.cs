using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// <para> The ControlContainer2 control.</para>
	/// </summary>
	/// <![CDATA[<version>2013/09</version>]]>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/09")]
	[KnownType(typeof(Grid2))][KnownType(typeof(Panel2))]
	public abstract class ControlContainer2 : BaseControl2, IControlContainer, IControlContainerExplicit
	{ }
}
