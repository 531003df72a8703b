namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets current instrument layout set group.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SetLayoutSetGroupAction201606 : PageResponseAction201606, ISetLayoutSetGroupAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			// ActionType3, because an override keeps the base property's type and
			// PageResponseAction201606 uses ActionType3. The value is constant.
			get
			{
				return ActionType3.SetLayoutSetGroup;
			}
		}
		/// <summary>Name of the layout set group.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ISetLayoutSetGroupAction.Features" />
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			// Null until assigned or received, since no empty dictionary is created.
			get;
			set;
		}
	}
}
