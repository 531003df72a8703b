using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	/// <summary>
	/// A RichText but wrapped in a type to be able to attach a/an role.
	/// </summary>
	[DataContract(Namespace = Constants.RuntimeNamespace201303)]
	public class RichRoleText
	{
		/// <summary>
		/// The role attached to the text. Nothing here checks its values.
		/// </summary>
		[DataMember]
		public string Role { get; set; }

		[DataMember]
		public RichText RichText { get; set; }
	}
}
