/*
 * Data-contract date input control for the 2013/03 namespace, whose serialized Kind is always
 * DateControl.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <version>2013/03</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2013/03")]
	public class DateControl : InputControl, IDateControl, IDateControlExplicit
	{
		/// <summary>The kind of this control</summary>
		[DataMember]
		public override ControlKind Kind
		{
			get
			{
				return ControlKind.DateControl;
			}
			// DataContractSerializer needs a setter on a DataMember property; this one discards
			// incoming values, so Kind stays DateControl after deserialization.
			set { ; }
		}
	}

}
