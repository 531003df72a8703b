/*
 * For a classification field that holds a response, looks up the field's classification type and
 * returns the sub-code at the level given by the second argument. Otherwise it returns an empty
 * classification whose status is derived from the answer status.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	internal class ClassificationSubLevelFunction : DataFieldFunction
	{
		public override IExpressionValue Evaluate(IExpressionCollection arguments, ICheckSettings settings)
		{
			IDataValue value = (arguments[0] as IDataValueOwner).GetValue(settings);
			if (value.AnswerStatus == AnswerStatus.Response)
			{
				DataField dataField = arguments[0] as DataField;
				// The first argument must be a DataField whose type resolves to a classification
				// type, or the casts give null here.
				IClassificationType classificationType = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as IClassificationType;
				int subLevel = Convert.ToInt(arguments[1] as IExpressionValue);

				string classificationCode = classificationType.Levels.GetSubCode(((value as IDataValue<string>).Value), subLevel);

				// A null sub-code falls through to the empty result. Because the answer status is
				// Response, ToExpressionStatus then gives Erroneous.
				if (classificationCode != null)
				{
					return new ClassificationExpressionValue(classificationCode);
				}
			}
			return new ClassificationExpressionValue("") { ExpressionStatus = DataFieldFunction.ToExpressionStatus(value.AnswerStatus) };
		}

		public override FunctionIdentifier ID
		{
			get { return FunctionIdentifier.ClassSubLevel; }
		}
	}
}
