using System;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	/// <summary>
	/// Contains the metadata (stored as XML) of a Blaise questionnaire.
	/// </summary>
	public abstract class EntityInfo : IEntityInfo
	{
		/// <summary>
		/// Version number for LayoutSetsGroups
		/// </summary>
		public const int LayoutSetGroupContentVersion = 20;

		/// <summary>
		/// Version number for Constant definitions.
		/// </summary>
		public const int ConstDefinitionsVersion = 19;

		/// <summary>
		/// Version number for SpecificErrorPages.
		/// </summary>
		public const int SpecificErrorPagesVersion = 18;

		/// <summary>
		/// Version number for SpecialAnswers.
		/// </summary>
		public const int SpecialAnswerVersion=17;

		/// <summary>
		/// Version number for PrintAction.
		/// </summary>
		public const int PrintActionVersion = 16;

		/// <summary>
		/// Version number after the groups pages errors.
		/// </summary>
		public const int GroupPageErrorVersion = 15;

		/// <summary>
		/// Version number after the routepath checksum.
		/// </summary>
		public const int RoutePathChecksumVersion = 14;

		/// <summary>
		/// Version number after the numberslider.
		/// </summary>
		public const int NumberSliderVersion = 13;

		/// <summary>
		/// Version number after the clientrules.
		/// </summary>
		public const int ClientRulesVersion = 12;

		/// <summary>
		/// Version number after adding the abortPage.
		/// </summary>
		public const int AbortPageVersion = 11;

		/// <summary>
		/// Version number after the StartWidth parameter.
		/// </summary>
		public const int StartsWithVersion = 10;

		/// <summary>
		/// Version number after changing the alien procedures with WCF as callbackservice.
		/// </summary>
		public const int WcfAlienProceduresVersion = 9;

		/// <summary>
		/// Version number after containing information about dataContracts.
		/// </summary>
		public const int NoDataContractsVersion = 8;

		/// <summary>
		/// Version number after containing information about Pages.
		/// </summary>
		public const int NoPagesVersion = 7;

		/// <summary>
		/// Version number after containing information about groupRulesChecksum.
		/// </summary>
		public const int GroupRulesChecksumVersion = 6;

		/// <summary>
		/// Version number after containing information about LayoutSets.
		/// </summary>
		public const int NewLayoutVersion = 5;

		/// <summary>
		/// Version number that contains no layoutsets.
		/// </summary>
		public const int OldLayoutVersion = 4;

		/// <summary>
		/// The Current version number of an EntityInfo instance.
		/// </summary>
		public const int CurrentVersion = 20;
		/// <summary>
		/// Both XML buffers start null; only version, special build and configuration have
		/// defaults.
		/// </summary>
		private byte[] _metaXml;
		private byte[] _preparedMetaXml;
		private int _version;
		private string _specialBuild;
		private string _configuration;

		/// <summary>
		/// Initializes a new instance of the EntityInfo class.
		/// </summary>
		protected EntityInfo()
		{
			// New instances claim the current version, so anything read from storage must
			// overwrite it.
			_version = CurrentVersion;
			_specialBuild = String.Empty;
			_configuration = String.Empty;
		}

		/// <summary>
		/// Gets or sets MetaXml.
		/// </summary>
		public byte[] MetaXml
		{
			get { return _metaXml; }
			set { _metaXml = value; }
		}

		/// <summary>
		/// Gets or sets PreparedMetaXml.
		/// </summary>
		public byte[] PreparedMetaXml
		{
			get { return _preparedMetaXml; }
			set { _preparedMetaXml = value; }
		}

		/// <summary>
		/// Gets or sets Version.
		/// </summary>
		public int Version
		{
			get { return _version; }
			set { _version = value; }
		}

		/// <summary>
		/// Gets or sets SpecialBuild.
		/// </summary>
		public string SpecialBuild
		{
			get { return _specialBuild; }
			set { _specialBuild = value; }
		}

		/// <summary>
		/// Gets or sets the configuration.
		/// </summary>
		public virtual string Configuration
		{
			get { return _configuration; }
			set { _configuration = value; }
		}
	}

	/// <summary>
	/// Provides functionality for an EntityInfoManager derived instance.
	/// </summary>
	public abstract class EntityInfoManager : IEntityInfoManager
	{
		/// <summary>
		/// Reads the EntityInfo instance.
		/// </summary>
		/// <returns>An IEntityInfo instance.</returns>
		public abstract IEntityInfo ReadEntityInfo();

		/// <summary>
		/// Extracts an old MetaFile from an Entityinfo instance.
		/// </summary>
		/// <param name="modelInfo">Instance that contains the information to create a metaFile</param>
		/// <param name="fileName">Specifies the name of the metafile. This provides a filepath and filename.</param>
		/// <returns>True if the file can be extracted otherwise false.</returns>
		public bool ExtractOldMetaFile(IEntityInfo modelInfo, string fileName)
		{
			// Always returns false and writes no file on this platform.
			return false;
		}
	}
}
