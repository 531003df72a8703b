using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	/// <summary>
	/// A RichText2 but wrapped in a type to be able to attach a/an name/indentifier.
	/// </summary>
	[DataContract(Namespace = Constants.RuntimeNamespace201309)]
	public class NamedRichText2
	{
		/// <summary>
		/// Identifier for the RichText2 payload. Nothing here checks it is present or unique.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public RichText2 RichText { get; set; }
	}
}
