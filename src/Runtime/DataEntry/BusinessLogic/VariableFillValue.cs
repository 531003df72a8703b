/*
 * A fill value holding a variable's answer, which GetVariableText formats into text.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
	internal class VariableFillValue : FillValue
	{
		public BaseAnswerValue Value { get; set; }
	}
}
