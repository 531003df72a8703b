/*
 * Describes one node of a classification tree for data-contract serialization, holding a header, a
 * code and nested child nodes.
 */
using System.Xml.Serialization;
using System.Runtime;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Classification
{
	[DataContract(Namespace = "http://www.blaise.com/classification/2013/03")]
	public class ClassificationItem
	{
		[DataMember]
		public string Header { get; set; }
		[DataMember]
		public string Code { get; set; }
		[DataMember]
		public ClassificationItem[] Items { get; set; }
	}
}
