namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SelectRecordAction : PageResponseAction, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SelectRecord;
			}
			set
			{
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/09")]
	public class SelectRecordAction2 : PageResponseAction2, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/12")]
	public class SelectRecordAction3 : PageResponseAction3, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
	public class SelectRecordAction4 : PageResponseAction4, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public class SelectRecordAction5 : PageResponseAction5, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/12")]
	public class SelectRecordAction6 : PageResponseAction6, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/06")]
	public class SelectRecordAction7 : PageResponseAction7, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/11")]
	public class SelectRecordAction201511 : PageResponseAction201511, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
	public class SelectRecordAction201603 : PageResponseAction201603, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that selects a record with key data fields.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SelectRecordAction201606 : PageResponseAction201606, ISelectRecordAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			get
			{
				return ActionType3.SelectRecord;
			}
		}
		/// <summary>Name of the field that is the target of the action.</summary>
		[System.Runtime.Serialization.DataMember]
		public string FieldName
		{
			get;
			set;
		}
		/// <summary>Data fields that select the external record.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.IEnumerable<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> Fields
		{
			get;
			set;
		}
	}
}
