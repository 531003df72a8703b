/*
 * Immutable pair of an AnswerStatus and a special-answer string, both set once in the constructor
 * and exposed only through getters.
 */
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	public class AnswerInfo
	{
		public AnswerInfo(AnswerStatus status, string specialAnswerValue)
		{
			_status = status;
			_specialAnswerValue = specialAnswerValue;
		}

		private AnswerStatus _status;
		public AnswerStatus Status
		{
			get
			{
				return _status;
			}
		}

		private string _specialAnswerValue;
		public string SpecialAnswerValue
		{
			get
			{
				return _specialAnswerValue;
			}
		}
	}
}
