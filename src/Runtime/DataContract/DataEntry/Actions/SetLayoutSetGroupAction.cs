namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets current instrument layout set group.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SetLayoutSetGroupAction : PageResponseAction, ISetLayoutSetGroupAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			// Always returns SetLayoutSetGroup, whatever value arrived on the wire.
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SetLayoutSetGroup;
			}
			// The setter gives the serializer a target for this DataMember, which it needs to read
			// the member back. Any incoming value is dropped, so the getter stays constant.
			set
			{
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
