namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
	/// <summary>
	/// How the cases of a questionnaire are managed; the CATI queries list only the questionnaires
	/// whose cases go through the daybatch.
	/// </summary>
	public enum CaseManagementMode
	{
		InDaybatch = 0,
	}
}
