namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/03")]
	public class SetLanguageAction : PageResponseAction, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		[System.Runtime.Serialization.DataMember]
		public override ActionType ActionType
		{
			get
			{
				return PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ActionType.SetLanguage;
			}
			set
			{
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/09")]
	public class SetLanguageAction2 : PageResponseAction2, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2013/12")]
	public class SetLanguageAction3 : PageResponseAction3, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/03")]
	public class SetLanguageAction4 : PageResponseAction4, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/09")]
	public class SetLanguageAction5 : PageResponseAction5, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2014/12")]
	public class SetLanguageAction6 : PageResponseAction6, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/06")]
	public class SetLanguageAction7 : PageResponseAction7, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2015/11")]
	public class SetLanguageAction201511 : PageResponseAction201511, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/03")]
	public class SetLanguageAction201603 : PageResponseAction201603, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType2 ActionType
		{
			get
			{
				return ActionType2.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}

	/// <summary>Serializable action that sets the active language.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.survey-runtime.example/dataentry/2016/06")]
	public class SetLanguageAction201606 : PageResponseAction201606, ISetLanguageAction, IPageResponseAction, IBaseAction
	{
		/// <see cref="P:PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IBaseAction.ActionType" />
		public override ActionType3 ActionType
		{
			get
			{
				return ActionType3.SetLanguage;
			}
		}
		/// <summary>Name of the language to use.</summary>
		[System.Runtime.Serialization.DataMember]
		public string LanguageName
		{
			get;
			set;
		}
	}
}
