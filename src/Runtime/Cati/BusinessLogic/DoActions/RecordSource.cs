/*
 * Two-valued marker naming either a data service or a session service source.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
	public enum RecordSource
	{
		DataService,
		SessionService
	}
}
