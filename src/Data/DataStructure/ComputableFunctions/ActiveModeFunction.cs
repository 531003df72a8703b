/*
 * Returns the record's active mode name as a string value, or an empty string when the record is
 * null or has no mode set.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class ActiveModeFunction : RecordFunction
	{
		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.ActiveMode; }
		}

		public override IExpressionValue Evaluate(IDataRecord record)
		{
			string activeModeName = String.Empty;
			// This check ensures the result is never built from a null mode string.
			if (record != null && !String.IsNullOrEmpty(record.ActiveMode))
			{
				activeModeName = record.ActiveMode;
			}
			return new StringExpressionValue(activeModeName);
		}
	}
}
