namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SetLayoutSetAction : PageResponseAction, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SetLayoutSet;
			}
			set
			{
			}
		}
		/// <summary>Name of layout set.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetName
		{
			get;
			set;
		}
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/09")]
	public class SetLayoutSetAction2 : PageResponseAction2, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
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
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/12")]
	public class SetLayoutSetAction3 : PageResponseAction3, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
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
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
	public class SetLayoutSetAction4 : PageResponseAction4, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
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
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public class SetLayoutSetAction5 : PageResponseAction5, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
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
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/12")]
	public class SetLayoutSetAction6 : PageResponseAction6, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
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
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the current instrument layout set.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/06")]
	public class SetLayoutSetAction7 : PageResponseAction7, ISetLayoutSetAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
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
		/// <summary>Name of the layout set group to which 'LayoutSetName' belongs.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LayoutSetGroupName
		{
			get;
			set;
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}
}
