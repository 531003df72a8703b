namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets current instrument layout set group.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
	public class SetLayoutSetGroupAction4 : PageResponseAction4, ISetLayoutSetGroupAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			// Only a getter is overridden, so the kind comes from the class and never from a
			// stored value.
			get
			{
				return ActionType2.SetLayoutSetGroup;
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
			// Null until assigned or received. No empty dictionary is created, so readers must
			// handle null.
			get;
			set;
		}
	}
}
