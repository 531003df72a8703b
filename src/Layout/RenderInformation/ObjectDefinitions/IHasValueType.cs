/*
 * Exposes a datamodel value type and its category definitions; ICategoryDefinition.GetParent
 * returns this type for expression matching.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public interface IHasValueType
    {
        PritaNor.Blaise.Meta.ValueTypes.ValueType ValueType { get; }

        IEnumerable<IBaseCategoryDefinition> GetCategories();
    }
}
