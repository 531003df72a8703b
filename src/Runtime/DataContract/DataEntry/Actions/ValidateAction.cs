/*
 * Defines the oldest validate request as a page-response action whose serialized action type is
 * always the Validate member of ActionType.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that requests validate the actual instrument fields.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class ValidateAction : PageResponseAction, IValidateAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.Validate;
			}
			// The setter discards any value, so deserializing cannot change the type; the data
			// contract serializer needs a setter on a data member.
			set
			{
			}
		}
	}
}
