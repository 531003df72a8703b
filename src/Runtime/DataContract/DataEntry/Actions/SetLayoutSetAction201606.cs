namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	/// <since version="Blaise 5.5" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SetLayoutSetAction201606 : PageResponseAction201606, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			// The type is ActionType3 because an override keeps the base property's type, and
			// PageResponseAction201606 uses ActionType3. The value is a constant, not a stored
			// field.
			get
			{
				return ActionType3.SetLayoutSet;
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
			// Null until assigned or received, since no empty dictionary is created. Readers must
			// handle null.
			get;
			set;
		}
	}
}
