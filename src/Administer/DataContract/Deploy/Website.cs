/*
 * Serializable website reference made of an integer Identity and a Name, under the deploy data
 * contract namespace.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	[DataContract(Namespace = "http://schemas.surveydeploy.example/deploy/2013/12")]
	public class Website
	{
		[DataMember]
		public int Identity { get; set; }

		[DataMember]
		public string Name { get; set; }
	}
}
