/*
 * Returns the active language as a one-based enumeration value read from the check settings, or 0
 * when no settings are supplied.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class ActiveLanguageFunction : CheckSettingsFunction
	{
		public override IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments)
		{
			if (checkSettings != null)
			{
				// The index is zero-based, so adding 1 turns the first language into enumeration
				// 1.
				return new EnumerationExpressionValue(checkSettings.ActiveLanguageIndex + 1);
			}
			return new EnumerationExpressionValue(0);
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.ActiveLanguage; }
		}
	}
}
