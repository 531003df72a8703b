namespace PritaNor.Blaise.Shared.App
{
	public static class Constants
	{
		/// <summary>
		/// Scheme other apps use when invoking this app; changing it breaks existing callers.
		/// </summary>
		public const string DataEntrySchema = "com.blaise.dataentry";

		public const string AppIdentifier = "AppIdentifier";
		public const string Action = "Action";
		public const string Url = "Url";

		public const string StartApp = "StartApp";
		public const string StartSurvey = "StartSurvey";
		public const string InstallSurvey = "InstallSurvey";
		public const string RemoveSurvey = "RemoveSurvey";
		public const string UploadCases = "UploadCases";
		public const string DownloadCases = "DownloadCases";
		public const string UpdateSettings = "UpdateSettings";
		public const string ResetContent = "ResetContent";

		public const string RecordData = "RecordData";
		public const string ReturnToCallingApp = "ReturnToCallingApp";

		public const string OverwriteExistingData = "OverwriteExistingData";
		public const string DeleteRecordAfterUpload = "DeleteRecordAfterUpload";
	}

	/// <summary>
	/// Member order differs from the Constants strings and from URLType, so convert between them by
	/// name, never by numeric value.
	/// </summary>
	public enum InvokeActionType
	{
		StartApp,
		StartSurvey,
		InstallSurvey,
		UploadCases,
		RemoveSurvey,
		UpdateSettings,
		DownloadCases,
		ResetContent,
		None,
		// Set by the app (SurveyActivity) when the person leaves it from an interview
		ExitApplication
	}

	public enum MessageDisplayKind
	{
		Dialog,
		Short,
		Long,
		Progress,
		// The kinds the app's install task (InstallSurveyTask) reports its own steps with
		Success,
		Error,
		Information,
		Install
	}

	public enum SurveyState
	{
		/// <summary>
		/// Zero is the default for an unassigned SurveyState, so uninitialized values read as
		/// Unknown.
		/// </summary>
		Unknown = 0,
		InstalledOnServer = 1,
		InstalledOnClient = 2
	}

	/// <summary>
	/// Flags enum: values combine bitwise, so each option must stay a distinct power of two; None
	/// must remain zero so "no bits set" tests work.
	/// </summary>
	[System.Flags]
	public enum LoadStatusEnum
	{
		None = 0,
		/// <summary>
		/// Load local installed surveys only
		/// </summary>
		LocalInstalledSurveys = 1 << 0,
		/// <summary>
		/// Load remote installed surveys only, include local installed surveys
		/// </summary>
		RemoteInstalledSurveys = 1 << 1,
		/// <summary>
		/// Load local and remote installed surveys and their statuses
		/// </summary>
		All = LocalInstalledSurveys | RemoteInstalledSurveys,
	}

	public enum URLType
	{
		/// <summary>
		/// Zero makes an unset URLType default to NotSupported.
		/// </summary>
		NotSupported = 0,
		Settings,
		StartSurvey,
		InstallSurvey,
		UploadData,
		DownloadCases,
		RemoveSurvey,
		Reset
	}
}
