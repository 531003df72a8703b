using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	/// <summary>
	/// A RichText but wrapped in a type to be able to attach a/an name/indentifier.
	/// </summary>
	[DataContract(Namespace = Constants.RuntimeNamespace201303)]
	public class NamedRichText
	{
		/// <summary>
		/// Identifier that tells this text apart from others. Nothing here checks it is present or
		/// unique.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public RichText RichText { get; set; }
	}
}
