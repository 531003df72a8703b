/*
 * Serializable pair of a survey's string Id and its Name, under the deploy data contract
 * namespace.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2013/03")]
	public class SurveyInfo
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Name { get; set; }
	}
}
