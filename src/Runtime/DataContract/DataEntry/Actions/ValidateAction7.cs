namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that requests validate the actual instrument fields.</summary>
	/// <since version="Blaise 5.3" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/06")]
	public class ValidateAction7 : PageResponseAction7, IValidateAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			// This class adds no members, so this constant is all that sets it apart from its base
			// action.
			get
			{
				return ActionType2.Validate;
			}
		}
	}
}
