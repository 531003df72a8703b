/*
 * Marks a number text box in the 201303 contract. It adds nothing to InputControl except a
 * serialized NumberTextBox kind, and its empty setter ignores incoming values.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	[DataContract(Namespace = DataEntry.DataNamespace201303)]
	public class NumberTextBox : InputControl, INumberTextBoxExplicit
	{
		[DataMember]
		public override ControlKind Kind
		{
			get { return ControlKind.NumberTextBox; }
			set {  }
		}
	}
}
