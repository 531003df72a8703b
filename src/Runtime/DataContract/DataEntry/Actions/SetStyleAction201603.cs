namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument style.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
	public class SetStyleAction201603 : PageResponseAction201603, ISetStyleAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			// Only a getter is overridden, so the kind is a class constant and never stored.
			get
			{
				return ActionType2.SetStyle;
			}
		}
		/// <summary>Name of style to set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string StyleName
		{
			// Null until assigned. Nothing here checks that the name matches a style.
			get;
			set;
		}
	}
}
