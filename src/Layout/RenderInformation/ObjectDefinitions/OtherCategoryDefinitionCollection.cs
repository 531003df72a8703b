/*
 * Builds the categories of an other-specify group from its main field's value type. Categories
 * whose names the group lists become OtherCategoryDefinition items tied to the matching route
 * field, and the rest stay plain CategoryDefinition items.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    public class OtherCategoryDefinitionCollection : BaseCategoryDefinitionCollection
    {
        private OtherSpecifyGroupDefinition _otherSpecifyGroup;

        internal OtherCategoryDefinitionCollection(OtherSpecifyGroupDefinition otherSpecifyGroup)
        {
            if (otherSpecifyGroup == null)
            {
                throw new ArgumentNullException("otherSpecifyGroup");
            }
            _otherSpecifyGroup = otherSpecifyGroup;
            // Setting Parent fills the collection through CreateItem, which reads
            // _otherSpecifyGroup, so that field must be assigned first.
            Parent = otherSpecifyGroup.MainField;

            // Copies each main-field category's role texts onto the item at the same index.
            for (Int32 i = 0; i < Count; i++)
            {
                Parent.Categories[i].RoleTexts.CopyTo(this[i].RoleTexts);
            }
        }

        protected override BaseCategoryDefinition CreateItem(Meta.ValueTypes.Category category)
        {
            var otherCategoryIx = _otherSpecifyGroup.OtherCategoryIndex(category.Name);
            if (otherCategoryIx >= 0)
            {
                // route member (other)
                // first one is the main category
                if (_otherSpecifyGroup.RouteItems.Count <= otherCategoryIx + 1)
                {
                    throw new ArgumentException("More CategoryNames than Other route Items");
                }
                return (new OtherCategoryDefinition(category,
                                                    _otherSpecifyGroup.RouteItems[otherCategoryIx + 1]
                                                        as FieldDefinition));
            }
            // not an Other category
            return (new CategoryDefinition(category));
        }
    }
}
