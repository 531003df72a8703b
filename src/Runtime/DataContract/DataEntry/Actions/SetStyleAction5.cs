namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument style.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public class SetStyleAction5 : PageResponseAction5, ISetStyleAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			// Only a getter is overridden, so the kind is a class constant, never stored.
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
