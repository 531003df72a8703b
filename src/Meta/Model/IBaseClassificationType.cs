/*
 * String-valued type over a classification: a dynamic flag and nullable length, a required depth,
 * a pseudo value-type view, and methods returning its items and levels.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseClassificationType : IBlaiseType, IValueType, IValueType<string>
	{
		bool IsDynamic { get; set;}
		Nullable<int> DynamicLength { get; set;}
		IClassificationDepth RequiredDepth { get;}
		ClassificationPseudoType AsValueType { get;}
		IBaseClassificationItemCollection GetItems ();
		IBaseClassificationLevelCollection GetLevels ();
	}
}
