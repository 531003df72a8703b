namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that requests validate the actual instrument fields.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class ValidateAction201606 : PageResponseAction201606, IValidateAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			// ActionType3, because the 201606 base uses it. This class adds no members, so this
			// constant is all it adds.
			get
			{
				return ActionType3.Validate;
			}
		}
	}
}
