namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
	public class SetLayoutSetAction201603 : PageResponseAction201603, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			// This override only supplies a getter, so the kind is a constant of the class and is
			// never read from a stored value.
			get
			{
				return ActionType2.SetLayoutSet;
			}
		}
		/// <summary>Name of layout set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetName
		{
			get;
			set;
		}
		/// <summary> Name of the layout set group to which 'LayoutSetName' belongs. </summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ISetLayoutSetAction.Features" />
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			// Null until assigned or received. No empty dictionary is created, so readers must
			// handle a missing Features member as null.
			get;
			set;
		}
	}
}
