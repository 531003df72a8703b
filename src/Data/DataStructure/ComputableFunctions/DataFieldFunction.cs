/*
 * Defines the base for functions evaluated on data-field expressions with check settings. One
 * helper pairs a field's current value with a second value as an argument collection, and another
 * maps an answer status to an expression status.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	public abstract class DataFieldFunction : ComputableFunction
	{
		public abstract IExpressionValue Evaluate(IExpressionCollection arguments, ICheckSettings settings);

		internal static IExpressionValueCollection ToExpressionValueCollection(IDataValueOwner field, IExpressionValue value, ICheckSettings settings)
		{
			ExpressionValueCollection collection = new ExpressionValueCollection();
			collection.Add(ExpressionContext.ToExpressionValue(field.GetValue(settings)));
			collection.Add(value);
			return collection;
		}

		internal static ExpressionStatus ToExpressionStatus(AnswerStatus status)
		{
			// Empty maps to Unknown, and every other status, including Response, maps to
			// Erroneous.
			return status == AnswerStatus.Empty ? ExpressionStatus.Unknown : ExpressionStatus.Erroneous;
		}
	}
}
