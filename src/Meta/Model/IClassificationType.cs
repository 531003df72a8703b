/*
 * String-valued classification type with dynamic settings, a required depth, a pseudo value-type
 * view, items and levels as properties, and FindItem overloads that locate an item by a code
 * string or by an integer array.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IClassificationType : IBlaiseType, IValueType, IValueType<string>
	{
		bool IsDynamic { get; set;}
		Nullable<int> DynamicLength { get; set;}
		IClassificationDepth RequiredDepth { get;}
		ClassificationPseudoType AsValueType { get;}
		IClassificationItemCollection Items { get;}
		IClassificationLevelCollection Levels { get;}
		IBaseClassificationItem FindItem (string code);
		IBaseClassificationItem FindItem (int[] code);
	}
}
