namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SetDeviceFeaturesAction : PageResponseAction, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SetDeviceFeatures;
			}
			set
			{
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/09")]
	public class SetDeviceFeaturesAction2 : PageResponseAction2, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/12")]
	public class SetDeviceFeaturesAction3 : PageResponseAction3, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
	public class SetDeviceFeaturesAction4 : PageResponseAction4, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public class SetDeviceFeaturesAction5 : PageResponseAction5, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/12")]
	public class SetDeviceFeaturesAction6 : PageResponseAction6, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/06")]
	public class SetDeviceFeaturesAction7 : PageResponseAction7, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/11")]
	public class SetDeviceFeaturesAction201511 : PageResponseAction201511, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
	public class SetDeviceFeaturesAction201603 : PageResponseAction201603, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetDeviceFeatures;
			}
		}
		/// <summary>Device features that decide the layout of the fields.</summary>
		[System.Runtime.Serialization.DataMember]
		public System.Collections.Generic.Dictionary<string, string> Features
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the device features used for the layout.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SetDeviceFeaturesAction201606 : PageResponseAction201606, ISetDeviceFeaturesAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			get
			{
				return ActionType3.SetDeviceFeatures;
			}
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
