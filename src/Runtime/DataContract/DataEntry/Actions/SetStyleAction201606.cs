namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument style.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SetStyleAction201606 : PageResponseAction201606, ISetStyleAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			// ActionType3, because an override keeps the base property's type and
			// PageResponseAction201606 uses ActionType3.
			get
			{
				return ActionType3.SetStyle;
			}
		}
		/// <summary>Name of style to set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string StyleName
		{
			// Null until assigned; nothing here checks it.
			get;
			set;
		}
	}
}
