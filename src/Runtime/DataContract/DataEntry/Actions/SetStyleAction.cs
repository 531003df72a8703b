namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument style.</summary>
	/// <since version="Blaise 5.1" />
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SetStyleAction : PageResponseAction, ISetStyleAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			// Always returns SetStyle, whatever value arrived on the wire.
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SetStyle;
			}
			// Gives the serializer a target for this DataMember. Any incoming value is dropped, so
			// the getter stays constant.
			set
			{
			}
		}
		/// <summary>Name of style to set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string StyleName
		{
			get;
			set;
		}
	}
}
